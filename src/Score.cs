/*
 * One leaderboard row. The Info setter writes its labels and picks the highlight color when the
 * entry's ID equals the current user's uid. Show fades the row in through its UIShowHideGroup
 * after this row's showHideDelay, which MenuLeaderboard staggers per row.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Score : MonoBehaviour
{
    public UILabel position;
    public UILabel alias;
    public UILabel score;
    public UIShowHideGroup showHide;
    public Color defaultColor = Color.white;
    public Color meColor = Color.white;
    public float showHideDelay = 0.0f;

    private ScoreInfo mInfo;

    void Start()
    {
    }

    private IEnumerator HideCurrentAndShowNewInfo()
    {
        // Nothing starts this; OnHide would refill the labels and show the row again.
        yield return new WaitForSeconds(showHideDelay);
        showHide.Hide(OnHide);
    }

    private void OnHide()
    {
        if (mInfo != null)
        {
            position.text = mInfo.Position.ToString() + ".";
            alias.text = mInfo.Name;
            score.text = mInfo.Score.ToString();
            Show();
        }

    }

    public void Show()
    {
        if (mInfo != null)
        {
            // Coroutines cannot start on an inactive object, so an inactive row is shown at once.
            // An active row restarts its delayed show and drops any pending one.
            if (gameObject.active)
            {
                StopCoroutine("HideCurrentAndShowNewInfo");
                StopCoroutine("ShowWithDelay");
                StartCoroutine("ShowWithDelay");
            }
            else
            {
                showHide.ShowImmediate();
            }
        }
    }

    private IEnumerator ShowWithDelay()
    {
        yield return new WaitForSeconds(showHideDelay);
        showHide.Show(null);
    }

    public ScoreInfo Info
    {
        set
        {
            mInfo = value;
            if (value != null)
            {
                // Position gets a trailing period, so 3 becomes '3.'. Rows of other users reset to
                // defaultColor.
                position.text = value.Position.ToString() + ".";
                alias.text = value.Name;
                score.text = value.Score.ToString();

                if (value.ID == User.Instance.uid)
                {
                    position.color = meColor;
                    alias.color = meColor;
                    score.color = meColor;
                }
                else
                {
                    position.color = defaultColor;
                    alias.color = defaultColor;
                    score.color = defaultColor;
                }
            }
            else
            {
                // Clearing empties only the text and leaves the colors from the last entry.
                position.text = string.Empty;
                alias.text = string.Empty;
                score.text = string.Empty;
            }
        }
    }
}
