// Stand-in for NGUI's widgets: UIWidget, UILabel, UIFont, UISprite, UISlicedSprite.
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	[SerializeField] Color mColor = Color.white;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	/// <summary>
	/// Snaps the widget to whole pixels; its size comes from art, which the stand-in has none of.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 pos = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}

public class UIFont : MonoBehaviour
{
}

public class UILabel : UIWidget
{
	public UIFont font;
	public bool password;
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	/// <summary>
	/// The text as drawn: a password label draws one '*' per character.
	/// </summary>
	public string processedText
	{
		get { return password ? new string('*', mText.Length) : mText; }
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlicedSprite : UISprite
{
}
