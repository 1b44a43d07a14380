/*
 * One frame after enabling, deactivates this object and its children when the running platform
 * differs from platform, or, with showOnPlatform false, when it matches.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HideOnPlatform : MonoBehaviour 
{
	public RuntimePlatform platform;
	public bool showOnPlatform = true;
	
	void OnEnable()
	{
		StartCoroutine(HideRoutine());
	}
	
	IEnumerator HideRoutine()
	{
		yield return null;
		
		if(showOnPlatform)
		{
			if(Application.platform != platform)
				gameObject.SetActiveRecursively(false);
		}
		else
		{
			if(Application.platform == platform)
				gameObject.SetActiveRecursively(false);
		}
	}
}
