/*
 * End-to-end tests of a game run, driven frame by frame through Engine and Player. StartRun loads
 * the game level through Harness.StartGameLevel, applies test settings before play, clicks through
 * the two tutorial panels and waits until input listens and the in-game HUD shows. Tests then
 * place pickups ahead of the vehicle with PlaceAhead, press keys and run time, and check the
 * active vehicle, the score and HUD labels, badge progress in BadgeManager and PlayerPrefs, and
 * which music clip plays. Runs start in godMode, and only the match test turns it off before a
 * crash.
 */
using System;
using UnityEngine;
using Xunit;
using static Harness;

public class GameTests
{
	/// <summary>
	/// Paths are full paths from the scene root, such as "Game/HUD/Ingame/Score".
	/// </summary>
	static GameObject Find(string path)
	{
		return Engine.Find(path);
	}

	/// <summary>
	/// Loads Main and, from it, the game; on a first start the tutorial shows, and its two buttons
	/// start the run.
	/// </summary>
	static Game StartRun(bool spawns = false, Action<Game> beforePlay = null)
	{
		Game game = StartGameLevel();
		// With spawns false the chunks get no template pickups, so only pickups placed by
		// PlaceAhead are met; the world test passes true and waits for chunk pickups to appear.
		game.worldBuilder.useSpawnTemplates = spawns;
		game.godMode = true;
		// beforePlay runs before the tutorial buttons are clicked, so what it sets (badge
		// progress, accumulated score, a login) is already in place when the run begins.
		if (beforePlay != null) beforePlay(game);
		Player.Click(Find("Game/HUD/Tutorial01/Next"));
		Assert.True(Engine.RunUntil(() => Shown("Game/HUD/Tutorial02"), 10));
		Player.Click(Find("Game/HUD/Tutorial02/Play"));
		Assert.True(Engine.RunUntil(() => game.input.listen && Shown("Game/HUD/Ingame"), 20));
		return game;
	}

	/// <summary>
	/// Puts a pooled pickup on the vehicle's lane a little ahead, as a chunk's spawn would be.
	/// </summary>
	static T PlaceAhead<T>(Game game, EntityID id) where T : Component
	{
		// 20 units ahead of the distance travelled. The pickup is parented to the chunk at that
		// distance before its position is set; parenting keeps the world position, so the position
		// set afterwards is the final one: the ground there, shifted sideways by the current
		// lane's x so the vehicle drives into it.
		float z = game.distanceTraveled + 20;
		Chunk chunk = game.worldBuilder.ChunkAtDistance(z);
		T pickup = game.pool.GetAsComponent<T>(id);
		// ownerChunk is set by hand, as a chunk's own spawn would set it.
		pickup.GetComponent<ChunkChild>().ownerChunk = chunk;
		pickup.transform.parent = chunk.transform;
		pickup.transform.position = game.worldBuilder.GroundAtDistance(z) + new Vector3(game.lanes.current, 0, 0);
		return pickup;
	}

	static bool PlaysMusicOf(Vehicle vehicle)
	{
		// The clip must be named after the vehicle's id, for example GarbageTruck for
		// EntityID.GarbageTruck; Music can hold several AudioSources during a crossfade, so any
		// playing source with a matching clip counts.
		return Array.Exists(Find("Music").GetComponents<AudioSource>(), s => s.isPlaying && s.clip != null && s.clip.name == vehicle.id.ToString());
	}

	/// <summary>
	/// Counts the OnPanelFinished calls that the pause panel sends by name to its eventReceiver.
	/// </summary>
	class FinishedCounter : MonoBehaviour
	{
		public int calls;

		void OnPanelFinished()
		{
			calls++;
		}
	}

