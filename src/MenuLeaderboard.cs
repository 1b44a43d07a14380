/*
 * A leaderboard menu with three tabs (top 10, me-4 and me-friends) that shows one ScoreInfo list
 * at a time in a fixed pool of Score rows, which scroll vertically with inertia. The tab buttons
 * call ShowTop10, ShowMe4 or ShowMeFriends, which remember the tab in mScoreType, reset the
 * scrolling and refill the rows. ScoreManager calls RefreshScores when new data arrives, which
 * refills whichever tab is current. Tabs that need a login also show an overlay to logged-out
 * users.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Elrinex_CoopTheGoon.Localization;

public class MenuLeaderboard : Menu
{
    public UIButtonHoverSelectedSprite[] buttonTop10;
    public UIButtonHoverSelectedSprite[] buttonMe4;
    public UIButtonHoverSelectedSprite[] buttonMeFriends;
    public ButtonBlue buttonPlayGame;
    public Transform scoresContainer;
    public List<Score> scores;
    public GameObject loggedOutMe4Object;
    public GameObject loggedOutMeFriendsObject;

    private enum ScoreTypes
    {
        TOP10,
        ME4,
        MEFRIENDS
    };

    private GotoMenuDelegate mPlayGame;
    private GotoMenuDelegate mGotoBadges;

    private bool mDidDrag = false;
    private float mLastDelta = 0.0f;
    private float mScoreContainerMinY = 0.0f;
    private float mScoreContainerMaxY = 0.0f;
    private ScoreTypes mScoreType;

    private Vector3 scoreContainerInitialPosition = Vector3.zero;

    /// <summary>
    /// Each tab button is registered as a sibling of every button in the other two groups, but not
    /// of the buttons in its own group.
    /// </summary>
    public override void Start()
    {
        foreach (UIButtonHoverSelectedSprite topButton in buttonTop10)
        {
            foreach (UIButtonHoverSelectedSprite me4Button in buttonMe4)
            {
                topButton.AddSibling(me4Button);
            }
            foreach (UIButtonHoverSelectedSprite meFriendsButton in buttonMeFriends)
            {
                topButton.AddSibling(meFriendsButton);
            }
        }
        foreach (UIButtonHoverSelectedSprite me4Button in buttonMe4)
        {
            foreach (UIButtonHoverSelectedSprite topButton in buttonTop10)
            {
                me4Button.AddSibling(topButton);
            }
            foreach (UIButtonHoverSelectedSprite meFriendsButton in buttonMeFriends)
            {
                me4Button.AddSibling(meFriendsButton);
            }
        }
        foreach (UIButtonHoverSelectedSprite meFriendsButton in buttonMeFriends)
        {
            foreach (UIButtonHoverSelectedSprite topButton in buttonTop10)
            {
                meFriendsButton.AddSibling(topButton);
            }
            foreach (UIButtonHoverSelectedSprite me4Button in buttonMe4)
            {
                meFriendsButton.AddSibling(me4Button);
            }
        }

        foreach (UIButtonHoverSelectedSprite button in buttonTop10)
        {
            button.Selected = true;
        }
        // Only the first button of each group gets the tab callback.
        buttonTop10[0].OnSelected = ShowTop10;
        buttonMe4[0].OnSelected = ShowMe4;
        buttonMeFriends[0].OnSelected = ShowMeFriends;

        buttonPlayGame.OnClicked = OnPlayGameClicked;

        Vector3 pos = new Vector3();
        float showHideDelay = 0.0f;
        // Rows stack downward, each one SCORE_HEIGHT below and SCORE_SHOW_HIDE_DELAY later than
        // the one before. For example, row 2 sits at y -2*SCORE_HEIGHT and shows after twice the
        // delay.
        foreach (Score score in scores)
        {
            score.showHideDelay = showHideDelay;
            score.transform.localPosition = pos;
            showHideDelay += DataFactory.SCORE_SHOW_HIDE_DELAY;
            pos.y -= DataFactory.SCORE_HEIGHT;
        }
        // The container's starting y becomes the scroll minimum; it is read before base.Start
        // runs.
        mScoreContainerMinY = scoresContainer.transform.localPosition.y;
        ScoreManager.OnRefresh = RefreshScores;

        base.Start();

        // Captured after base.Start; ResetPanel returns the container to this position on every
        // tab change.
        scoreContainerInitialPosition = scoresContainer.localPosition;
    }

    public override void Show ()
    {
        base.Show();
        ScoreManager.Refresh();

        Tracking.Track(Tracking.Point.LeaderboardViewed);

        foreach (UIButtonHoverSelectedSprite topButton in buttonTop10)
        {
            // Each top-10 button gets SelectedSurpressCallback before ShowTop10 is called here
            // directly rather than through a button.
            topButton.SelectedSurpressCallback = true;
        }
        ShowTop10();
    }

    private void ShowTop10()
    {
        mScoreType = ScoreTypes.TOP10;
        ShowTheseScores = ScoreManager.Top10;
        ResetPanel();
        RefreshScores();

        loggedOutMe4Object.SetActiveRecursively(false);
        loggedOutMeFriendsObject.SetActiveRecursively(false);
    }

    private void ShowMe4()
    {
        mScoreType = ScoreTypes.ME4;
        ShowTheseScores = ScoreManager.Me4;
        ResetPanel();
        RefreshScores();

        if( User.Instance.IsLoggedIn )
        {
            loggedOutMeFriendsObject.SetActiveRecursively(false);
            loggedOutMe4Object.SetActiveRecursively(false);
        }
        else
        {
            StartCoroutine( ShowMe4Routine() );
        }
    }

    /// <summary>
    /// The me-4 overlay comes on one frame before the me-friends overlay goes off;
    /// ShowMeFriendsRoutine does the mirror image.
    /// </summary>
    private IEnumerator ShowMe4Routine()
    {
        loggedOutMe4Object.SetActiveRecursively(true);
        yield return null;
        loggedOutMeFriendsObject.SetActiveRecursively(false);
    }

    private void ShowMeFriends()
    {
        mScoreType = ScoreTypes.MEFRIENDS;
        ShowTheseScores = ScoreManager.MeFriends;
        ResetPanel();
        RefreshScores();

        // The friends tab needs IsLoggedInWithFacebook, not just the IsLoggedIn that the me-4 tab
        // checks.
        if( User.Instance.IsLoggedInWithFacebook )
        {
            loggedOutMeFriendsObject.SetActiveRecursively(false);
            loggedOutMe4Object.SetActiveRecursively(false);
        }
        else
        {
            StartCoroutine( ShowMeFriendsRoutine() );
        }
    }

    private IEnumerator ShowMeFriendsRoutine()
    {
        loggedOutMeFriendsObject.SetActiveRecursively(true);
        yield return null;
        loggedOutMe4Object.SetActiveRecursively(false);
    }

    private List<ScoreInfo> ShowTheseScores
    {
        set
        {
            // show values
            int i = 0;
            // Fills at most as many rows as exist; any extra entries are dropped.
            for (; i < value.Count && i < scores.Count; ++i)
            {
                scores[i].Info = value[i];
            }
            // The scroll range comes from the filled count. With a minimum of 0, a row height of
            // 50 and a panel of 300, ten rows give max(0, 500-300) = 200 and four rows give 0, so
            // short lists do not scroll.
            mScoreContainerMaxY = Mathf.Max( mScoreContainerMinY, mScoreContainerMinY + (i* DataFactory.SCORE_HEIGHT) - DataFactory.SCORE_PANEL_HEIGHT );
            // hide left overs
			for( ; i < scores.Count; ++i )
			{
                // Rows with null Info have cleared labels, and Score.Show skips them.
                scores[i].Info = null;
			}
            foreach (Score score in scores)
            {
                score.Show();
            }
        }
    }

    private void RefreshScores()
    {
        // Chooses the list by mScoreType, so the Show methods must set it first.
        if (mScoreType == ScoreTypes.TOP10)
        {
            ShowTheseScores = ScoreManager.Top10;
        }
        else if (mScoreType == ScoreTypes.ME4)
        {
            ShowTheseScores = ScoreManager.Me4;
        }
        else
        {
            ShowTheseScores = ScoreManager.MeFriends;
        }
    }

    void Update()
    {
        if (!mDidDrag)
        {
            // Without a new drag, the speed decays by SCORE_SCROLL_INTERTIA each frame. The drag's
            // pixel y is added straight to the local y and clamped to the scroll range.
            mLastDelta *= DataFactory.SCORE_SCROLL_INTERTIA;
        }
        mDidDrag = false;

        Vector3 pos = scoresContainer.transform.localPosition;
        pos.y += mLastDelta;
        pos.y = Mathf.Max(mScoreContainerMinY, Mathf.Min(mScoreContainerMaxY, pos.y));
        scoresContainer.transform.localPosition = pos;
    }

    private void ResetPanel()
    {
        mLastDelta = 0.0f;
        scoresContainer.transform.localPosition = scoreContainerInitialPosition;
    }

    private void OnDrag(Vector2 delta)
    {
        mDidDrag = true;
        mLastDelta = delta.y;
    }

    private void OnPlayGameClicked()
    {
        // PlayGameDelegate must be set before this button is clicked.
        mPlayGame();
    }

    private void OnBadgesClicked()
    {
        mGotoBadges();
    }

    private void OnCompetitionPressed()
    {
        Application.OpenURL(Globalizer.GetLocalizedPhrase("CompetitionPage"));
    }

    public GotoMenuDelegate PlayGameDelegate
    {
        set
        {
            mPlayGame = value;
        }
    }

    public GotoMenuDelegate GotoBadgesDelegate
    {
        set
        {
            mGotoBadges = value;
        }
    }
}
