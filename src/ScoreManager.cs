/*
 * Lazy singleton that requests three highscore lists from Backend and caches them as ScoreInfo
 * lists. The lists are the top 10, the user's neighbourhood and their Facebook friends. Any static
 * accessor creates the instance on first use. Refresh throttles itself and sends the requests.
 * Each success callback replaces its list with a new one and then calls OnRefresh, so a single
 * refresh can fire OnRefresh up to three times. A list reference read earlier keeps its old
 * contents after a refresh.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gets and stores the highscore lists: the top 10, the scores around the user and the user's friends.
/// </summary>
public class ScoreManager
{
    public delegate void OnRefreshDelegate();

    /// private & protected ---------------

    private static ScoreManager mInstance;

    private List<ScoreInfo> mTop10;
    private List<ScoreInfo> mMe4;
    private List<ScoreInfo> mMeFriends;

    private OnRefreshDelegate mOnRefresh;

    /// ctor ---------------

    public ScoreManager()
    {
        if (mInstance != null)
        {
            // A second instance only logs an error; the assignment below still makes it the
            // current instance.
            Debug.LogError("ScoreManager.Construct: Only one instance of ScoreManager allowed!");
        }

        mInstance = this;

        mTop10 = new List<ScoreInfo>();
        mMe4 = new List<ScoreInfo>();
        mMeFriends = new List<ScoreInfo>();
    }

    /// private & protected ---------------

    private static float _lastRefresh = -10000;

    private void OnTop10(List<BackendHighscoreVO> top10)
    {
        Hello.D.Log("ScoreManager@grab top 10");

        // A new list is built instead of clearing the old one, so callers holding the previous
        // list are not changed under them.
        mTop10 = new List<ScoreInfo>();

        for (int i = 0;i < top10.Count; i++)
        {
            // The display name is first and last name joined by a space. The last argument is
            // empty here; only the friends list fills it with facebookID.
            mTop10.Add(new ScoreInfo(top10[i].position, top10[i].firstname + " " + top10[i].lastname, top10[i].score, top10[i].userUID, ""));
        }

        CallOnRefresh();
    }

    private void OnMe4(List<BackendHighscoreVO> me4)
    {
        Debug.Log("ScoreManager@grab on me 4");

        mMe4 = new List<ScoreInfo>();

        for (int i = 0; i < me4.Count; i++)
        {
            mMe4.Add(new ScoreInfo(me4[i].position, me4[i].firstname + " " + me4[i].lastname, me4[i].score, me4[i].userUID, ""));
        }

        CallOnRefresh();
    }

    private void OnMeFriends(List<BackendHighscoreVO> meFriends)
    {
        Debug.Log("ScoreManager@grab my friends. Count: " + meFriends.Count);

        mMeFriends = new List<ScoreInfo>();

        for (int i = 0; i < meFriends.Count; i++)
        {
            mMeFriends.Add(new ScoreInfo(meFriends[i].position, meFriends[i].firstname + " " + meFriends[i].lastname, meFriends[i].score, meFriends[i].userUID, meFriends[i].facebookID));
        }

        CallOnRefresh();
    }

    private void OnFailed(ErrorId errorId, string errorMessage, IQuery<List<BackendHighscoreVO>> query)
    {
        Debug.Log("ScoreManager.OnFailed: " + errorId + ", " + errorMessage);

        // Only a timeout shows a popup; other errors are only logged, and the cached lists stay as
        // they were.
        switch (errorId)
        {
            case ErrorId.Timeout:
                Popup.Show(DataFactory.GENERAL_ERROR_MESSAGE, null);
                break;
        }
    }

    private void CallOnRefresh()
    {
        if (mOnRefresh != null)
            mOnRefresh();
    }

    /// public ---------------

    public static OnRefreshDelegate OnRefresh
    {
        get
        {
            if (mInstance == null)
            {
                new ScoreManager();
            }

            return mInstance.mOnRefresh;
        }
        set
        {
            if (mInstance == null)
            {
                new ScoreManager();
            }

            mInstance.mOnRefresh = value;
        }
    }

    public static List<ScoreInfo> Top10
    {
        get
        {
            if (mInstance == null)
            {
                new ScoreManager();
            }

            return mInstance.mTop10;
        }
    }

    public static List<ScoreInfo> Me4
    {
        get
        {
            if (mInstance == null)
            {
                new ScoreManager();
            }

            return mInstance.mMe4;
        }
    }

    public static List<ScoreInfo> MeFriends
    {
        get
        {
            if (mInstance == null)
            {
                new ScoreManager();
            }

            return mInstance.mMeFriends;
        }
    }

    public static void Refresh()
    {
        if (mInstance == null)
        {
            new ScoreManager();
        }

        // Calls within 10 seconds of the last accepted refresh are ignored. _lastRefresh starts at
        // -10000, so the first call always passes.
        if (Time.realtimeSinceStartup - _lastRefresh <  10f) // throttle
            return;

        _lastRefresh = Time.realtimeSinceStartup;

        // The user list asks for 4 entries before and 5 after the user's position.
        int numUsersBefore = 4;
        int numUsersAfter = 5;

        Backend.Instance.Request<List<BackendHighscoreVO>>(new BackendHighscoreTopList(10, null, 1, null, null, null), mInstance.OnTop10, mInstance.OnFailed, false);

        // When logged out, the personal lists are emptied right away and no callback fires. The
        // top-10 request still goes out.
        if (User.Instance.IsLoggedIn)
        {
            Backend.Instance.Request<List<BackendHighscoreVO>>(new BackendHighscoreUserList(User.Instance.Session, numUsersBefore, numUsersAfter, null, 1, null, null, null), mInstance.OnMe4, mInstance.OnFailed, false);

            if (User.Instance.IsLoggedInWithFacebook)
            {
                Backend.Instance.Request<List<BackendHighscoreVO>>(new BackendHighscoreTopFriendList(User.Instance.Session, 10, null, 1, null, null, null), mInstance.OnMeFriends, mInstance.OnFailed, false);
            }
            else
            {
                // Without a Facebook login no friends request is sent, so the friends list is
                // emptied here and no callback fires for it.
                mInstance.mMeFriends = new List<ScoreInfo>();
            }
        }
        else
        {
            mInstance.mMe4 = new List<ScoreInfo>();
            mInstance.mMeFriends = new List<ScoreInfo>();
        }
    }
}
