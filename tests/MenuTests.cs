/*
 * End-to-end tests of the main menu, driven as a player would drive it. OpenMenu starts the local
 * server and a fresh world at Main and waits for the main menu. Go clicks a button and waits until
 * a label of the next menu has fully faded in. The tests cover the news markers on the globe, the
 * register and sign-in forms, the leaderboard with ScoreManager's throttled refresh and its
 * timeout popup, and the badges screen. Private statics (ScoreManager._lastRefresh and
 * BackendServer.sUsers) are reached by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Elrinex_CoopTheGoon.Localization;
using UnityEngine;
using Xunit;
using static Harness;

public class MenuTests
{
	/// <summary>
	/// Paths are relative to the Menu root object.
	/// </summary>
	static GameObject Find(string path)
	{
		return Engine.Find("Menu/" + path);
	}

	static bool Visible(string path)
	{
		GameObject go = Find(path);
		UIWidget widget = go.GetComponent<UIWidget>();
		// A widget still fading in has alpha below 1 and counts as not visible. The object must
		// carry a UIWidget; a path without one throws instead of returning false.
		return go.activeInHierarchy && widget.enabled && widget.color.a >= 1.0f;
	}

	/// <summary>
	/// Clicks a button and waits until the menu it leads to has faded in.
	/// </summary>
	static void Go(string button, string shownLabel)
	{
		Player.Click(Find(button));
		// On failure the message includes the screen dump from Player.Screen, so the menu that was
		// showing can be seen.
		Assert.True(Engine.RunUntil(() => Visible(shownLabel)), shownLabel + "\n" + Player.Screen());
	}

	static bool Tinted(Color color, Color tint)
	{
		// Only red, green and blue are compared; alpha is left out because fades change it.
		return color.r == tint.r && color.g == tint.g && color.b == tint.b;
	}

	static void OpenMenu()
	{
		ServerHarness.Start();
		Harness.NewWorld();
		Application.LoadLevel("Main");
		// Until the scene shows its first menu, every menu is still active.
		Assert.True(Engine.RunUntil(() => Find("MenuLogin") != null && !Find("MenuLogin").activeInHierarchy && Visible("MenuMain/PlayGame/Label"), 20));
	}

	/// <summary>
	/// ScoreManager throttles refreshes by the wall clock, across worlds.
	/// </summary>
	static void AllowRefresh()
	{
		// -10000 is far enough back that the next refresh is not throttled.
		typeof(ScoreManager).GetField("_lastRefresh", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -10000f);
	}

	static string NewEmail()
	{
		// The first 8 hex digits of a new GUID followed by @example.com, so each call gives a new
		// address.
		return System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.com";
	}

	[Fact]
	public void ArticlesBecomeNumberedMarkersAndTheFirstOpensInTheBubble()
	{
		OpenMenu();
		Assert.True(Engine.RunUntil(() => Visible("NewsUI/ArticleBubble/Header")), Player.Screen());
		List<ArticleBubbleMarker> markers = ArticleBubbleManager.ArticleBoubles;
		Assert.True(markers.Count > 1);
		for (int i = 0; i < markers.Count; i++)
		{
			// Markers are numbered from 01: index 0 reads "01" and index 9 reads "10".
			Assert.Equal((i + 1).ToString("00"), markers[i].indexLabel.text);
			Assert.Same(Main.Earth.transform, markers[i].transform.parent);
		}
		string header = Find("NewsUI/ArticleBubble/Header").GetComponent<UILabel>().text;
		Assert.Equal("01", Find("NewsUI/ArticleBubble/Index").GetComponent<UILabel>().text);
		Assert.True(header.Length <= 27 && !header.Contains("&#8211;"));
		// The bubble header is cut to at most 27 characters, with "&#8211;" shown as "-"; trailing
		// dots and then spaces are trimmed before it is checked as the start of the full header.
		Assert.StartsWith(header.TrimEnd('.').TrimEnd(), markers[0].Info.Header.Replace("&#8211;", "-"));

		Player.Click(markers[1].gameObject);
		Assert.True(Engine.RunUntil(() => Find("NewsUI/ArticleBubble/Index").GetComponent<UILabel>().text == "02"));
		Player.Click(Find("NewsUI/ArticleBubble/Close"));
		Assert.True(Engine.RunUntil(() => !Visible("NewsUI/ArticleBubble/Header")));

		float spin = Main.Earth.transform.localEulerAngles.y;
		// A 40-pixel horizontal drag must turn the globe about its y axis.
		Player.Drag(null, 40, 0);
		Engine.Step(5);
		Assert.NotEqual(spin, Main.Earth.transform.localEulerAngles.y);

		// The feed's dot-decimal coordinates read the same where the device writes a decimal comma.
		System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
		// de-DE writes decimals with a comma, so reading "55.68" with the current culture would
		// give a different value; the finally block puts the old culture back.
		System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
		try
		{
			ArticleBubbleInfo info = new ArticleBubbleInfo(new System.Collections.Hashtable { { "promoheader", "H" }, { "body", "B" }, { "link", "L" }, { "latitude", "55.68" }, { "longitude", "12.57" } }, 1);
			Assert.Equal(Utils.LLARVector(55.68f, 12.57f, 0, DataFactory.EARTH_RADIUS), info.LocalPosition);
		}
		finally
		{
			System.Threading.Thread.CurrentThread.CurrentCulture = culture;
		}
	}

	[Fact]
	public void RegisterIsEnabledOnlyForAValidFormAndCreatesTheAccount()
	{
		OpenMenu();
		Go("MenuMain/Login", "MenuLogin/Register/Label");
		Go("MenuLogin/Register", "MenuRegister/RegisterButton/Label");
		string form = "MenuRegister/Form/";
		Player.Type(Find(form + "Name"), "Kiddo");
		Player.Type(Find(form + "Email"), "kiddo");
		Player.Type(Find(form + "Password"), "secret");
		Player.Click(Find(form + "AcceptTerms"));
		Engine.RunSeconds(2);
		// "kiddo" has no @, so after 2 seconds the email error shows and the button stays disabled
		// even with the other fields filled and the terms accepted.
		Assert.True(Visible(form + "Email/Error"));
		Assert.False(Find("MenuRegister/RegisterButton").GetComponent<ButtonBlue>().isEnabled);

		string email = NewEmail();
		Player.Type(Find(form + "Email"), email);
		Engine.Step(2);
		Assert.True(Find("MenuRegister/RegisterButton").GetComponent<ButtonBlue>().isEnabled);
		Go("MenuRegister/RegisterButton", "MenuRegisterThanks/Text");
		Assert.True(User.Instance.IsLoggedIn);
		// The news checkbox was left unticked, so the server keeps no newsletter opt-in.
		object user = ((System.Collections.IEnumerable)typeof(BackendServer).GetField("sUsers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))
			.Cast<object>().Single(u => ((string)u.GetType().GetField("Email").GetValue(u)).EndsWith(email));
		Assert.False((bool)user.GetType().GetField("Newsletter").GetValue(user));
		Go("MenuRegisterThanks/Continue", "MenuMain/PlayGame/Label");
	}

	[Fact]
	public void SignInWithTheWrongPasswordStaysLoggedOut()
	{
		string email = NewEmail();
		OpenMenu();
		Assert.True(SignedUp(email, "Signer", "secret"));
		// SignedUp logs in, so a second OpenMenu gives a fresh world that starts logged out.
		OpenMenu();
		Assert.False(User.Instance.IsLoggedIn);
		foreach (string password in new[] { "wrong", "secret" })
		{
			Go("MenuMain/Login", "MenuLogin/SignIn/Label");
			Go("MenuLogin/SignIn", "MenuSignIn/LoginButton/Label");
			Player.Type(Find("MenuSignIn/Form/Email"), email);
			Engine.Step(2);
			// With only the email typed, the login button stays disabled.
			Assert.False(Find("MenuSignIn/LoginButton").GetComponent<ButtonBlue>().isEnabled);
			Player.Type(Find("MenuSignIn/Form/Password"), password);
			Go("MenuSignIn/LoginButton", "MenuMain/PlayGame/Label");
			// Both attempts come back to the main menu, but only the right password logs in.
			Assert.Equal(password == "secret", User.Instance.IsLoggedIn);
		}
	}

	[Fact]
	public void LeaderboardShowsSavedScoresInOrderAndPromptsWhenLoggedOut()
	{
		OpenMenu();
		Go("MenuMain/Leaderboard", "MenuLeaderboard/PlayGame/Label");
		Player.Click(Find("MenuLeaderboard/Me"));
		Assert.True(Engine.RunUntil(() => Find("MenuLeaderboard/LoggedOutMe").activeInHierarchy));
		Player.Click(Find("MenuLeaderboard/Friends"));
		// Logged out, each tab shows its own sign-in prompt, and switching tabs hides the other
		// tab's prompt.
		Assert.True(Engine.RunUntil(() => Find("MenuLeaderboard/LoggedOutFriends").activeInHierarchy && !Find("MenuLeaderboard/LoggedOutMe").activeInHierarchy));

		// Two accounts each save a score; the second, lower one is the user's.
		foreach (int points in new[] { 950000000, 940000000 })
		{
			Assert.True(SignedUp(NewEmail(), "Leader", "secret"));
			bool saved = false;
			Backend.Instance.Request<bool>(new BackendHighscoreSave(User.Instance.Session, points), ok => saved = ok, null, false);
			Assert.True(Engine.RunUntil(() => saved));
		}
		// Allowing a refresh before leaving makes the next leaderboard visit fetch the new scores.
		AllowRefresh();
		Go("TopBar/Close", "MenuMain/PlayGame/Label");
		// Rows that start hidden fade in once filled; the camera snaps to the upper-left limit of the leaderboard.
		List<Score> all = Find("MenuLeaderboard").GetComponent<MenuLeaderboard>().scores;
		all.ForEach(s => s.showHide.HideImmediate());
		Find("MenuLeaderboard/UpperLeft").transform.position = new Vector3(10, 10, 0);
		// The upper-left limit is at (10, 10) and the lower-right at (5, 5); the camera is
		// expected to snap to the upper-left one.
		Find("MenuLeaderboard/LowerRight").transform.position = new Vector3(5, 5, 0);
		Go("MenuMain/Leaderboard", "MenuLeaderboard/PlayGame/Label");
		Assert.Equal(new Vector3(10, 10, 0), ((CameraController)Object.FindObjectOfType(typeof(CameraController))).theCamera.transform.position);
		Assert.True(Engine.RunUntil(() => ScoreManager.Top10.Any(s => s.ID == User.Instance.uid)));
		// One more frame after the user shows up in Top10 lets the rows be filled from it.
		Engine.Step();

		// Only rows with a score were filled; the rest stay empty.
		List<Score> rows = all.Where(s => s.score.text != "").ToList();
		Assert.True(Engine.RunUntil(() => rows.All(s => Visible("MenuLeaderboard/Scores/" + s.name + "/Name"))));
		List<int> shown = rows.Select(s => int.Parse(s.score.text)).ToList();
		Assert.Equal(shown.OrderByDescending(p => p), shown);
		// Rows follow Top10's order, so the user's index in Top10 picks the user's row.
		Score mine = rows[ScoreManager.Top10.FindIndex(s => s.ID == User.Instance.uid)];
		Assert.Equal("940000000", mine.score.text);
		Assert.Contains("950000000", rows.Select(s => s.score.text));
		// The user's row has the me colour and every other row the default one.
		Assert.All(rows, s => Assert.True(Tinted(s.alias.color, s == mine ? s.meColor : s.defaultColor)));
	}

	[Fact]
	public void LeaderboardTimeoutShowsTheErrorPopup()
	{
		OpenMenu();
		AllowRefresh();
		// Below zero no answer comes in time, however fast the server stand-in is.
		Backend.Instance._databaseSettings.Timeout = -1;
		Go("MenuMain/Leaderboard", "Popup/Window/Message");
		// A timeout shows the general error message, and OK closes the popup window.
		Assert.Equal(DataFactory.GENERAL_ERROR_MESSAGE, Find("Popup/Window/Message").GetComponent<UILabel>().text);
		Player.Click(Find("Popup/Window/OK"));
		Assert.False(Find("Popup/Window").activeInHierarchy);
	}

	[Fact]
	public void BadgesScreenCountsCompletedBadges()
	{
		OpenMenu();
		BadgeID[] done = { BadgeID.CityEntered, BadgeID.TransformToBus, BadgeID.ChangeLanes };
		foreach (BadgeID id in done)
		{
			// As BadgeManager keeps a badge completed in an earlier run.
			PlayerPrefs.SetInt("BadgeCompleted" + id, 1);
			Assert.True(BadgeManager.GetCompleted(id));
		}
		Go("MenuMain/Leaderboard", "MenuLeaderboard/PlayGame/Label");
		Go("MenuLeaderboard/Badges", "MenuBadges/Grid/Count");
		MenuBadgeHandler grid = Find("MenuBadges/Grid").GetComponent<MenuBadgeHandler>();
		// The text is the number completed, the badge_of phrase, the total badge count and the
		// badge_collected phrase: 3, then for example 20 when there are 20 badges.
		Assert.Equal("3" + Globalizer.GetLocalizedPhrase("badge_of") + grid.badges.Length + Globalizer.GetLocalizedPhrase("badge_collected"), grid.descLabel.text);
		Assert.Equal(System.Enum.GetValues(typeof(BadgeID)).Length, grid.badges.Length);
		// Completed badges get the complete colour and all others the incomplete one.
		Assert.All(grid.badges, b => Assert.True(Tinted(b.badgeSprite.color, done.Contains(b.badgeID) ? grid.completeColor : grid.incompleteColor)));
		// The top bar shows the localized title of the badges menu.
		Assert.Equal(Globalizer.GetLocalizedPhrase("MenuBadges"), Find("TopBar/Label").GetComponent<UILabel>().text);
	}
}
