/*
 * Integration tests for the backend client: each test builds a fresh world at Main with the local
 * server from ServerHarness, registers a user with a unique address and sends query objects
 * through Backend.Instance.Request. Every call is asynchronous, so the helpers Call and Ask turn
 * callbacks into return values by stepping the engine with RunUntil until a callback fires, and
 * the test fails if none does. FailingRequest forces network errors by pointing
 * WebRequest.DefaultWebProxy at a local port that refuses or never answers, then calls
 * ServerHarness.Start again. ScoreManager is checked through its static lists and a private static
 * throttle field reached by reflection.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BackendTests
{
	/// <summary>
	/// Static, so it keeps counting across every test in the class and is never reset between them.
	/// </summary>
	static int sUsers;

	/// <summary>A fresh world at the Main level (its Load shows the spinner), pointed at the server stand-in.</summary>
	static void NewWorld()
	{
		ServerHarness.Start();
		Harness.NewWorld();
		Application.LoadLevel("Main");
		Assert.True(Engine.RunUntil(() => Object.FindObjectOfType(typeof(Load)) != null));
	}

	static string Register(string name)
	{
		// The second registration of "Bob" gives Bob2, a dot, 32 hex digits and @test.example; the
		// GUID keeps the address unique even when the counter starts again.
		string email = name + (++sUsers) + "." + System.Guid.NewGuid().ToString("N") + "@test.example";
		Assert.True(Harness.SignedUp(email, name, "secret"));
		return email;
	}

	static bool Call(System.Action<User.OnUserDelegate> call)
	{
		// Stays null until the callback runs, so a callback that never comes fails the RunUntil
		// assert instead of returning a made-up value.
		bool? result = null;
		call(ok => result = ok);
		Assert.True(Engine.RunUntil(() => result != null));
		return result.Value;
	}

	/// <summary>The parsed answer, or default(T) when onError was called.</summary>
	static T Ask<T>(IQuery<T> query)
	{
		T result = default(T);
		bool done = false;
		// Both callbacks set done, so an error also ends the wait and leaves result at default(T):
		// false for bool answers and null for lists. The last argument is the same flag
		// FailingRequest passes as saveOnFail.
		Backend.Instance.Request<T>(query, r => { result = r; done = true; }, (id, message, q) => done = true, false);
		Assert.True(Engine.RunUntil(() => done));
		return result;
	}

	static void Save(int score, string country = "")
	{
		Assert.True(Ask(new BackendHighscoreSave(User.Instance.Session, score, country, "", 1, "Test")));
	}

	static ErrorId? FailingRequest(int proxyPort, bool saveOnFail)
	{
		// WebClient requests go through the default proxy, so every request now goes to this local
		// port and fails there.
		WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", proxyPort);
		ErrorId? error = null;
		// No success callback is given, because this request is only expected to fail; error is
		// nullable so the wait can tell when onError has run.
		Backend.Instance.Request(new BackendHighscoreSave(User.Instance.Session, 777), null, (id, message, q) => error = id, saveOnFail);
		Assert.True(Engine.RunUntil(() => error != null));
		ServerHarness.Start();
		return error;
	}

	[Fact]
	public void SavedScoreShowsInTopListAndAroundUser()
	{
		NewWorld();
		Register("小明");
		// 2000000000 is just under int.MaxValue (2147483647), so the score has to survive the
		// round trip intact, and the later Save(5) must not replace it as this user's best row.
		Save(2000000000);
		Save(5);
		BackendHighscoreVO best = Ask(new BackendHighscoreTopList(10, null, 1)).Find(r => r.userUID == User.Instance.uid);
		Assert.Equal(2000000000, best.score);
		Assert.Equal("小明", best.firstname);

		Register("Bob");
		Save(1999999999);
		// As the asserts below show, with 1 and 1 the list begins with the row just above the
		// user: 小明's 2000000000, then Bob's 1999999999 one position lower.
		List<BackendHighscoreVO> around = Ask(new BackendHighscoreUserList(User.Instance.Session, 1, 1));
		Assert.Equal(2000000000, around[0].score);
		Assert.Equal(User.Instance.uid, around[1].userUID);
		Assert.Equal(around[0].position + 1, around[1].position);
		// No stored score has the country "nowhere", so the answer is an empty list, not null.
		Assert.Empty(Ask(new BackendHighscoreTopList(10, "nowhere", 1)));
	}

	[Fact]
	public void RegisterThenSignIn()
	{
		NewWorld();
		string email = Register("Cy");
		string uid = User.Instance.uid;
		// The second fresh world starts logged out, so it is the sign-in below, not a kept
		// session, that restores the same uid.
		NewWorld();
		Assert.False(User.Instance.IsLoggedIn);
		Assert.False(Call(done => User.Instance.SignInUsingEmail(email, "wrong", done)));
		Assert.True(Call(done => User.Instance.SignInUsingEmail(email, "secret", done)));
		Assert.Equal(uid, User.Instance.uid);
		Assert.False(Call(done => User.Instance.CreateUsingFacebook(done)));
		Assert.False(User.Instance.IsLoggedInWithFacebook);
	}

	[Fact]
	public void ForgotPasswordKnowsRegisteredAddresses()
	{
		NewWorld();
		string email = Register("Dee");
		Assert.True(Ask(new BackendForgotPassword(email)));
		Assert.False(Ask(new BackendForgotPassword("nobody@test.example")));
	}

	[Fact]
	public void FailedSaveIsSentWithNextRequest()
	{
		NewWorld();
		Register("Eve");
		// Binding to port 0 gets a free port; stopping the listener at once leaves a port that
		// refuses connections, which the client reports as ConnectionFailed.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Assert.Equal(ErrorId.ConnectionFailed, FailingRequest(port, true));
		// With saveOnFail true the failed save of 777 is kept and sent with this next request, so
		// the user's own list already holds 777.
		Assert.Equal(777, Ask(new BackendHighscoreUserList(User.Instance.Session, 0, 0))[0].score);
	}

	[Fact]
	public void SilentServerGivesTimeout()
	{
		NewWorld();
		Register("Fay");
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		// The listener is started but never accepts, so the connection is queued and no answer
		// ever comes; with Timeout set to 0.5 the client gives up with ErrorId.Timeout.
		silent.Start();
		Backend.Instance._databaseSettings.Timeout = 0.5f;
		Assert.Equal(ErrorId.Timeout, FailingRequest(((IPEndPoint)silent.LocalEndpoint).Port, false));
		silent.Stop();
		// saveOnFail was false, so the timed-out 777 was dropped and the user has no stored score.
		Assert.Empty(Ask(new BackendHighscoreUserList(User.Instance.Session, 0, 0)));
	}

	[Fact]
	public void ContestAndFriendListsComeFromStoredScores()
	{
		NewWorld();
		// A fresh country per run keeps rows from earlier runs out of these country-filtered
		// lists.
		string country = "C" + System.Guid.NewGuid().ToString("N");
		Register("Gus");
		Save(15, country);
		Register("Hal");
		Save(10, country);
		Save(20, country);
		// The contest list sums each user's scores (Hal 10 + 20 = 30, ahead of Gus's 15), while
		// the top list keeps each user's best (20 and 15).
		Assert.Equal(new[] { 30, 15 }, Ask(new BackendHighscoreContestList(10, country)).ConvertAll(r => r.score).ToArray());
		Assert.Equal(new[] { 20, 15 }, Ask(new BackendHighscoreTopList(10, country)).ConvertAll(r => r.score).ToArray());
		Assert.Equal(20, Assert.Single(Ask(new BackendHighscoreTopFriendList(User.Instance.Session, 10, country))).score);
		Assert.Single(Ask(new BackEndHighscoreUserFriendList(User.Instance.Session, 5, 5, country)));
		Assert.Single(Ask(new BackendHighscoreFacebookFriendList(User.Instance.Session, 5, 5, "", country)));
	}

	[Fact]
	public void ScoreManagerRefreshFillsListsAndThrottles()
	{
		NewWorld();
		Register("Ivy");
		Save(55);
		// _lastRefresh is private and static; setting it to -10000 puts the last refresh far
		// enough back that the first Refresh is not throttled.
		typeof(ScoreManager).GetField("_lastRefresh", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -10000f);
		ScoreManager.OnRefresh = null;
		// The old list objects are kept so the wait can tell when Refresh has replaced both of
		// them.
		List<ScoreInfo> top = ScoreManager.Top10, me = ScoreManager.Me4;
		ScoreManager.Refresh();
		Assert.True(Engine.RunUntil(() => ScoreManager.Top10 != top && ScoreManager.Me4 != me));
		Assert.NotEmpty(ScoreManager.Top10);
		Assert.Contains(ScoreManager.Me4, s => s.ID == User.Instance.uid && s.Score == 55);
		top = ScoreManager.Top10;
		ScoreManager.Refresh();
		// The second Refresh comes right after the first, inside the throttle, so Top10 keeps the
		// same object for the whole 1-unit limit and RunUntil returns false.
		Assert.False(Engine.RunUntil(() => ScoreManager.Top10 != top, 1));
	}
}
