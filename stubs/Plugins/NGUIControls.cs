// Stand-in for NGUI's input side: UICamera, UIButton, UIButtonMessage, UIInput, UICheckbox, UISlider, UIDragObject, UIAnchor, UIStretch, NGUITools.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>
	/// Gets the drags and touches that hit no widget.
	/// </summary>
	public static GameObject fallThrough;
}

public class UIAnchor : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIStretch : MonoBehaviour
{
	public Camera uiCamera;
}

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// A button takes clicks only while its collider is on.
	/// </summary>
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return col != null && col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}

/// <summary>
/// Moves its target by each drag it receives, times scale (0 keeps an axis still): what a draggable
/// panel does to its contents.
/// </summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;
	public Vector3 scale = Vector3.one;

	void OnDrag(Vector2 delta)
	{
		target.localPosition += Vector3.Scale(new Vector3(delta.x, delta.y, 0), scale);
	}
}

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnPress,
		OnRelease,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (trigger == Trigger.OnClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (trigger == (isPressed ? Trigger.OnPress : Trigger.OnRelease)) Send();
	}

	void Send()
	{
		if (!enabled || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	public enum KeyboardType
	{
		Default,
		ASCIICapable,
		NumbersAndPunctuation,
		URL,
		NumberPad,
		PhonePad,
		NamePhonePad,
		EmailAddress,
	}

	public delegate void OnUpdated(string text);

	public UILabel label;
	public KeyboardType type = KeyboardType.Default;
	public string caratChar = "|";
	public bool isPassword;
	public OnUpdated onUpdated;

	string mText = "";
	string mDefaultText = "";
	bool mSelected;

	/// <summary>
	/// Shown by the label while the field is empty and not selected.
	/// </summary>
	public string defaultText
	{
		get { return mDefaultText; }
		set { mDefaultText = value ?? ""; UpdateLabel(); }
	}

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; UpdateLabel(); }
	}

	void OnSelect(bool isSelected)
	{
		mSelected = isSelected;
		UpdateLabel();
	}

	/// <summary>
	/// Typed characters are appended; the label follows and onUpdated gets the whole text.
	/// </summary>
	void OnInput(string input)
	{
		if (!enabled || string.IsNullOrEmpty(input)) return;
		mText += input;
		UpdateLabel();
		if (onUpdated != null) onUpdated(mText);
	}

	void UpdateLabel()
	{
		if (label == null) return;
		bool showDefault = !mSelected && mText.Length == 0;
		label.password = isPassword && !showDefault;
		label.text = showDefault ? mDefaultText : (mSelected ? mText + caratChar : mText);
	}
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float sliderValue
	{
		get { return mValue; }
		set { mValue = Mathf.Clamp01(value); }
	}
}

public static class NGUITools
{
	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	public static void SetActive(GameObject go, bool state)
	{
		go.SetActive(state);
	}

	/// <summary>
	/// Gives the object a collider (a unit box around its widget) so it receives clicks.
	/// </summary>
	public static BoxCollider AddWidgetCollider(GameObject go)
	{
		BoxCollider box = go.GetComponent<BoxCollider>();
		if (box == null)
		{
			box = go.AddComponent<BoxCollider>();
			box.size = new Vector3(1f, 1f, 0f);
		}
		return box;
	}
}
