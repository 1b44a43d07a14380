/*
 * Shows the news article bubble for the marker the user picked. A marker press sets the static
 * Marker property, which reaches the live instance through mInstance. That call swaps in the
 * marker's ArticleBubbleInfo and detaches the line of the previously selected marker. When the
 * bubble is hidden, the labels are filled at once; when it is already visible, a coroutine fades
 * them out, changes them and fades them in. Hiding or closing detaches the current marker's line
 * and forgets the marker, so picking the same marker again shows it afresh.
 */
using UnityEngine;
using System.Collections;

public class ArticleBubble : MonoBehaviour
{
	/// public ---------------

	public UILabel           header;
	public UILabel           body;
	public UILabel           index;
	public UIShowHideGroup   bubbleShowHide;
	public UIShowHide        bodyShowHide;
	public UIShowHide        headerShowHide;
	public UIShowHide        indexShowHide;
	
	/// private ---------------

	private static ArticleBubble   mInstance;
	private ArticleBubbleInfo      mInfo;
    private ArticleBubbleMarker    mMarker;
	
	/// Native MonoBehaviour ---------------

	private void Start()
	{
		mInstance = this;
	}

	/// public ---------------

	public void Hide()
	{
        bubbleShowHide.Hide(null);

        // Hide can run with no marker selected, for example before any marker was pressed.
        if (mMarker != null)
        {
            mMarker.LineAttached = false;
            mMarker = null;
        }
	}

    public void HideImmediate()
    {
        bubbleShowHide.HideImmediate();
    }

    /// private ---------------

    private void UpdateInfo(ArticleBubbleMarker marker)
    {
        // Picking the marker that is already shown does nothing, so its labels are not faded out
        // and back in.
        if (mMarker != marker)
        {
            if (mMarker != null)
            {
                mMarker.LineAttached = false;
            }

            mMarker = marker;
            mInfo = marker.Info;
            UpdateLabels();

            bubbleShowHide.Show(null);
        }
    }

    private void UpdateLabels()
    {
        // A visible bubble animates the text swap; a hidden one is about to be shown by
        // UpdateInfo, so the text is set immediately with no fade.
        if (bubbleShowHide.Visible)
        {
            StartCoroutine(DoUpdateLabels());
        }
        else
        {            
            body.text   = FormatText(mInfo.Body);
            header.text = FormatHeadline(mInfo.Header);
            index.text  = mInfo.Index;

            bodyShowHide.ShowImmediate();
            headerShowHide.ShowImmediate();
        }
    }

    /// turn headline into string that fits on bubble nicely
    private string FormatHeadline(string pText)
    {
        pText = FormatText(pText);

        int maxCharacterCount = 24;
        // Cuts the headline after whole words. For example, "Arctic ice melts faster than
        // expected" keeps words while the running string stays within 24 characters, giving
        // "Arctic ice melts faster ..."; the trailing space from the loop remains before the dots.
        if (pText.Length > maxCharacterCount)
        {
        /// 1. break string into lists, use white space as delimiter
            string[] list = pText.Split(' ');
        /// 2. gallop down list, adding whole words to a string up to some limit.
            string sub = string.Empty;
            for (int i = 0; i < list.Length; i++)
            {
                sub += list[i] + " ";
                if (sub.Length > maxCharacterCount)
                {
                    break;
                }
                else
                {
                    pText = sub;
                }
            }
        /// 3. return result
            return pText + "...";
        }

        return pText;
    }

    private string FormatText(string pText)
    {
        // Replaces the HTML numeric entity for an en dash with a plain hyphen.
        return pText.Replace("&#8211;", "-");
    }

	private IEnumerator DoUpdateLabels()
	{
        /// hide
		bodyShowHide.Hide();
        headerShowHide.Hide();
		
        // Waits for the slower of the two hide animations, so the text changes only after both
        // labels are fully hidden.
        yield return new WaitForSeconds(Mathf.Max(bodyShowHide.hideDelay + bodyShowHide.hideDuration, headerShowHide.hideDelay + headerShowHide.hideDuration));

        /// update info
        body.text   = FormatText(mInfo.Body);
        header.text = FormatHeadline(mInfo.Header);
        index.text  = mInfo.Index;

        /// show
        bodyShowHide.Show();
        headerShowHide.Show();

        yield return new WaitForSeconds(Mathf.Max(bodyShowHide.showDelay + bodyShowHide.showDuration, headerShowHide.showDelay + headerShowHide.showDuration));
	}	

	/// Event Handlers ---------------

	private void OnReadMorePressed(object e)
	{
		Hello.D.Log("Opening Article: " + mInfo.Link);
		Application.OpenURL(mInfo.Link);
	}

	private void OnClosePressed(object e)
	{
        bubbleShowHide.Hide(null);
        mMarker.LineAttached = false;
        mMarker = null;
    }
	
	/// Properties ---------------

   public static ArticleBubbleMarker Marker
   {
       set
       {
           mInstance.UpdateInfo(value);
       }
   }

    public static Transform articleTransform
    {
        get
        {
            return mInstance.transform;
        }
    }
}
