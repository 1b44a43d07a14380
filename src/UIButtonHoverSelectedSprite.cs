/*
 * Shows selectedSprite while selected, and otherwise normalSprite, or hoverSprite under the
 * pointer. A click goes through Selected, which also fires OnSelected. Sibling links are one-way,
 * so each button of a group must be given every other one with AddSibling before selecting clears
 * them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A tab button: a click selects it and deselects its siblings. OnSelected is called when it is
/// selected, unless through SelectedSurpressCallback.
/// </summary>
public class UIButtonHoverSelectedSprite : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string selectedSprite;

	public delegate void OnSelectedDelegate();

	public OnSelectedDelegate OnSelected;

	private List<UIButtonHoverSelectedSprite> mSiblings = new List<UIButtonHoverSelectedSprite>();
	private bool mSelected;

	public void AddSibling(UIButtonHoverSelectedSprite sibling)
	{
		mSiblings.Add(sibling);
	}

	public bool Selected
	{
		set
		{
			SelectedSurpressCallback = value;
			if (value && OnSelected != null)
			{
				OnSelected();
			}
		}
	}

	public bool SelectedSurpressCallback
	{
		set
		{
			mSelected = value;
			target.spriteName = value ? selectedSprite : normalSprite;
			// Only selecting walks the siblings, so the false set on each sibling does not
			// recurse.
			if (value)
			{
				foreach (UIButtonHoverSelectedSprite sibling in mSiblings)
				{
					sibling.SelectedSurpressCallback = false;
				}
			}
		}
	}

	private void OnHover(bool isOver)
	{
		if (!mSelected)
		{
			target.spriteName = isOver ? hoverSprite : normalSprite;
		}
	}

	private void OnClick()
	{
		Selected = true;
	}
}
