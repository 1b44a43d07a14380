/*
 * Drives the Main and Game scenes one engine step at a time, with simulated clicks and drags, and
 * checks each component by what it visibly does: rotations, animation times, scales, which objects
 * are shown, and audio volume. Engine state is global, so each test starts from Harness.NewWorld,
 * or Engine.Reset, before loading a level. The audio test points PlayerPrefs at a temporary file
 * and reloads the scene to act as a second start.
 */
using System.IO;
using Elrinex_CoopTheGoon.Localization;
using UnityEngine;
using Xunit;
using static Harness;

public class SceneComponentsTests
{
	/// <summary>
	/// Wraps any angle into [-180, 180) so that comparisons ignore whole turns. For example, 350
	/// gives (350 + 540) % 360 - 180 = -10, and -370 gives (-10 + 540) % 360 - 180 = -10. Adding
	/// 540 keeps the C# remainder non-negative for any input.
	/// </summary>
	static float Angle(float degrees)
	{
		return ((degrees % 360) + 540) % 360 - 180;
	}

	[Fact]
	public void MainAndMenuComponentsActWhereTheySit()
	{
		ServerHarness.Start();
		Harness.NewWorld();
		Application.LoadLevel("Main");
		// The Earth's yaw is read as a baseline after two steps. Twelve more steps must have
		// turned it by -1 degree, compared through Angle so wrapping past 0 still matches.
		Engine.Step(2);
		Transform earth = Engine.Find("Main/Globe/Earth").transform;
		float turned = earth.eulerAngles.y;
		Engine.Step(12);
		Assert.Equal(-1, Angle(earth.eulerAngles.y - turned), 2);
		// HideOnPlatform hides the audio toggle only on the iPhone; AudioToggle shows the "on" icon.
		Assert.True(Shown("BGM/AudioToggle/On") && !Shown("BGM/AudioToggle/Off"));

		Load.ShowSpinner();
		Engine.Step(10);
		Transform spinner = Engine.Find("Main/Load/Spinner").transform;
		// Ten steps after ShowSpinner, the spinner must sit at -60 degrees around z and its "spin"
		// clip must be at time 1.
		Assert.Equal(-60, Angle(spinner.eulerAngles.z), 2);
		Assert.Equal(1, spinner.GetComponent<Animation>()["spin"].time, 2);
		Transform background = Engine.Find("Main/Load/Background").transform;
		Assert.Equal(1024, background.localScale.x, 1);
		Camera.main.aspect = 16f / 9;
		Engine.Step();
		// The background's x scale tracks the camera aspect. 768 * aspect gives 1024 at 4:3 and
		// 1024 * 0.75 * 16/9 ≈ 1365.3 after the switch, which shows up after a single step.
		Assert.Equal(1024 * 0.75f * (16f / 9), background.localScale.x, 1);
		Load.HideSpinner();

		// Waits, with 20 as the limit, until the main menu offers Leaderboard and the login menu
		// is gone.
		Assert.True(Engine.RunUntil(() => Shown("Menu/MenuMain/Leaderboard") && !Shown("Menu/MenuLogin"), 20));
		Player.Click(Engine.Find("Menu/MenuMain/Leaderboard"));
		Assert.True(Engine.RunUntil(() => Shown("Menu/MenuLeaderboard/Badges")));
		Player.Click(Engine.Find("Menu/MenuLeaderboard/Badges"));
		Assert.True(Engine.RunUntil(() => Shown("Menu/MenuBadges/Grid") && !Shown("Menu/MenuBadges/Dot2/On")));
		// The top bar label must show the localized "MenuBadges" phrase once the badges menu is
		// open.
		Assert.Equal(Globalizer.GetLocalizedPhrase("MenuBadges"), Engine.Find("Menu/TopBar/Label").GetComponent<UILabel>().text);
		Assert.True(Shown("Menu/MenuBadges/Dot1/On") && !Shown("Menu/MenuBadges/Dot1/Off"));
		// Released past half a page, CenterOnObject springs the badges to the second page and lights its dot.
		GameObject grid = Engine.Find("Menu/MenuBadges/Grid");
		Player.Drag(grid, -800, 0);
		Engine.RunSeconds(1);
		// The drag was 800 but the grid rests at -700, so its final position comes from snapping,
		// not from where it was let go.
		Assert.Equal(-700, grid.transform.localPosition.x, 0);
		Assert.True(Shown("Menu/MenuBadges/Dot2/On") && !Shown("Menu/MenuBadges/Dot1/On") && Shown("Menu/MenuBadges/Dot1/Off"));
	}

