using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.SerializableAttribute]
public class Panel
{
	public float transitionTime = 0.5f;
	public GameObject[] tweenTargets;
	public bool includeChildren = false;
	public bool callEventOnForward = false;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public UITweener.OnFinished onFinished;
	
	UITweener[] mTweens;
	PanelManager panelManager;
	List<IEnumerator> mDeactivations = new List<IEnumerator>();
	
	public bool isActive { get; private set; }
	
	public void Initialize(PanelManager manager)
	{
		panelManager = manager;
	}
	
	/// <summary>
	/// Plays every tween forward to show the panel or backward to hide it. When hiding, each target
	/// is switched off after its longest tween duration; targets with no tweens are switched off at
	/// once.
	/// </summary>
	public void SetPanelState(bool state)
	{	
		isActive = state;
		
		// A hide still waiting to switch its targets off is cancelled, so it can't switch off the
		// panel when it is brought in again.
		foreach (IEnumerator deactivation in mDeactivations) panelManager.StopCoroutine(deactivation);
		mDeactivations.Clear();
		
		foreach(GameObject g in tweenTargets)
		{
			// Ensure the tween target is active
			if (!NGUITools.GetActive(g)) NGUITools.SetActive(g, true);
		
			// Gather the tweening components
    		mTweens = includeChildren ? g.GetComponentsInChildren<UITweener>() : g.GetComponents<UITweener>();
			
			// No tweeners -- just set the state
			if (mTweens.Length == 0)
			{
				if (!state) NGUITools.SetActive(g, false);
			}
			else
			{
				bool activated = false;
	            float longestDuration = 0;
	
	            for (int i = 0, imax = mTweens.Length; i < imax; ++i)
	            {
	                UITweener tween = mTweens[i];
					
					// Only duration is counted, not delay, so a delayed tween may still be running
					// when its target is switched off.
					if(tween.duration > longestDuration)
					{
						longestDuration = tween.duration;	
					}
					
	                if (!activated && !NGUITools.GetActive(g))
	                {
	                    activated = true;
	                    NGUITools.SetActive(g, true);
	                }
	
	                // Toggle or activate the tween component
	                tween.Play(state);
					tween.Reset();
					
					// Set the proper event receiver and method to be called when finished
	                tween.onFinished = onFinished;
					
					// The finish callback is wired only for the direction chosen by
					// callEventOnForward, and only when a receiver and method name are both set.
					if (callEventOnForward == state && eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
					{
						tween.eventReceiver = eventReceiver;
						tween.callWhenFinished = callWhenFinished;	
					}
					else if (eventReceiver != null)
					{
						// Cleared so the call wired for the other direction doesn't fire here too.
						tween.eventReceiver = null;
					}
	            }
				
				// Deactivate the panel after the transition is complete
				if (!state)
				{
					IEnumerator deactivation = panelManager.DeactivatePanel(g, longestDuration);
					mDeactivations.Add(deactivation);
					panelManager.StartCoroutine(deactivation);
				}	
			}
		}
	}

	public void Deactivate()
	{
		foreach(GameObject g in tweenTargets)
		{
			NGUITools.SetActive(g, false);
		}
	}
}
