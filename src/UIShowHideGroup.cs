using UnityEngine;

/// <summary>
/// A show/hide that reports when its fade is done.
/// </summary>
public class UIShowHideGroup : UIShowHide
{
	public delegate void UIOnShowHideDelegate();

	public void Show(UIOnShowHideDelegate onDone)
	{
		FadeTo(1.0f, showDelay, showDuration, onDone);
	}

	public void Hide(UIOnShowHideDelegate onDone)
	{
		FadeTo(0.0f, hideDelay, hideDuration, onDone);
	}

	public bool Visible
	{
		get { return mVisible; }
	}
}
