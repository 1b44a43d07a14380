using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

public static class UILabelExtensions
{
	/// <summary>
	/// Gives the label the font of the current language, the font prefab at Resources "Fonts/&lt;language&gt;".
	/// </summary>
	public static void SetFont(this UILabel label)
	{
		GameObject font = Resources.Load("Fonts/" + Globalizer.Language) as GameObject;
		label.font = font.GetComponent<UIFont>();
	}
	
	public static void SetText(this UILabel label, string text)
	{
		label.SetFont();
		label.text = text;
	}
}
