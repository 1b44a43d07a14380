/*
 * Builds the run scene in code. The Game component on the root receives every other piece as a
 * field, and several pieces get the same Game, Pool and Lanes back so they share one instance. The
 * world is described as data: GameEnvironment turns an environment's chunk and entity IDs into two
 * SpawnTemplate objects made of positioned SpawnContainer spots. GameHUD creates each panel
 * inactive and lists them in PanelManager. The small helpers at the end create panels, labels,
 * buttons and fade tweens.
 */
using UnityEngine;
using Elrinex_CoopTheGoon.Localization;

public static partial class Levels
{
	/// <summary>
	/// The game scene: the run (Game and what it drives), the camera rig, and the HUD with its
	/// panels in the order HUDManager brings them in.
	/// </summary>
	static partial void RegisterGame()
	{
		Application.RegisterLevel("Game", () =>
		{
			GameObject root = new GameObject("Game");
			Game game = root.AddComponent<Game>();
			// SceneGame and GameInput both hold this same Game, so calls through either reach the
			// one run.
			root.AddComponent<SceneGame>().game = game;
			game.scorekeeper = root.AddComponent<Scorekeeper>();
			game.timePauser = root.AddComponent<TimePauser>();
			game.lanes = root.AddComponent<Lanes>();
			game.input = root.AddComponent<GameInput>();
			game.input.game = game;
			game.landToSeaTransformDelay = 0.5f;
			game.seaToLandTransformDelay = 0.5f;
			// This one Pool is shared by Game, WorldBuilder and FriendBillboards, which all
			// reference it.
			game.pool = Child(root, "Pool").AddComponent<Pool>();

			GameObject world = Child(root, "World");
			WorldBuilder builder = game.worldBuilder = world.AddComponent<WorldBuilder>();
			builder.pool = game.pool;
			builder.game = game;
			builder.deformation = new Vector2(6, 3);
			// The highway and snowy highway environments share this array. The city and quarry
			// environments pass their own.
			EntityID[] traffic = { EntityID.OnRoadVehicle01, EntityID.OnRoadVehicle02, EntityID.OnRoadVehicle03 };
			// Each row follows GameEnvironment's order: chunk, to-sea chunk, from-sea chunk,
			// obstacle, transformers, clickup, traffic. A clickup of EntityID.None leaves that
			// environment's clickup spots empty.
			builder.landEnvironments = new Environment[]
			{
				GameEnvironment(world, EntityID.Highway, EntityID.HighwayToSea, EntityID.HighwayFromSea, EntityID.GarbageTruckPickup,
					new EntityID[] { EntityID.GarbageTruckTransformer, EntityID.FireTruckTransformer }, EntityID.FireTruckClickup, traffic),
				GameEnvironment(world, EntityID.SnowyHighway, EntityID.SnowyHighwayToSea, EntityID.SnowyHighwayFromSea, EntityID.SnowBlowerPickup,
					new EntityID[] { EntityID.SnowBlowerTransformer }, EntityID.None, traffic),
				GameEnvironment(world, EntityID.City, EntityID.CityToSea, EntityID.CityFromSea, EntityID.GarbageTruckPickup,
					new EntityID[] { EntityID.GarbageTruckTransformer, EntityID.BusTransformer }, EntityID.BusClickup,
					new EntityID[] { EntityID.OnRoadVehicle04, EntityID.OnRoadVehicle05, EntityID.Ballerina }),
				GameEnvironment(world, EntityID.Quarry, EntityID.QuarryToSea, EntityID.QuarryFromSea, EntityID.BulldozerPickup,
					new EntityID[] { EntityID.BulldozerTransformer }, EntityID.None, new EntityID[] { EntityID.OnRoadVehicle06 }),
			};
			// The start environment is the first land environment object itself, not a copy.
			builder.startEnvironment = builder.landEnvironments[0];
			// With empty transformer and traffic lists and no clickup, the sea templates spawn
			// only at the BoatPickup obstacle spots. For example, SeaA fills only its spot at (0,
			// 0, 30).
			builder.seaEnvironment = GameEnvironment(world, EntityID.Sea, EntityID.None, EntityID.None, EntityID.BoatPickup, new EntityID[0], EntityID.None, new EntityID[0]);

			GameObject player = Child(root, "Player");
			player.AddComponent<Animation>();
			// FollowLane and VehicleTransformer each name ToSeaLevel and FromSeaLevel, and each
			// has its own Animation component: one on the player and one on the transformer.
			FollowLane follow = game.followLane = player.AddComponent<FollowLane>();
			follow.animatedOffset = Child(player, "Offset").transform;
			follow.toSeaLevelAnimation = "ToSeaLevel";
			follow.fromSeaLevelAnimation = "FromSeaLevel";
			GameObject transformer = Child(player, "Transformer");
			transformer.AddComponent<Animation>();
			VehicleTransformer vehicleTransformer = game.vehicleTransformer = transformer.AddComponent<VehicleTransformer>();
			vehicleTransformer.animatedContainer = Child(transformer, "Container").transform;
			vehicleTransformer.toSeaLevelAnimation = "ToSeaLevel";
			vehicleTransformer.fromSeaLevelAnimation = "FromSeaLevel";

			game.cameraRig = Child(root, "CameraRig").AddComponent<CameraRig>();
			GameObject camera = Child(game.cameraRig.gameObject, "Camera");
			// It is tagged GameCamera rather than MainCamera, so Camera.main does not return it.
			camera.tag = "GameCamera";
			camera.AddComponent<Camera>();
			camera.transform.localPosition = new Vector3(0, 4, -10);

			GameObject background = Child(root, "Background");
			game.backgroundEffects = background.AddComponent<BackgroundEffects>();
			game.backgroundEffects.back = Child(background, "Back").AddComponent<MeshRenderer>();
			game.backgroundEffects.front = Child(background, "Front").AddComponent<MeshRenderer>();

			game.friendBillboards = Child(root, "Billboards").AddComponent<FriendBillboards>();
			game.friendBillboards.pool = game.pool;
			game.friendBillboards.lanes = game.lanes;

			GameHUD(root, game);
			root.AddComponent<RuntimeTwirlyfier>().material = new Material(Shader.Find("Twirly"));
		});
	}

