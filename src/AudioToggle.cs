/*
 * Mutes or unmutes all game audio and keeps the choice in PlayerPrefs under "AudioToggle", where 1
 * means on and 0 means off, and a missing value counts as on. On enable, the stored value is
 * applied to AudioListener and decides which of two indicator objects is shown. OnToggle flips the
 * state, swaps the indicators and saves the new value through SetVolume.
 */
using UnityEngine;
using System.Collections;

public class AudioToggle : MonoBehaviour 
{
	public	GameObject	audioActiveGameObject;
	public	GameObject	audioInactiveGameObject;

	private void OnEnable()
	{
		StartCoroutine(EnableRoutine());
	}
	
	/// <summary>
	/// Waits one frame before it reads the setting and updates the indicators.
	/// </summary>
	private IEnumerator EnableRoutine()
	{
		yield return null;
		AudioListener.volume = PlayerPrefs.GetInt("AudioToggle", 1);
		if (PlayerPrefs.GetInt("AudioToggle", 1) == 1)
		{
			audioActiveGameObject.SetActiveRecursively(true);
			audioInactiveGameObject.SetActiveRecursively(false);
		}
		else
		{
			audioActiveGameObject.SetActiveRecursively(false);
			audioInactiveGameObject.SetActiveRecursively(true);						
		}
	}
	
 	/// <summary>
 	/// Flips the stored state: a stored 1 becomes 0 and shows the inactive indicator, and any other
 	/// value becomes 1.
 	/// </summary>
 	private void OnToggle(object e)
    {
		if (PlayerPrefs.GetInt("AudioToggle", 1) == 1)
		{
			audioActiveGameObject.SetActiveRecursively(false);
			audioInactiveGameObject.SetActiveRecursively(true);
			SetVolume(0);
		}
		else
		{
			audioActiveGameObject.SetActiveRecursively(true);
			audioInactiveGameObject.SetActiveRecursively(false);		
			SetVolume(1);
		}
    }

	/// <summary>
	/// vol is both the stored int and the listener volume, so it is only ever called with 0 or 1.
	/// </summary>
	private void SetVolume(int vol)
	{
		PlayerPrefs.SetInt("AudioToggle", vol);
		// The stored value is applied to AudioListener again each time the toggle is enabled.
		AudioListener.volume = vol;		
	}
}
