using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

/// <summary>
/// Loads the remembered language when its scene starts, and switches to the one the player picks.
/// </summary>
public class LocaleManager : MonoBehaviour
{
	void Awake()
	{
		Globalizer.Init();
	}
	
	public void ChooseLanguage(SystemLanguage language)
	{
		Globalizer.SetLanguage(language);
	}
}