	/// <summary>
	/// Buttons that target hud call DoPause, DoResume, DoMenu and the other Do methods on the HUD
	/// object's components. Only the tutorial's Play button targets root, where
	/// StartGameFromIntroScreen is looked up on the Game components.
	/// </summary>
	static void GameHUD(GameObject root, Game game)
	{
		GameObject hud = Child(root, "HUD");
		HUDManager manager = hud.AddComponent<HUDManager>();
		manager.panelManager = hud.AddComponent<PanelManager>();
		manager.panelManager.uiCamera = Child(hud, "Camera").AddComponent<UICamera>();

		// GamePanel creates every panel inactive, so none shows until PanelManager brings it in.
		GameObject ingame = GamePanel(hud, "Ingame");
		manager.scoreLabel = GameLabel(ingame, "Score", "000000");
		manager.scoreLabelFeedback = manager.scoreLabel.gameObject.AddComponent<ScoreLabelFeedback>();
		GameButton(ingame, "Pause", "button_pause", hud, "DoPause");

		GameObject pause = GamePanel(hud, "Pause");
		GameLabel(pause, "Title", Globalizer.GetLocalizedPhrase("hud_paused"));
		GameButton(pause, "Resume", "button_resume", hud, "DoResume");
		GameButton(pause, "Menu", "button_menu", hud, "DoMenu");
		GameButton(pause, "Leaderboard", "button_leaderboard", hud, "DoLeaderboard");

		GameObject summary = GamePanel(hud, "Summary");
		manager.summaryScoreLabel = GameLabel(summary, "Score", "");
		manager.highScoreLabel = GameLabel(summary, "HighScore", "");
		manager.summaryBadgeHeader = GameLabel(summary, "BadgeHeader", "");
		manager.summaryBadgeDescription = GameLabel(summary, "BadgeDescription", "");
		manager.summaryBadgeSprite = Child(summary, "Badge").AddComponent<UISprite>();
		// The thresholds pair with badges by position, and names are one-based. For example, i = 2
		// gives sprite "badge3", keys "score_badge_3_header", "score_badge_3_description" and
		// "score_badge_3_picture", and minScoreInterval 20000.
		int[] badgeScores = { 0, 5000, 20000, 50000, 100000 };
		manager.badgeInfo = new BadgeInfo[badgeScores.Length];
		for (int i = 0; i < badgeScores.Length; i++)
		{
			string key = "score_badge_" + (i + 1);
			manager.badgeInfo[i] = new BadgeInfo { spriteName = "badge" + (i + 1), headerLocalizeString = key + "_header",
				descriptionLocalizeString = key + "_description", pictureLocalizeString = key + "_picture", minScoreInterval = badgeScores[i] };
		}
		GameButton(summary, "Restart", "button_play_again", hud, "DoRestart");
		GameButton(summary, "Menu", "button_menu", hud, "DoMenu");
		GameButton(summary, "Leaderboard", "button_leaderboard", hud, "DoLeaderboard");
		GameButton(summary, "Facebook", "button_share", hud, "DoFacebookShare");
		GameButton(summary, "Twitter", "button_tweet", hud, "DoTwitterShare");
		// The lookup depends on GameButton having named the child "Twitter". If that name changes,
		// FindChild returns null and reading .gameObject throws.
		manager.twitterButton = summary.transform.FindChild("Twitter").gameObject;

		GameObject progress = Child(summary, "Progress");
		PimpScoreProgress pimp = manager.pimpScoreProgress = progress.AddComponent<PimpScoreProgress>();
		pimp.slider = Child(progress, "Slider").AddComponent<UISlider>();
		pimp.strip = Child(progress, "Strip").AddComponent<UISprite>();
		// One graphic per entry in EntityIDSubsets.vehicleIDs, named Vehicle1, Vehicle2 and so on.
		// Each unlocked label starts inactive and is the only object its ActivateObjectsSequence
		// activates. Because deactivateOnRewind is false, a rewind does not switch the label off
		// again.
		pimp.vehicleGraphics = new Transform[EntityIDSubsets.vehicleIDs.Length];
		for (int i = 0; i < EntityIDSubsets.vehicleIDs.Length; i++)
		{
			GameObject graphic = Child(progress, "Vehicle" + (i + 1));
			GameObject unlocked = GameLabel(graphic, "Unlocked", Globalizer.GetLocalizedPhrase("unlocked_" + EntityIDSubsets.vehicleIDs[i])).gameObject;
			unlocked.SetActive(false);
			ActivateObjectsSequence sequence = Child(graphic, "Sequence").AddComponent<ActivateObjectsSequence>();
			sequence.objectsToActivate = new GameObject[] { unlocked };
			sequence.deactivateOnRewind = false;
			pimp.vehicleGraphics[i] = graphic.transform;
		}

		GameObject loading = GamePanel(hud, "Loading");
		GameLabel(loading, "Text", Globalizer.GetLocalizedPhrase("hud_loading"));

		GameObject tutorial01 = GamePanel(hud, "Tutorial01");
		GameLabel(tutorial01, "Text", Globalizer.GetLocalizedPhrase("tutorial_lanes"));
		GameButton(tutorial01, "Next", "button_next", hud, "BringInTutorial02");

		GameObject tutorial02 = GamePanel(hud, "Tutorial02");
		GameLabel(tutorial02, "Text", Globalizer.GetLocalizedPhrase("tutorial_vehicles"));
		GameButton(tutorial02, "Play", "button_play", root, "StartGameFromIntroScreen");

		// Array positions follow build order: ingame 0, pause 1, summary 2, loading 3, tutorial01
		// 4, tutorial02 5. A seventh panel has an empty target list.
		manager.panelManager.panels = new Panel[]
		{
			GamePanelOf(ingame), GamePanelOf(pause), GamePanelOf(summary), GamePanelOf(loading),
			GamePanelOf(tutorial01), GamePanelOf(tutorial02), new Panel { tweenTargets = new GameObject[0] },
		};

		manager.achievementPanel = Child(hud, "Achievement");
		manager.achievementLabel = GameLabel(manager.achievementPanel, "Label", "");
		manager.achievementTweens = new UITweener[] { GameFadeIn(manager.achievementLabel) };
		// The achievement panel is not made by GamePanel. It is deactivated only after its label
		// and tween are added, so those components are created while the object is still active.
		manager.achievementPanel.SetActive(false);

		manager.bonusLabel = GameLabel(hud, "Bonus", "");
		manager.bonusFrameTween = GameFadeIn(manager.bonusLabel);

		Blackout blackout = manager.blackout = Child(hud, "Blackout").AddComponent<Blackout>();
		blackout.widget = blackout.gameObject.AddComponent<UISprite>();
		blackout.widget.color = new Color(0, 0, 0, 0);
		// The blackout starts as a fully transparent black sprite with its widget disabled.
		blackout.widget.enabled = false;
	}