	[Fact]
	public void RunBuildsTheWorldFollowsTheLaneAndTurnsOnKeys()
	{
		Game game = StartRun(true);
		Assert.Equal(EntityID.Truck, game.activeVehicle.id);
		Assert.True(Engine.RunUntil(() => game.worldBuilder.GetComponentsInChildren<Pickup>().Length > 0, 20));
		// At least simultaniousChunks chunks must be alive once the world is built.
		Assert.True(game.worldBuilder.GetComponentsInChildren<Chunk>().Length >= game.worldBuilder.simultaniousChunks);
		float distance = game.distanceTraveled;
		Engine.RunSeconds(1);
		Assert.True(game.distanceTraveled > distance);
		// Precision 1 compares the two values rounded to one decimal place.
		Assert.Equal(game.distanceTraveled, game.followLane.transform.position.z, 1);

		Player.Key(KeyCode.LeftArrow);
		// The first left press lands on the leftmost lane at -width/2; a second left press further
		// down leaves it there.
		Assert.Equal(-game.lanes.width / 2, game.lanes.current);
		Engine.RunSeconds(1);
		// The lane offset is measured from the ground's x at the current distance, so a curving
		// road is not counted as drift.
		float x = game.followLane.transform.position.x - game.worldBuilder.GroundAtDistance(game.distanceTraveled).x;
		Assert.Equal(game.lanes.current, x, 1);
		Player.Key(KeyCode.LeftArrow);
		Assert.Equal(-game.lanes.width / 2, game.lanes.current);

		// A second spell of invincibility lasts its full length, however the first one ends.
		game.activeVehicle.Invincibility(1);
		Engine.RunSeconds(0.5f);
		game.activeVehicle.Invincibility(1);
		// The first spell would end at 1.0 and the second, started at 0.5, at 1.5; the check at
		// 1.2 passes only if the end of the first did not cut the second short.
		Engine.RunSeconds(0.7f);
		Assert.True(game.activeVehicle.isInvincible);
	}

	[Fact]
	public void MatchScoresTransformerChangesAndTruckMismatchEndsInSummary()
	{
		Game game = StartRun(false, g =>
		{
			// A switch count this high keeps the run in its starting environment for the whole
			// test.
			g.worldBuilder.startEnvironment.chunksBeforeSwitch = 1000;
			// Together with this run's points, this accumulated score leads to Vehicle1 showing
			// Unlocked in the summary and Vehicle2 not.
			TransportersSettings.AccumulatedScore = 99990;
			ServerHarness.Start();
			// Logging in before play makes the score at the end of the run go to the server,
			// checked at the end.
			Assert.True(SignedUp(Guid.NewGuid().ToString("N") + "@run.example", "Runner", "secret"));
		});
		Engine.RunSeconds(2.5f);
		// The truck distance after 2.5 seconds of driving, compared below after the vehicle turns
		// back into the truck.
		int truckDistance = BadgeManager.GetProgress(BadgeID.TravelByTruck);
		PlaceAhead<TransformerPickup>(game, EntityID.GarbageTruckTransformer);
		Assert.True(Engine.RunUntil(() => game.activeVehicle.id == EntityID.GarbageTruck));
		Assert.True(PlaysMusicOf(game.activeVehicle));

		PlaceAhead<ObstaclePickup>(game, EntityID.GarbageTruckPickup);
		Assert.True(Engine.RunUntil(() => game.scorekeeper.pickupCounter == 1));
		int points = game.scorekeeper.currentPoints;
		Assert.True(points > 0);
		// The HUD pads the score to six digits: 42 points would read 000042.
		Assert.Equal(points.ToString("000000"), Find("Game/HUD/Ingame/Score").GetComponent<UILabel>().text);

		// Without godMode a pickup that does not match the vehicle counts: the first boat pickup
		// turns the garbage truck back into the truck, and the second one ends the run.
		game.godMode = false;
		Engine.RunSeconds(2.5f);
		PlaceAhead<ObstaclePickup>(game, EntityID.BoatPickup);
		Assert.True(Engine.RunUntil(() => game.activeVehicle.id == EntityID.Truck));
		// The transform reset the truck distance, so driving as the truck again counts from zero.
		Engine.Step();
		// After one frame as the truck again, progress is at least 1 and below what was reached
		// before the transform.
		Assert.InRange(BadgeManager.GetProgress(BadgeID.TravelByTruck), 1, truckDistance - 1);
		Engine.RunSeconds(2.5f);
		PlaceAhead<ObstaclePickup>(game, EntityID.BoatPickup);
		Assert.True(Engine.RunUntil(() => Shown("Game/HUD/Summary"), 20));
		// The run's points alone are stored as HighScore, so the summary calls it a new high
		// score.
		Assert.Equal(points, PlayerPrefs.GetInt("HighScore"));
		Assert.Equal("New high score!", Find("Game/HUD/Summary/HighScore").GetComponent<UILabel>().text);
		Assert.Equal(points.ToString("000000"), Find("Game/HUD/Summary/Score").GetComponent<UILabel>().text);
		Assert.True(Engine.RunUntil(() => Shown("Game/HUD/Summary/Progress/Vehicle1/Unlocked")));
		Assert.False(Shown("Game/HUD/Summary/Progress/Vehicle2/Unlocked"));
		// Logged in, the run's score went to the server.
		System.Collections.Generic.List<BackendHighscoreVO> mine = null;
		// No error callback is given, so a failing request leaves mine null and the wait fails.
		Backend.Instance.Request(new BackendHighscoreUserList(User.Instance.Session, 0, 0), list => mine = list, null, false);
		Assert.True(Engine.RunUntil(() => mine != null) && mine.Count == 1 && mine[0].score == points);
	}

