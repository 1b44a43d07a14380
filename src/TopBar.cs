/*
 * A title bar with a close button and a menu label that fades when it changes. Start hides the bar
 * at once and stores the label color plus a transparent copy. mIsShowing lets Show and Hide run
 * their animation only on a real change, and HideImmediate resets it in every case.
 */
using UnityEngine;
using System.Collections;

public class TopBar : MonoBehaviour
{
    public UIButtonHoverSprite buttonClose;
    public UILabel labelCurrentMenu;
    public UIAnchor anchor;
    public UIStretch stretch;
    public UIShowHide showHide;

    private bool mIsShowing = false;

    private Color mLabelOriginalColor;
    private Color mLabelAlphaZeroColor;

    void Start()
    {
        showHide.HideImmediate();
        mLabelOriginalColor = labelCurrentMenu.color;
        mLabelAlphaZeroColor = labelCurrentMenu.color;
        mLabelAlphaZeroColor.a = 0.0f;
    }

    public Camera uiCamera
    {
        set
        {
            // Anchor and stretch share one camera, so the bar's position and size follow the same
            // view.
            anchor.uiCamera = value;
            stretch.uiCamera = value;
        }
    }

    public string label
    {
        set
        {
            if(!labelCurrentMenu.text.Equals(value))
            {
                if(mIsShowing)
                {
                    StartCoroutine(SwitchLabel(value));
                }
                else
                {
                    labelCurrentMenu.text = value;
                }

            }
        }
    }

    private IEnumerator SwitchLabel(string newLabel)
    {
        TweenColor.Begin(labelCurrentMenu.gameObject, 0.5f, mLabelAlphaZeroColor);
        // Waits 0.1 seconds past the 0.5 second fade-out, so the text changes only once the label
        // is fully transparent, then fades back to the stored color.
        yield return new WaitForSeconds(0.6f);
        labelCurrentMenu.text = newLabel;
        TweenColor.Begin(labelCurrentMenu.gameObject, 0.5f, mLabelOriginalColor);
    }

    public void Show()
    {
        if (!mIsShowing)
        {
            mIsShowing = true;
            showHide.Show();
        }
    }

    public void Hide()
    {
        if (mIsShowing)
        {
            mIsShowing = false;
            showHide.Hide();
        }
    }

    public void HideImmediate()
    {
        mIsShowing = false;
        showHide.HideImmediate();
    }

    public UIButtonHoverSprite.OnClickDelegate OnClick
    {
        set
        {
            buttonClose.OnClick = value;
        }
    }
}
