/*
 * Wraps a blue NGUI button. Awake caches the child label and the UIButton and adds a collider so
 * that clicks arrive, and the setters then push text, a click callback and the enabled state into
 * those cached parts.
 */
using UnityEngine;

public class ButtonBlue : MonoBehaviour
{
    private UILabel mLabel;
    private OnButtonBlueClickedDelegate mOnClickDelegate;
    private UIButton mButton;

    void Awake()
    {
        mLabel = GetComponentInChildren<UILabel>();
        mButton = GetComponent<UIButton>();
        mLabel.SetFont();
        NGUITools.AddWidgetCollider(gameObject);
    }

    public string Label
    {
        set
        {
            mLabel.text = value;
        }
    }

    public OnButtonBlueClickedDelegate OnClicked
    {
        set
        {
            mOnClickDelegate = value;
        }
    }

    public bool isEnabled
    {
        get
        {
            return mButton.isEnabled;
        }
        set
        {
            mButton.isEnabled = value;
        }
    }

    /// <summary>
    /// NGUI calls this on a click, and it does nothing when no callback is assigned.
    /// </summary>
    private void OnClick()
    {
        if (mOnClickDelegate != null)
        {
            mOnClickDelegate();
        }
    }

    public delegate void OnButtonBlueClickedDelegate();
}
