using UnityEngine;

/// <summary>
/// A button that switches its sprite while hovered and calls OnClick when released.
/// </summary>
public class UIButtonHoverSprite : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;

	public delegate void OnClickDelegate();

	public OnClickDelegate OnClick;

	private void OnHover(bool isOver)
	{
		target.spriteName = isOver ? hoverSprite : normalSprite;
	}

	private void OnPress(bool isPressed)
	{
		if (!isPressed && OnClick != null)
		{
			OnClick();
		}
	}
}