	[Fact]
	public void SeaTransitionMakesTheBoat()
	{
		Game game = StartRun();
		// Without the switch count raised, the world reaches the sea within the 60-unit limit and
		// the vehicle becomes the boat.
		Assert.True(Engine.RunUntil(() => game.activeVehicle != null && game.activeVehicle.id == EntityID.Boat, 60));
		Assert.False(game.activeVehicle.isLandVehicle);
		Assert.True(PlaysMusicOf(game.activeVehicle));
	}

	[Fact]
	public void PauseStopsGameTimeAndLeavingEndsTheRun()
	{
		// Badge distance saved by an earlier run carries over into this one.
		Game game = StartRun(false, g => BadgeManager.SetProgress(BadgeID.StayInLane, 2500));
		// Up to 100 more is allowed for the distance already driven in this run while staying in
		// lane.
		Assert.InRange(BadgeManager.GetProgress(BadgeID.StayInLane), 2500, 2600);
		// The pause panel fades, and calls back when shown, not when hidden.
		Panel pausePanel = HUDManager.instance.panelManager.panels[1];
		// The added TweenColor makes the panel's fade last 0.5 seconds.
		pausePanel.tweenTargets[0].AddComponent<TweenColor>().duration = 0.5f;
		FinishedCounter shown = pausePanel.tweenTargets[0].AddComponent<FinishedCounter>();
		pausePanel.eventReceiver = shown.gameObject;
		pausePanel.callWhenFinished = "OnPanelFinished";
		pausePanel.callEventOnForward = true;
		Player.Click(Find("Game/HUD/Ingame/Pause"));
		Assert.True(Shown("Game/HUD/Pause"));
		float gameTime = game.gameTime;
		float distance = game.distanceTraveled;
		// Thirty frames while paused must change neither game time nor distance.
		Engine.Step(30);
		Assert.Equal(gameTime, game.gameTime);
		Assert.Equal(distance, game.distanceTraveled);
		Player.Click(Find("Game/HUD/Pause/Resume"));
		Engine.Step(40);
		Assert.True(game.gameTime > gameTime);
		Assert.True(Shown("Game/HUD/Ingame"));
		Assert.Equal(0, shown.calls);

		// Paused again before the hide's delay is over, the panel stays.
		Player.Click(Find("Game/HUD/Ingame/Pause"));
		// The sleep passes wall-clock time, not engine time, before the next frames run.
		System.Threading.Thread.Sleep(700);
		Engine.Step(2);
		Assert.True(Shown("Game/HUD/Pause"));
		Player.Click(Find("Game/HUD/Pause/Menu"));
		distance = game.distanceTraveled;
		Engine.RunSeconds(2);
		// After Menu is clicked the run is over, so 2 more seconds add no distance.
		Assert.Equal(distance, game.distanceTraveled);
	}

	[Fact]
	public void CompletedBadgesAreSavedAndShownOneAtATime()
	{
		StartRun();
		// A single point of progress completes each of these two badges.
		BadgeManager.AddProgress(BadgeID.SeaEntered, 1);
		BadgeManager.AddProgress(BadgeID.CityEntered, 1);
		Assert.True(BadgeManager.GetCompleted(BadgeID.SeaEntered) && BadgeManager.GetCompleted(BadgeID.CityEntered));
		// A completed badge is stored in PlayerPrefs as BadgeCompleted followed by the badge id,
		// with the value 1.
		Assert.Equal(1, PlayerPrefs.GetInt("BadgeCompletedCityEntered"));
		UILabel label = Find("Game/HUD/Achievement/Label").GetComponent<UILabel>();
		Assert.True(Shown("Game/HUD/Achievement"));
		// Completed badges are queued: Sea Rookie shows first, City Rookie replaces it, and then
		// the panel hides.
		Assert.Equal("Sea Rookie", label.text);
		Assert.True(Engine.RunUntil(() => label.text == "City Rookie"));
		Assert.True(Engine.RunUntil(() => !Shown("Game/HUD/Achievement")));
		BadgeManager.AddProgress(BadgeID.CityEntered, 1);
		// More progress on a badge that is already completed does not bring the panel back.
		Assert.False(Shown("Game/HUD/Achievement"));
	}
}
