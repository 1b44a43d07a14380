/*
 * Each language button sets the locale, then deactivates every child UIButton and loads the main
 * scene.
 */
using UnityEngine;

public class Boot : MonoBehaviour 
{
	public LocaleManager localization;
	
	public void ClickChinese()
	{
		localization.ChooseLanguage(SystemLanguage.Chinese);
		GotoMenu();
	}
	public void ClickEnglish()
	{
		localization.ChooseLanguage(SystemLanguage.English);
		GotoMenu();
	}
	
	private void GotoMenu()
	{	
		foreach (UIButton button in GetComponentsInChildren<UIButton>())
		{
			button.gameObject.SetActive(false);
		}
		Application.LoadLevel(DataFactory.SCENE_MAIN);		
	}
}
