using UnityEngine;

/// <summary>
/// The menu scene's message popup: shows a message until OK is pressed, then calls back.
/// </summary>
public class Popup : MonoBehaviour
{
	public GameObject window;
	public UILabel message;

	public delegate void OnPopupClosedDelegate();

	private static Popup mInstance;
	private OnPopupClosedDelegate mOnClosed;

	void Awake()
	{
		mInstance = this;
	}

	public static void Show(string text, OnPopupClosedDelegate onClosed)
	{
		mInstance.message.text = text;
		mInstance.mOnClosed = onClosed;
		mInstance.window.SetActive(true);
	}

	private void OnOkClicked()
	{
		window.SetActive(false);
		if (mOnClosed != null)
		{
			mOnClosed();
		}
	}
}