	/// <summary>
	/// Gives one environment two templates, named from the chunk ID plus "A" or "B" (for example
	/// HighwayA and HighwayB). Each spot's x is a sideways offset and z a distance along the
	/// template. In HighwayA, the transformers sit at (-1.5, 0, 10), the obstacle at (0, 0, 30),
	/// traffic at (1.5, 0, 40) and the clickup at (4, 0, 50).
	/// </summary>
	static Environment GameEnvironment(GameObject world, EntityID chunk, EntityID toSea, EntityID fromSea, EntityID obstacle,
		EntityID[] transformers, EntityID clickup, EntityID[] traffic)
	{
		Environment environment = new Environment { chunkIDs = new EntityID[] { chunk }, transitionToSeaChunk = toSea, transitionFromSeaChunk = fromSea };
		EntityID[] obstacles = { obstacle };
		// A clickup of None becomes an empty list, not a one-entry list holding None.
		EntityID[] clickups = clickup == EntityID.None ? new EntityID[0] : new EntityID[] { clickup };
		environment.spawnTemplates = new SpawnTemplate[]
		{
			GameTemplate(world, chunk + "A", GameSpot(-1.5f, 10, transformers), GameSpot(0, 30, obstacles), GameSpot(1.5f, 40, traffic, true), GameSpot(4, 50, clickups)),
			GameTemplate(world, chunk + "B", GameSpot(1.5f, 10, obstacles), GameSpot(0, 25, transformers), GameSpot(-1.5f, 45, obstacles), GameSpot(-4, 30, clickups)),
		};
		return environment;
	}

