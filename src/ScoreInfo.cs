/// <summary>
/// An immutable leaderboard entry. The constructor sets the position, name, score, user id and
/// Facebook id, and read-only properties return them; ToString formats all five fields on one line.
/// </summary>
public class ScoreInfo
{
    private int mPosition;
    private string mName;
    private int mScore;
    private string mID;
    private string mFBID;

    /// <summary>
    /// The Facebook id is optional; entries built without it keep the default.
    /// </summary>
    public ScoreInfo(int position, string name, int score, string userUID, string facebookID = "")
    {
        mPosition = position;
        mName = name;
        mScore = score;
        mID = userUID;
        mFBID = facebookID;
    }

    public override string ToString()
    {
        return string.Format("Position: {0}, Name: {1}, Score: {2}, ID: {3}, FBID: {4}", mPosition, mName, mScore, mID, mFBID);
    }

    public int Position
    {
        get
        {
            return mPosition;
        }
    }

    public string Name
    {
        get
        {
            return mName;
        }
    }

    public int Score
    {
        get
        {
            return mScore;
        }
    }

    public string ID
    {
        get
        {
            return mID;
        }
    }

    public string FBID
    {
        get
        {
            return mFBID;
        }
    }
}
