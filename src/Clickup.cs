using UnityEngine;

/// <summary>
/// A roadside pickup that is tapped rather than driven into; each tap tells the game through
/// OnClickup until the game takes one and sets tapped, which each new use clears.
/// </summary>
public class Clickup : Pickup
{
	[HideInInspector]
	public bool tapped;

	void OnEnable()
	{
		tapped = false;
	}

	void OnClick()
	{
		if(tapped) return;
		SendMessageUpwards("OnClickup", this, SendMessageOptions.DontRequireReceiver);
	}
}
