/*
 * A clickable marker for one article, placed on the rotating globe. Start adds a press handler and
 * fades the marker in after a random delay. Setting Info puts the marker at the article's local
 * position. LateUpdate cancels the parent's rotation and moves frontBack according to which side
 * of the globe the marker is on. Pressing the marker hands it to ArticleBubble.
 */
using UnityEngine;

public class ArticleBubbleMarker : MonoBehaviour
{
    public Transform       frontBack;
    public UIShowHide      showHideSprite;
    public UIShowHide      showHideText;
    public LineRenderer    line;
    public Transform       lineEnd;
    public UILabel         indexLabel;

    private Vector3 mLocalPosition;
    private Vector3 mParentRotation;
    private Vector3 mLineEndPosition;
    private static Vector3 frontPosition = new Vector3(0, 0, -500f);
    private static Vector3 backPosition = new Vector3(0, 0, 500f);
    private ArticleBubbleInfo mInfo;
    private bool mLineAttached;
    private Transform mLineEndTarget;

    /// Native MonoBehaviour ---------------

    private void Start()
    {
        var button = gameObject.AddComponent<UIButtonMessage>();
        button.trigger = UIButtonMessage.Trigger.OnPress;
        button.target = gameObject;
        button.functionName = "OnMarkerPressed";

        LineAttached = false;

        indexLabel.SetFont();

        // Sprite and text share one random delay between 2 and 4 seconds, so markers appear
        // staggered but each fades in as a unit.
        showHideText.showDelay = showHideSprite.showDelay = Random.value * 2f + 2f;

        Show();
    }

    private void BeforeUpdate()
    {
        if (transform.parent != null)
        {
        }
    }

    private void LateUpdate()
    {
        if (transform.parent != null)
        {
            /// counter parent's euler angles
            mParentRotation = transform.parent.localEulerAngles;
            mParentRotation = -mParentRotation;
            transform.localEulerAngles = mParentRotation;

            /// figure out front/back
            if (transform.parent.position.z - transform.position.z > 0)
            {
                frontBack.localPosition = frontPosition;
            }
            else
            {
                frontBack.localPosition = backPosition;
            }
        }
    }

    /// Properties ---------------

    public bool LineAttached
    {
        set
        {
            if (value)
            {
                mLineEndTarget = ArticleBubble.articleTransform;
            }
            else
            {
                mLineEndTarget = line.gameObject.transform;
            }
        }
    }

    public ArticleBubbleInfo Info
    {
        get { return mInfo; }
        set
        {
            mInfo                   = value;
            // Stored in mLocalPosition so the parent setter can restore the position after
            // reparenting. Info must therefore be set before parent.
            transform.localPosition = mLocalPosition = mInfo.LocalPosition;
            transform.localScale    = DataFactory.EARTH_SCALE_CONVERSION;

            indexLabel.text         = mInfo.Index;
        }
    }

    public void Show()
    {
        showHideSprite.Show();
        showHideText.Show();
    }

    public void Hide()
    {
        showHideSprite.Hide();
        showHideText.Hide();
    }

    public Transform parent
    {
        set
        {
            transform.parent        = value;
            // Assigning transform.parent keeps the world position, so the local position and scale
            // are reapplied for the new parent.
            transform.localPosition = mLocalPosition;
            transform.localScale    = DataFactory.EARTH_SCALE_CONVERSION;
        }
    }
    
#region event handlers

    public void OnMarkerPressed(GameObject e)
    {
        // Runs before LineAttached, because the Marker setter detaches the line of the previously
        // selected marker.
        ArticleBubble.Marker = this;
        LineAttached = true;
        Tracking.Track(Tracking.Point.NewsArticleViewed);
    }

#endregion
}