	static SpawnTemplate GameTemplate(GameObject world, string name, params SpawnContainer[] containers)
	{
		SpawnTemplate template = Child(world, name).AddComponent<SpawnTemplate>();
		// Every template is 60 long, and all spot z values (at most 50) fall inside it.
		template.length = 60;
		template.containers = containers;
		foreach (SpawnContainer container in containers)
		{
			// Spots are created at the scene root, and reassigning transform.parent keeps world
			// position. Saving and restoring localPosition keeps each spot's offset relative to
			// the template even when the template is not at the origin.
			Vector3 position = container.transform.localPosition;
			container.transform.parent = template.transform;
			container.transform.localPosition = position;
		}
		return template;
	}

	static SpawnContainer GameSpot(float x, float z, EntityID[] spawns, bool isTraffic = false)
	{
		// The spot is a root until GameTemplate reparents it, so a GameSpot not passed to
		// GameTemplate stays at the scene root.
		SpawnContainer container = new GameObject("Spot").AddComponent<SpawnContainer>();
		container.transform.localPosition = new Vector3(x, 0, z);
		container.spawns = spawns;
		container.isTraffic = isTraffic;
		container.chunkOverrides = new SpawnContainer.ChunkOverride[0];
		return container;
	}

	static GameObject GamePanel(GameObject hud, string name)
	{
		GameObject panel = Child(hud, name);
		panel.SetActive(false);
		return panel;
	}

	static Panel GamePanelOf(GameObject target)
	{
		return new Panel { tweenTargets = new GameObject[] { target } };
	}

	static void GameButton(GameObject parent, string name, string key, GameObject target, string functionName)
	{
		// The phrase is looked up when the scene is built, so the label keeps the language that
		// was current at that moment.
		LangButton(parent, name, Globalizer.GetLocalizedPhrase(key), target, functionName);
	}

	static UILabel GameLabel(GameObject parent, string name, string text)
	{
		UILabel label = Child(parent, name).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// A widget that starts clear and shows when its tween plays forward.
	/// </summary>
	static TweenColor GameFadeIn(UIWidget widget)
	{
		TweenColor tween = widget.gameObject.AddComponent<TweenColor>();
		// The tween's "to" colour is not set here, so it keeps TweenColor's own default. The fade
		// lasts 0.3 seconds.
		tween.from = new Color(1, 1, 1, 0);
		tween.duration = 0.3f;
		widget.color = tween.from;
		return tween;
	}
}
