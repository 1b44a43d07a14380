/*
 * Runs a play session: StartGame warms the object pool with every obstacle, vehicle, pickup,
 * clickup and transformer path, then shows a tutorial or calls Restart, whose routine resets
 * score, distance, world and badge counters before enabling input. Each frame Update advances time
 * and distance, feeds badge progress and eases speed toward a target set by the vehicle's kind.
 * Handlers for obstacles, transformers, clickups and land/sea triggers change the vehicle through
 * vehicleTransformer and announce it with OnTransformedToVehicle. Coroutines are started and
 * stopped by name, and isDead gates time, badge tracking and speed.
 */
using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour {

	/// <summary>
	/// Keys under which distanceTraveled and gameTime are stored in BlackBox instead of in fields.
	/// </summary>
	private static readonly string DISTANCE_TRAVELED = "distanceTraveled";
	private static readonly string GAME_TIME = "gameTime";

	public Pool pool;
	public CameraRig cameraRig;
	public WorldBuilder worldBuilder;
	public FollowLane followLane;
	public Lanes lanes;
	public VehicleTransformer vehicleTransformer;
	public BackgroundEffects backgroundEffects;
	public EntityID startVehicle;
	public Scorekeeper scorekeeper;
	public TimePauser timePauser;
	public GameInput input;
	public FriendBillboards friendBillboards;
	public bool moveForward = true;
	public float acceleration = 20.0f;
	public float maximumLandSpeed = 60.0f;
	public float seaSpeed = 100.0f;
	public float seaSpeedBooster = 30.0f;
	public float seaSpeedBoosterActiveDuration = 1.0f;
	public float seaSpeedBoosterFalloffDuration = 1.5f;
	public float maximumSeaSpeedBoost = 150.0f;
	public float bonusStageFinalSpeed = 300.0f;
	public float speedIncreaseOverTime = 0.1f;
	public float maximumSpeedIncreaseOverTime = 300.0f;
	public float distanceToFirstSpawn = 100.0f;
	public float bonusStageDuration = 30.0f;
	public float invincibilityDuration = 2.0f;

	/// <summary>
	/// Seconds since the fade-out finished on the last restart; unlike gameTime it is used only for
	/// the GameLength tracking point.
	/// </summary>
	private float trackedGameTime;
	public float landToSeaTransformDelay;
	public float seaToLandTransformDelay;
	/// <summary>
	/// Starts true so nothing counts and speed stays low until RestartRoutine sets it false;
	/// DeathRoutine sets it back.
	/// </summary>
	private bool isDead = true;
	/// <summary>
	/// speedTarget, speedBoost and speedIncrease are the parts UpdateSpeed sums into a target for
	/// speed; the two SmoothDamp velocities must persist between frames because SmoothDamp updates
	/// them by reference.
	/// </summary>
	private float speed;
	private float speedTarget;
	private float speedSmoothDampVelocity;
	private float speedBoost;
	private float speedBoostSmoothDampVelocity;
	private bool speedBoostIsActive;
	public bool bonusStageFinalBoostActive;
	public bool spawnSeaPickups;
	private float speedIncrease;
	/// <summary>
	/// Counts land chunks added since the last environment change; see OnLandChunkAdded.
	/// </summary>
	private int landChunkCounter;
	public bool godMode;

	/// <summary>
	/// Per-run badge accumulators; the truck and middle-lane ones are seeded from stored badge
	/// progress in RestartRoutine, so they carry over between runs until reset.
	/// </summary>
	private float distanceTraveledAsTruck;
	private float distanceTraveledAsBoat;
	private float distanceTraveledInMiddleLane;
	private float distanceTraveledInLaneChangeStreak;
	private bool hasTransformed;
	private bool laneChangeStreak;

	public void StartGame() {
		StartCoroutine("StartGameRoutine");
	}
	
	/// <summary>
	/// Each WarmupFromResources is yielded in turn, so the five groups load one after another
	/// before the camera is attached and OnGameInitialized goes out. A set tutorial flag is cleared
	/// so it shows only once, and then Restart is not called here; the run begins later, for
	/// example through StartGameFromIntroScreen.
	/// </summary>
	private IEnumerator StartGameRoutine() {
		yield return new WaitForSeconds(1);
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.obstacleIDs));
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.vehicleIDs));
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.pickupIDs));
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.clickupIDs));
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(EntityIDSubsets.transformerIDs));
		cameraRig.SetTargetTransform(followLane.transform);
		BroadcastMessage("OnGameInitialized", SendMessageOptions.DontRequireReceiver);

		if (TransportersSettings.ShowTutorial) {
			TransportersSettings.ShowTutorial = false;
			HUDManager.instance.BringInTutorial01();
		} else if (TransportersSettings.ShowExtraTutorial) {
			TransportersSettings.ShowExtraTutorial = false;
			HUDManager.instance.BringInTutorial01();
		} else {
			HUDManager.instance.BringInNothing();
			Restart();
		}
	}

	private void StartGameFromIntroScreen(GameObject e) {
		Restart();
	}
	
	public Coroutine Restart() {
		return StartCoroutine("RestartRoutine");
	}
	
	/// <summary>
	/// The blackout fades in before anything resets, the world is rebuilt before the in-game HUD
	/// appears, and input and isDead open only after a further half second.
	/// </summary>
	public IEnumerator RestartRoutine() {
		friendBillboards.Refresh();
		yield return HUDManager.instance.blackout.Fade(true);
		distanceTraveled = 0;
		speedIncrease = 0;
		landChunkCounter = 0;
		// Runs followLane's Update once right away instead of waiting for the next frame.
		followLane.SendMessage("Update");

		scorekeeper.ResetScore();
		vehicleTransformer.TransformTo(startVehicle, true);
		yield return worldBuilder.Initialize();
		HUDManager.instance.BringInIngame();
		yield return new WaitForSeconds(0.5f);
		input.listen = true;
		isDead = false;
		spawnSeaPickups = true;

		distanceTraveledAsBoat = 0; 
		// Truck and middle-lane distances resume from stored badge progress, while boat distance,
		// the streaks and the environment-change badge start from zero each run.
		distanceTraveledAsTruck = BadgeManager.GetProgress(BadgeID.TravelByTruck);
		distanceTraveledInMiddleLane = BadgeManager.GetProgress(BadgeID.StayInLane);
		hasTransformed = false; laneChangeStreak = false;
		distanceTraveledInLaneChangeStreak = 0;

		gameTime = 0;

		BadgeManager.SetProgress(BadgeID.SnowpileStreak, 0);
		BadgeManager.SetProgress(BadgeID.GarbageStreak, 0);
		BadgeManager.SetProgress(BadgeID.GravelStreak, 0);
		BadgeManager.SetProgress(BadgeID.ChangeEnvironment, 0);

		BroadcastMessage("OnGameStarted", SendMessageOptions.DontRequireReceiver);
		// Sent after OnGameStarted so listeners learn the start vehicle chosen by TransformTo
		// above.
		BroadcastMessage("OnTransformedToVehicle", activeVehicle.id, SendMessageOptions.DontRequireReceiver);
		yield return HUDManager.instance.blackout.Fade(false);
		// Reset after the fade-out, so the tracked game length leaves out the fade.
		trackedGameTime = 0;
	}
	
	public float distanceTraveled {
		get { return BlackBox.Get(DISTANCE_TRAVELED, 0f); }
		private set { BlackBox.Set(DISTANCE_TRAVELED, value); }
	}

	public float gameTime {
		get { return BlackBox.Get(GAME_TIME, 0f); }
		private set { BlackBox.Set(GAME_TIME, value); }
	}

	public Vehicle activeVehicle {
		get {
			return vehicleTransformer.activeVehicle;
		}
		set {
			vehicleTransformer.activeVehicle = value;
		}
	}
	
	/// <summary>
	/// gameTime grows only while alive, but distance keeps growing whenever moveForward is set,
	/// even after death; badge counters change only while alive.
	/// </summary>
	private void Update() {

		if (!isDead) {
			gameTime += Time.deltaTime;
			trackedGameTime += Time.deltaTime;
		}

		if(moveForward) {
			// Distance moved this frame (speed × seconds). At speed 60
			// and 0.02 s it is 1.2 units.
			float distanceThisFrame = speed * Time.deltaTime;
			distanceTraveled += distanceThisFrame;
			if(!isDead) {
				#region Track Travel Badges
				if(activeVehicle != null) {
					switch (activeVehicle.id) {
					case EntityID.Truck:
						distanceTraveledAsTruck += distanceThisFrame;
						// Distance is rounded to whole units before being stored: 12.6 units
						// becomes 13.
						BadgeManager.SetProgress(BadgeID.TravelByTruck, Mathf.RoundToInt(distanceTraveledAsTruck));
						break;
					case EntityID.Boat:
						distanceTraveledAsBoat += distanceThisFrame;
						BadgeManager.SetProgress(BadgeID.TravelByBoatA, Mathf.RoundToInt(distanceTraveledAsBoat));
						BadgeManager.SetProgress(BadgeID.TravelByBoatB, Mathf.RoundToInt(distanceTraveledAsBoat));
						break;
					}
				}
				#endregion
				#region Track In-Lane Badge
				if(lanes.isInMiddleLane) {
					distanceTraveledInMiddleLane += distanceThisFrame;
					BadgeManager.SetProgress(BadgeID.StayInLane, Mathf.RoundToInt(distanceTraveledInMiddleLane));
				}
				#endregion
				#region Track Change-Lane Streak Badge
				if(laneChangeStreak) {
					distanceTraveledInLaneChangeStreak += distanceThisFrame;
					BadgeManager.SetProgress(BadgeID.ChangeLanes, Mathf.RoundToInt(distanceTraveledInLaneChangeStreak));
				}
				#endregion
			}
			UpdateSpeed(Time.deltaTime);
		}

		#region Track Points Badge
		// Mirrors the current score into the points badge until the first transformer pickup of
		// the run sets hasTransformed.
		if(!hasTransformed && !isDead) {
			BadgeManager.SetProgress(BadgeID.TruckAndBoatPoints, Mathf.RoundToInt(scorekeeper.currentPoints));
		}
		#endregion
	}

	/// <summary>
	/// Restarting the routine on every lane change keeps the streak alive; it ends only after 2
	/// seconds without a change.
	/// </summary>
	private void OnChangedLanes() {
		StopCoroutine("ChangeLanesBadgeRoutine");
		StartCoroutine("ChangeLanesBadgeRoutine");
	}

	/// <summary>
	/// While laneChangeStreak is true, Update adds travelled distance to the ChangeLanes badge;
	/// after 2 quiet seconds the badge is zeroed.
	/// </summary>
	private IEnumerator ChangeLanesBadgeRoutine() {
		laneChangeStreak = true;
		yield return new WaitForSeconds(2);
		BadgeManager.SetProgress(BadgeID.ChangeLanes, 0);
		laneChangeStreak = false;
	}

	/// <summary>
	/// With chunksBeforeSwitch of 5, the fifth land chunk resets the count to 0 and switches
	/// environment.
	/// </summary>
	private void OnLandChunkAdded() {
		landChunkCounter++;
		if(landChunkCounter >= worldBuilder.currentEnvironment.chunksBeforeSwitch) {
			landChunkCounter = 0;
			worldBuilder.ChangeEnvironment();
		}
	}

	/// <summary>
	/// The chunk is read from the trigger zone's parent. A FromSea chunk counts as entering that
	/// land environment and finishing the sea; a ToSea chunk counts as entering the sea and
	/// finishing that land environment. Other chunk IDs change nothing.
	/// </summary>
	private void OnChunkEntered(TriggerZone triggerZone) {
		Chunk chunk = triggerZone.transform.parent.GetComponent<Chunk>();
		switch(chunk.id) {
			case EntityID.HighwayFromSea:
				BadgeManager.AddProgress(BadgeID.HighwayEntered, 1);
				BadgeManager.AddProgress(BadgeID.HighwayEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.SeaComplete, 1);
				break;
			case EntityID.HighwayToSea:
				BadgeManager.AddProgress(BadgeID.SeaEntered, 1);
				BadgeManager.AddProgress(BadgeID.SeaEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.HighwayComplete, 1);
				break;
			case EntityID.SnowyHighwayFromSea:
				BadgeManager.AddProgress(BadgeID.SnowyHighwayEntered, 1);
				BadgeManager.AddProgress(BadgeID.SnowyHighwayEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.SeaComplete, 1);
				break;
			case EntityID.SnowyHighwayToSea:
				BadgeManager.AddProgress(BadgeID.SeaEntered, 1);
				BadgeManager.AddProgress(BadgeID.SeaEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.SnowyHighwayComplete, 1);
				break;
			case EntityID.CityFromSea:
				BadgeManager.AddProgress(BadgeID.CityEntered, 1);
				BadgeManager.AddProgress(BadgeID.CityEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.SeaComplete, 1);
				break;
			case EntityID.CityToSea:
				BadgeManager.AddProgress(BadgeID.SeaEntered, 1);
				BadgeManager.AddProgress(BadgeID.SeaEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.CityComplete, 1);
				break;
			case EntityID.QuarryFromSea:
				BadgeManager.AddProgress(BadgeID.QuarryEntered, 1);
				BadgeManager.AddProgress(BadgeID.QuarryEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.SeaComplete, 1);
				break;
			case EntityID.QuarryToSea:
				BadgeManager.AddProgress(BadgeID.SeaEntered, 1);
				BadgeManager.AddProgress(BadgeID.SeaEnteredMultiple, 1);
				BadgeManager.AddProgress(BadgeID.QuarryComplete, 1);
				break;
		}
	}

	/// <summary>
	/// Both badge timers stop on any obstacle hit. A matching vehicle scores, feeds its streak
	/// badge and, on water, gets a speed boost. A mismatch resets the three streaks unless the
	/// vehicle is invincible; a truck then dies unless godMode is set, and any other vehicle
	/// reverts to a truck.
	/// </summary>
	private void OnObstaclePickup(ObstaclePickup obstaclePickup) {
		StopCoroutine("MissStreakBadgeRoutine");
		StopCoroutine("TimeAsVehicleRoutine");
		// The obstacle is removed in every case, including when an invincible vehicle returns
		// below.
		obstaclePickup.PlayHitByVehicleEffectAndRemove(activeVehicle.id);
		if(activeVehicle.id == obstaclePickup.correctVehicle) {
			activeVehicle.SendMessage("PlayEffect", "Pickup", SendMessageOptions.DontRequireReceiver);
			activeVehicle.PlayPickupAnimation();
			scorekeeper.AddScoreForPickup(obstaclePickup.points, obstaclePickup.id);
			switch(obstaclePickup.id) {
				case EntityID.SnowBlowerPickup:
					BadgeManager.AddProgress(BadgeID.SnowpileStreak, 1);
					break;
				case EntityID.GarbageTruckPickup:
					BadgeManager.AddProgress(BadgeID.GarbageStreak, 1);
					break;
				case EntityID.BulldozerPickup:
					BadgeManager.AddProgress(BadgeID.GravelStreak, 1);
					break;
			}
			if(!activeVehicle.isLandVehicle) {
				SpeedBoost();
			}
		} else {
			if(activeVehicle.isInvincible) {
				return;
			}
			BadgeManager.SetProgress(BadgeID.SnowpileStreak, 0);
			BadgeManager.SetProgress(BadgeID.GarbageStreak, 0);
			BadgeManager.SetProgress(BadgeID.GravelStreak, 0);
			if(activeVehicle.id == EntityID.Truck) {
				if(!godMode) {
					StartCoroutine("DeathRoutine");
				}
			} else {
				vehicleTransformer.TransformTo(EntityID.Truck, false);
				BroadcastMessage("OnTransformedToVehicle", activeVehicle.id);
				// Cuts the land speed target hard: from the 60 maximum it drops to 7.5, and
				// UpdateSpeed ramps it back up by acceleration per second.
				speedTarget /= 8;
			}
		}
	}

	/// <summary>
	/// Any transformer hit clears the streak badges and the truck-distance badge. The vehicle,
	/// points and transform badge change only when the target vehicle differs; the timers restart
	/// after the change because they read activeVehicle.id when they start.
	/// </summary>
	private void OnTransformerPickup(TransformerPickup transformerPickup) {
		StopCoroutine("MissStreakBadgeRoutine");
		StopCoroutine("TimeAsVehicleRoutine");
		BadgeManager.SetProgress(BadgeID.SnowpileStreak, 0);
		BadgeManager.SetProgress(BadgeID.GarbageStreak, 0);
		BadgeManager.SetProgress(BadgeID.GravelStreak, 0);
		transformerPickup.PlayHitByVehicleEffectAndRemove(activeVehicle.id);
		if(activeVehicle.id != transformerPickup.transformToVehicle) {
			vehicleTransformer.TransformTo(transformerPickup.transformToVehicle, false);
			scorekeeper.AddScoreForTransform(transformerPickup.points, transformerPickup.id);

			switch(activeVehicle.id) {
				case EntityID.SnowBlower:
					BadgeManager.AddProgress(BadgeID.TransformToSnowBlower, 1);
					break;
				case EntityID.FireTruck:
					BadgeManager.AddProgress(BadgeID.TransformToFireTruck, 1);
					break;
				case EntityID.GarbageTruck:
					BadgeManager.AddProgress(BadgeID.TransformToGarbageTruck, 1);
					break;
				case EntityID.Bus:
					BadgeManager.AddProgress(BadgeID.TransformToBus, 1);
					break;
				case EntityID.Bulldozer:
					BadgeManager.AddProgress(BadgeID.TransformToBulldozer, 1);
					break;
				case EntityID.Boat:
					BadgeManager.AddProgress(BadgeID.TransformToBoat, 1);
					break;
			}
		}
		BadgeManager.SetProgress(BadgeID.TravelByTruck, 0);
		distanceTraveledAsTruck = 0;
		hasTransformed = true;
		StartCoroutine("MissStreakBadgeRoutine");
		StartCoroutine("TimeAsVehicleRoutine");
		BroadcastMessage("OnTransformedToVehicle", activeVehicle.id);

	}

	/// <summary>
	/// Picks the badge from the vehicle at start and ends at once for anything but FireTruck or
	/// Bus. Otherwise it zeroes the badge and adds one second per tick, so after three ticks
	/// progress is 3, until stopped by name.
	/// </summary>
	private IEnumerator TimeAsVehicleRoutine() {
		float interval = 1.0f;
		float timeAsVehicle = 0;
		EntityID activeVehicleID = activeVehicle.id;
		BadgeID badgeID;
		switch(activeVehicleID) {
		case EntityID.FireTruck:
			badgeID = BadgeID.TimeAsFireTruck;
			break;
		case EntityID.Bus:
			badgeID = BadgeID.TimeAsBus;
			break;
		default:
			yield break;
		}
		BadgeManager.SetProgress(badgeID, 0);
		while(true) {
			yield return new WaitForSeconds(interval);
			timeAsVehicle += interval;
			BadgeManager.SetProgress(badgeID, Mathf.RoundToInt(timeAsVehicle));
		}
	}

	/// <summary>
	/// Same timer for SnowBlower, GarbageTruck and Bulldozer; it runs until the next obstacle or
	/// transformer hit, or a switch to boat, stops it.
	/// </summary>
	private IEnumerator MissStreakBadgeRoutine() {
		float interval = 1.0f;
		float missStreakDuration = 0;
		EntityID activeVehicleID = activeVehicle.id;
		BadgeID badgeID;
		switch(activeVehicleID) {
		case EntityID.SnowBlower:
			badgeID = BadgeID.SnowpileMissStreak;
			break;
		case EntityID.GarbageTruck:
			badgeID = BadgeID.GarbageMissStreak;
			break;
		case EntityID.Bulldozer:
			badgeID = BadgeID.GravelMissStreak;
			break;
		default:
			yield break;
		}
		BadgeManager.SetProgress(badgeID, 0);
		while(true) {
			yield return new WaitForSeconds(interval);
			missStreakDuration += interval;
			BadgeManager.SetProgress(badgeID, Mathf.RoundToInt(missStreakDuration));
		}
	}

	/// <summary>
	/// Ignored unless the current vehicle matches the clickup. FireTruck aims its turret and shoots
	/// the target; Bus makes the target happy; both then play the pickup effect and score.
	/// </summary>
	private void OnClickup(Clickup clickup) {
		if(activeVehicle.id != clickup.correctVehicle) {
			return;
		}
		clickup.tapped = true;
		switch(activeVehicle.id) {
			case EntityID.FireTruck:
				WaterTurret waterTurret = activeVehicle.GetComponent<WaterTurret>();
				waterTurret.AimAt(clickup.transform);
				FireTruckTarget fireTruckTarget = clickup.GetComponent<FireTruckTarget>();
				fireTruckTarget.ShotAtFromPosition(waterTurret.nozzle);
				BadgeManager.AddProgress(BadgeID.FireTotal, 1);
				break;
			case EntityID.Bus:
				BusTarget busTarget = clickup.GetComponent<BusTarget>();
				busTarget.MakeHappy();
				BadgeManager.AddProgress(BadgeID.PeopleTotal, 1);
				break;
		}
		activeVehicle.SendMessage("PlayEffect", "Pickup", SendMessageOptions.DontRequireReceiver);
		scorekeeper.AddScoreForClickup(clickup.points, clickup.id);
	}

	private void OnChangeBackground(TriggerZone triggerZone) {
		BackgroundEffectTarget backgroundEffectTarget = triggerZone.GetComponent<BackgroundEffectTarget>();
		backgroundEffects.FadeTo(backgroundEffectTarget.texture, backgroundEffectTarget.fogColor, backgroundEffectTarget.fogDensity);
	}

	private void OnStartBonusStage(TriggerZone triggerZone) {
		StartCoroutine("BonusStageRoutine");
	}

	/// <summary>
	/// Polls each frame until bonusStageDuration seconds pass, updating the countdown label; with
	/// 30 it counts down from 30 toward 0. Afterwards sea pickups stop, the environment changes and
	/// the final boost drives sea speed toward bonusStageFinalSpeed until SwitchToTruck clears it.
	/// </summary>
	private IEnumerator BonusStageRoutine() {
		Hello.D.Log("--- BONUS STAGE BEGINS ---");
		float endTime = Time.time + bonusStageDuration;
		HUDManager.instance.BringInBonusStageHUD();
		while(Time.time <= endTime) {
			float timeLeft = endTime - Time.time;
			HUDManager.instance.UpdateBonusStageTimeLabel(timeLeft);
			yield return new WaitForEndOfFrame();
		}
		HUDManager.instance.HideBonusStageHUD();
		spawnSeaPickups = false;
		worldBuilder.BroadcastHideInActiveSeaChunks();
		worldBuilder.ChangeEnvironment();
		bonusStageFinalBoostActive = true;
		Hello.D.Log("--- BONUS STAGE ENDS ---");
	}

	/// <summary>
	/// The badge and timer stops happen even when already at sea; only a land vehicle is lowered to
	/// sea level and, after landToSeaTransformDelay, becomes a boat.
	/// </summary>
	private void SwitchToBoat(TriggerZone triggerZone) {
		BadgeManager.SetProgress(BadgeID.ChangeEnvironment, 1);
		StopCoroutine("MissStreakBadgeRoutine");
		StopCoroutine("TimeAsVehicleRoutine");
		if(!activeVehicle.isLandVehicle) {
			return;
		}
		followLane.AnimateToSeaLevel();
		vehicleTransformer.AnimateToSeaLevel();
		StartCoroutine("SwitchToBoatRoutine");
	}

	private IEnumerator SwitchToBoatRoutine() {
		yield return new WaitForSeconds(landToSeaTransformDelay);
		vehicleTransformer.TransformTo(EntityID.Boat, false);
		cameraRig.TransitionToSeaAngle();
		BroadcastMessage("OnTransformedToVehicle", activeVehicle.id);
	}

	/// <summary>
	/// Re-enables sea pickups and ends the bonus boost before the land check, so both reset even if
	/// already on land.
	/// </summary>
	private void SwitchToTruck(TriggerZone triggerZone) {
		spawnSeaPickups = true;
		bonusStageFinalBoostActive = false;
		BadgeManager.SetProgress(BadgeID.ChangeEnvironment, 1);
		if(activeVehicle.isLandVehicle) {
			return;
		}
		followLane.AnimateFromSeaLevel();
		vehicleTransformer.AnimateFromSeaLevel();
		StartCoroutine("SwitchToTruckRoutine");
	}

	private IEnumerator SwitchToTruckRoutine() {
		yield return new WaitForSeconds(seaToLandTransformDelay);
		vehicleTransformer.TransformTo(EntityID.Truck, false);
		cameraRig.TransitionToLandAngle();
		BroadcastMessage("OnTransformedToVehicle", activeVehicle.id);
	}

	private void SpeedBoost() {
		StopCoroutine("SpeedBoostRoutine");
		StartCoroutine("SpeedBoostRoutine");
	}

	/// <summary>
	/// Each call adds seaSpeedBooster, capped at maximumSeaSpeedBoost: with 30 and 150, a boost of
	/// 140 becomes 150. Decay waits seaSpeedBoosterActiveDuration, and restarting by name extends
	/// that wait.
	/// </summary>
	private IEnumerator SpeedBoostRoutine() {
		speedBoostIsActive = true;
		speedBoost = Mathf.Clamp(speedBoost + seaSpeedBooster, 0, maximumSeaSpeedBoost);
		speedBoostSmoothDampVelocity = 0;
		yield return new WaitForSeconds(seaSpeedBoosterActiveDuration);
		speedBoostIsActive = false;
	}

	/// <summary>
	/// On land the target is speedTarget (ramped up to maximumLandSpeed) plus the boost plus a slow
	/// time-based increase; at sea it is seaSpeed or bonusStageFinalSpeed plus the boost. Land
	/// example: target 60, increase 10, boost 0 gives 70, which speed approaches with 0.1 s
	/// smoothing.
	/// </summary>
	private void UpdateSpeed(float deltaTime) {
		if(activeVehicle == null) {
			return;
		}
		if(isDead) {
			// While dead the three parts are pinned to 0.5 every frame, so speed settles near a
			// crawl instead of stopping.
			speedTarget = speedBoost = speedIncrease = 0.5f;
		}
		if(!speedBoostIsActive) {
			speedBoost = Mathf.SmoothDamp(speedBoost, 0, ref speedBoostSmoothDampVelocity, seaSpeedBoosterFalloffDuration);
		}
		if(activeVehicle.isLandVehicle) {
			speedTarget = Mathf.Clamp(speedTarget + acceleration * deltaTime, 0, maximumLandSpeed);
			speedIncrease = Mathf.Clamp(speedIncrease + speedIncreaseOverTime * deltaTime, 0, maximumSpeedIncreaseOverTime);
			speed = Mathf.SmoothDamp(speed, speedTarget + speedBoost + speedIncrease, ref speedSmoothDampVelocity, 0.1f);
		}
		else {
			if(bonusStageFinalBoostActive) {
				speed = Mathf.SmoothDamp(speed, bonusStageFinalSpeed + speedBoost, ref speedSmoothDampVelocity, 0.3f);
			}
			else {
				speed = Mathf.SmoothDamp(speed, seaSpeed + speedBoost, ref speedSmoothDampVelocity, 0.1f);
			}
		}
	}

	/// <summary>
	/// Saves the LiveFast badge with the run's rounded seconds and stops input at once; the summary
	/// and switch to EntityID.None follow 1.5 seconds later.
	/// </summary>
	private IEnumerator DeathRoutine() {
		BadgeManager.SetProgress(BadgeID.LiveFast, Mathf.RoundToInt(gameTime));
		BadgeManager.Save();
		isDead = true;
		input.listen = false;
		laneChangeStreak = false;
		yield return new WaitForSeconds(1.5f);
		Tracking.Track(Tracking.Point.GameLength, Mathf.RoundToInt(trackedGameTime));
		HUDManager.instance.BringInSummary(scorekeeper.currentPoints);
		vehicleTransformer.TransformTo(EntityID.None, false);
	}
}
