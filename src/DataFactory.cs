/*
 * Holds shared constants and a few static helpers: scene names, menu entry-point keys, prefab
 * names, leaderboard and globe tuning numbers, social-network setting keys and localized message
 * strings. Nothing is instantiated; callers read the static members directly, and the access token
 * is the only value that can be changed at run time.
 */
using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

public class DataFactory
{
    // Layers ---------------
    public static Vector3 EARTH_SCALE_CONVERSION = new Vector3(0.001f, 0.001f, 0.001f);
    public static Vector3 FAR_AWAY_POSITION = new Vector3(0, 0, -100000000);

    // Communicationo IDs -
    public const string ARTICLE_INFO_URL = "http://news.example/wp-content/themes/newstheme/jsondata/postsAPI.txt";

    // Prefab IDs -----------
    public const string ARTICLE_PREFAB_NAME = "MenuArticleBubbleMarker";
    public const string SCORE_PREFAB_NAME = "MenuLeaderboardScore";
    public const float SCORE_HEIGHT = 100.0f;
    public const float SCORE_SHOW_HIDE_DELAY = 0.2f;
    public const float SCORE_SCROLL_INTERTIA = 0.7f;

    public const float SCORE_PANEL_HEIGHT = 370;
    public const int NUM_SCORE_FIELDS = 10;

    public const float EARTH_RADIUS = 0.5f;

    public const float EART_ROTATION_INERTIA = 0.75f;
    public const float ARTICLE_LINE_INERTIA = 0.4f;

    // Scene IDs ------------
    public const string SCENE_MAIN = "Main";
    public const string SCENE_MENU = "Menu";
    public const string SCENE_MENU_IPHONE = "MenuIPhone";
    public const string SCENE_GAME = "Game";

    // Menu entry points
    public const string MENU_ENTRY_POINT = "MenuEntryPoint";
    public const string MENU_ENTRY_POINT_MAIN = "MenuEntryPointMain";
    public const string MENU_ENTRY_POINT_LEADERBOARD = "MenuEntryPointLeaderboard";

    // Properties --------
    public static string GENERAL_ERROR_MESSAGE { get { return Globalizer.GetLocalizedPhrase("Something went wrong.Please try again."); } }
    public static string ON_FACEBOOK_LOGOUT_MESSAGE { get { return Globalizer.GetLocalizedPhrase("logout_succeed_text"); } }

    public const string FB_APPID = "YOUR_FB_APP_ID";
    public const string FB_APPSECRET = "YOUR_FB_APP_SECRET";

    public const string USER_LOGGED_IN = "playerPrefsUserLoggedIn";
    public const string FB_UID = "YOUR_FB_UID";
    public const string FB_ACCESS_TOKEN = "YOUR_FB_ACCESS_TOKEN";

    public const string TWITTER_CONSUMERKEY = "YOUR_TWITTER_CONSUMER_KEY";
    public const string TWITTER_CONSUMERSECRET = "YOUR_TWITTER_CONSUMER_SECRET";

    private static string mAccessToken = string.Empty;

    /// <summary>
    /// True whenever the loaded level's name differs from SCENE_MAIN.
    /// </summary>
    public static bool isDevelopment { get { return Application.loadedLevelName != SCENE_MAIN; } }
    public static bool isLoggedIn { get { return User.Instance.IsLoggedIn; } }
    public static string accessToken { get { return mAccessToken; } set { mAccessToken = value; } }
}
