using UnityEngine;

/// <summary>
/// A roadside pickup that is tapped rather than driven into; the first tap of each use tells the
/// game through OnClickup.
/// </summary>
public class Clickup : Pickup
{
	private bool tapped;

	void OnEnable()
	{
		tapped = false;
	}

	void OnClick()
	{
		if(tapped) return;
		tapped = true;
		SendMessageUpwards("OnClickup", this, SendMessageOptions.DontRequireReceiver);
	}
}
