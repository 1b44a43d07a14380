/*
 * Shows one panel of a list at a time and blocks UI input while panels change. Panels get a
 * reference back to this manager so their delayed hides can run as coroutines here.
 */
using System.Collections;
using UnityEngine;

public class PanelManager : MonoBehaviour 
{
	public UICamera uiCamera;
	public Panel[] panels;
	
	void Awake () 
	{
		foreach (Panel panel in panels) panel.Initialize(this);
	}

	public void BringInPanel(int panelIndex)
	{		
		// Input stays off until EnableInput runs. The delay is the brought-in panel's
		// transitionTime, or zero if it was already active or the index matches no panel.
		uiCamera.enabled = false;
		float transitionDelay = 0;
		for (int i = 0; i < panels.Length; ++i)
		{
			if (panelIndex == i)
			{
				if (!panels[i].isActive)
				{
					panels[i].SetPanelState(true);
					if(panels[i].transitionTime > transitionDelay)
					{
						transitionDelay = panels[i].transitionTime;
					}
				}
			}
			else
			{
				if (panels[i].isActive) panels[i].SetPanelState(false);
			}
		}
		StartCoroutine(EnableInput(transitionDelay));
	}
	
	public IEnumerator DeactivatePanel(GameObject go, float delay)
	{
		// Real time is used so these delays still end while game time is paused.
		float delayTime = Time.realtimeSinceStartup + delay;
		
		while(Time.realtimeSinceStartup < delayTime)
		{
			yield return 0;
		}
		
		NGUITools.SetActive(go, false);
	}
	
	public IEnumerator EnableInput(float delay)
	{
		float delayTime = Time.realtimeSinceStartup + delay;
		
		while(Time.realtimeSinceStartup < delayTime)
		{
			yield return 0;
		}

		uiCamera.enabled = true;
	}
}