	[Fact]
	public void GameComponentsActOnTheirPrefabs()
	{
		Pool pool = StartGameLevel().pool;

		Vehicle fireTruck = pool.GetAsComponent<Vehicle>(EntityID.FireTruck);
		Animation animation = fireTruck.animation;
		// The fire truck uses the land pickup player, and its "pickup" state is enabled on layer
		// 3.
		Assert.True(fireTruck.pickupAnimationPlayer is LandVehiclePickupAnimationPlayer && animation["pickup"].enabled && animation["pickup"].layer == 3);
		// Held on its last frame, the pickup clip is past the retrigger threshold: a pickup rewinds it.
		fireTruck.pickupAnimationPlayer.Trigger();
		Assert.Equal(0, animation["pickup"].time);
		Vehicle boat = pool.GetAsComponent<Vehicle>(EntityID.Boat);
		// The boat's "splash" state is enabled but frozen at speed 0. After a trigger and six
		// steps it must be more than a tenth of the way through.
		Assert.True(boat.pickupAnimationPlayer is BoatPickupAnimationPlayer && boat.animation["splash"].enabled && boat.animation["splash"].speed == 0);
		boat.pickupAnimationPlayer.Trigger();
		Engine.Step(6);
		Assert.True(boat.animation["splash"].normalizedTime > 0.1f);
		WaterTurret turret = fireTruck.GetComponent<WaterTurret>();
		GameObject fire = new GameObject("Fire");
		// The fire sits 10 units along x and 10 along z from the yaw bone. After 60 steps the
		// turret must have yawed to atan2(10, 10) = 45 degrees.
		fire.transform.position = turret.yawBone.position + new Vector3(10, 0, 10);
		turret.AimAt(fire.transform);
		Engine.Step(60);
		Assert.Equal(45, Angle(turret.yawBone.localEulerAngles.y), 1);

		Transform dancer = pool.GetAsComponent<PooledPrefab>(EntityID.Ballerina).transform.Find("Dancer");
		GameObject model = pool.GetAsComponent<PooledPrefab>(EntityID.BusTransformer).transform.Find("Model").gameObject;
		Animation bob = pool.GetAsComponent<PooledPrefab>(EntityID.BoatPickup).transform.Find("Model").GetComponent<Animation>();
		// Asking the pool twice for BoatPickup hands out two separate instances, so their clip
		// times can be compared.
		Animation otherBob = pool.GetAsComponent<PooledPrefab>(EntityID.BoatPickup).transform.Find("Model").GetComponent<Animation>();
		Engine.Step();
		// PickupAnimationRandomnessDeluxe starts each pickup's clip at its own point.
		Assert.NotEqual(bob["bob"].time, otherBob["bob"].time);
		Vector3 danced = dancer.localPosition, bobbed = model.transform.localPosition;
		// Baselines for the dancer, the bus model and the global "_Transformation" shader value.
		// Each one must have changed five steps later.
		float transformation = Shader.GetGlobalFloat("_Transformation");
		Engine.Step(5);
		Assert.True(dancer.GetComponent<Animation>().isPlaying && bob.isPlaying);
		Assert.NotEqual(danced, dancer.localPosition);
		Assert.NotEqual(bobbed, model.transform.localPosition);
		Assert.NotEqual(transformation, Shader.GetGlobalFloat("_Transformation"));
		Assert.NotNull(dancer.GetComponent<Twirly>());
		Assert.NotNull(Engine.Find("Game/Background/Back").GetComponent<Twirly>());
	}

	[Fact]
	public void AudioToggleMutesAndTheNextStartRemembersIt()
	{
		// A temporary prefs file keeps the test's saved mute apart from any other prefs. The
		// finally block clears the path and deletes the file even if an assertion fails.
		string prefs = Path.GetTempFileName();
		try
		{
			Harness.NewWorld();
			PlayerPrefs.FilePath = prefs;
			Application.LoadLevel("Main");
			Engine.Step(2);
			Player.Click(Engine.Find("BGM/AudioToggle"));
			Assert.Equal(0, AudioListener.volume);
			Assert.True(Shown("BGM/AudioToggle/Off") && !Shown("BGM/AudioToggle/On"));

			// The next start: a fresh engine that reads the PlayerPrefs file back.
			PlayerPrefs.FilePath = null;
			// The path is cleared before Engine.Reset and set again afterwards, so the reloaded
			// scene reads the file written before the reset.
			Engine.Reset();
			PlayerPrefs.FilePath = prefs;
			Application.LoadLevel("Main");
			Engine.Step(2);
			Assert.True(Shown("BGM/AudioToggle/Off") && !Shown("BGM/AudioToggle/On"));
			Assert.Equal(0, AudioListener.volume);
			Player.Click(Engine.Find("BGM/AudioToggle"));
			Assert.Equal(1, AudioListener.volume);
			Assert.True(Shown("BGM/AudioToggle/On"));
		}
		finally
		{
			PlayerPrefs.FilePath = null;
			File.Delete(prefs);
		}
	}
}
