using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Fades the UIWidgets below it in and out after a delay. A widget below several show/hides is as
/// opaque as all of them together and is turned off while fully faded out. It starts hidden when
/// the widget on its own object starts with alpha 0.
/// </summary>
public class UIShowHide : MonoBehaviour
{
	public float showDelay = 0.0f;
	public float hideDelay = 0.0f;
	public float showDuration = 0.5f;
	public float hideDuration = 0.5f;

	/// <summary>
	/// The show/hides above a widget, and the widget's alpha before any of them touched it.
	/// </summary>
	private class WidgetOwners : List<UIShowHide>
	{
		public float startAlpha;
	}

	private static Dictionary<UIWidget, WidgetOwners> mOwners = new Dictionary<UIWidget, WidgetOwners>();

	private UIWidget[] mWidgets;
	private float mAlpha = 1.0f;
	private int mFade;
	protected bool mVisible = true;

	void Awake()
	{
		Init();
	}

	void OnDestroy()
	{
		foreach (UIWidget widget in mWidgets ?? new UIWidget[0])
		{
			mOwners[widget].Remove(this);
			if (mOwners[widget].Count == 0)
			{
				mOwners.Remove(widget);
			}
		}
	}

	private void Init()
	{
		if (mWidgets != null)
		{
			return;
		}
		mWidgets = GetComponentsInChildren<UIWidget>(true);
		foreach (UIWidget widget in mWidgets)
		{
			if (!mOwners.ContainsKey(widget))
			{
				mOwners[widget] = new WidgetOwners { startAlpha = widget.color.a };
			}
			mOwners[widget].Add(this);
		}
		UIWidget own = GetComponent<UIWidget>();
		if (own != null)
		{
			mAlpha = mOwners[own].startAlpha;
			mVisible = mAlpha > 0.0f;
		}
		SetAlpha(mAlpha);
	}

	public void Show()
	{
		FadeTo(1.0f, showDelay, showDuration, null);
	}

	public void Hide()
	{
		FadeTo(0.0f, hideDelay, hideDuration, null);
	}

	public void ShowImmediate()
	{
		Init();
		mFade++;
		mVisible = true;
		SetAlpha(1.0f);
	}

	public void HideImmediate()
	{
		Init();
		mFade++;
		mVisible = false;
		SetAlpha(0.0f);
	}

	/// <summary>
	/// A later fade cancels this one and its onDone. Inactive objects run no coroutines, so they
	/// change at once.
	/// </summary>
	protected void FadeTo(float alpha, float delay, float duration, UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		Init();
		mFade++;
		mVisible = alpha > 0.0f;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(DoFade(mFade, alpha, delay, duration, onDone));
		}
		else
		{
			SetAlpha(alpha);
			if (onDone != null)
			{
				onDone();
			}
		}
	}

	private IEnumerator DoFade(int fade, float alpha, float delay, float duration, UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		yield return new WaitForSeconds(delay);
		float from = mAlpha;
		for (float t = 0.0f; t < duration && fade == mFade; t += Time.deltaTime)
		{
			SetAlpha(Mathf.Lerp(from, alpha, t / duration));
			yield return null;
		}
		if (fade == mFade)
		{
			SetAlpha(alpha);
			if (onDone != null)
			{
				onDone();
			}
		}
	}

	private void SetAlpha(float alpha)
	{
		mAlpha = alpha;
		foreach (UIWidget widget in mWidgets)
		{
			float total = 1.0f;
			foreach (UIShowHide owner in mOwners[widget])
			{
				total *= owner.mAlpha;
			}
			Color color = widget.color;
			color.a = total;
			widget.color = color;
			widget.enabled = total > 0.0f;
		}
	}
}
