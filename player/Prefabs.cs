/*
 * Builds every prefab the levels load, in code, and registers each under its entity's resource
 * path: vehicles, land and sea chunks with trigger zones, traffic, pickups, clickups, transformers
 * and a billboard. RegisterPrefabs walks the ID subsets and calls one Register* helper per kind.
 * Each helper hands Register a build action, and Register wraps that action in a factory that
 * creates a fresh named GameObject and runs the action on it. Node, Box, Particles, Effect,
 * Animated and Blank add children and components with fixed sizes and empty textures and
 * materials. Clip, effect and message names are plain strings that must match between the nodes
 * that create them and the fields that refer to them.
 */
using System;
using UnityEngine;

// The prefabs under the paths of EntityIDSubsets.GetResourcePath, with blank art.
public static partial class Levels
{
	// Chunks are long enough that removing one every half second (WorldBuilder) keeps up with the
	// fastest boat.
	public const float ChunkLength = 250f;

	static partial void RegisterPrefabs()
	{
		foreach(EntityID id in EntityIDSubsets.vehicleIDs)
		{
			// pimpIndex is the vehicle's 1-based position in vehicleIDs, so the first listed
			// vehicle gets 1. IndexOf returns the first match, so a duplicated ID would repeat its
			// index.
			RegisterVehicle(id, Array.IndexOf(EntityIDSubsets.vehicleIDs, id) + 1);
		}
		// Each land environment registers its plain chunk and both sea transitions. The colour is
		// the fog that the way back from the sea restores.
		RegisterLand(EntityID.Highway, EntityID.HighwayToSea, EntityID.HighwayFromSea, new Color(0.7f, 0.8f, 0.9f));
		RegisterLand(EntityID.SnowyHighway, EntityID.SnowyHighwayToSea, EntityID.SnowyHighwayFromSea, new Color(0.9f, 0.9f, 1f));
		RegisterLand(EntityID.Quarry, EntityID.QuarryToSea, EntityID.QuarryFromSea, new Color(0.8f, 0.7f, 0.5f));
		RegisterLand(EntityID.City, EntityID.CityToSea, EntityID.CityFromSea, new Color(0.6f, 0.6f, 0.7f));
		// The sea chunk is neither land nor a transition, stays flat and has no trigger zones.
		RegisterChunk(EntityID.Sea, false, false, Utils.AnimationCurveType.Flat, null);
		foreach(EntityID id in EntityIDSubsets.obstacleIDs)
		{
			RegisterTraffic(id);
		}
		foreach(EntityID id in EntityIDSubsets.pickupIDs)
		{
			RegisterPickup(id);
		}
		RegisterClickup(EntityID.FireTruckClickup, EntityID.FireTruck);
		RegisterClickup(EntityID.BusClickup, EntityID.Bus);
		RegisterTransformer(EntityID.FireTruckTransformer, EntityID.FireTruck);
		RegisterTransformer(EntityID.GarbageTruckTransformer, EntityID.GarbageTruck);
		RegisterTransformer(EntityID.BusTransformer, EntityID.Bus);
		RegisterTransformer(EntityID.BulldozerTransformer, EntityID.Bulldozer);
		RegisterTransformer(EntityID.SnowBlowerTransformer, EntityID.SnowBlower);
		Register(EntityID.Billboard01, go => Node("Label", go, 0, 4, 0).AddComponent<UILabel>());
	}

	static void Register(EntityID id, Action<GameObject> build)
	{
		// Each call of the factory builds a new object. Its name is the path after the first
		// slash, so "Vehicles/Boat" would give "Boat"; a path without a slash is used whole, since
		// IndexOf's -1 plus 1 is 0.
		string path = EntityIDSubsets.GetResourcePath(id);
		Resources.RegisterPrefab(path, () =>
		{
			GameObject go = new GameObject(path.Substring(path.IndexOf('/') + 1));
			build(go);
			return go;
		});
	}

	static GameObject Node(string name, GameObject parent, float x, float y, float z)
	{
		GameObject go = Child(parent, name);
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static void Box(GameObject go, float width, float height, float depth)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// Centring at half the height puts the box's bottom on the object's origin: a height of 2
		// gives a centre at y 1 and a box from y 0 to 2.
		box.center = new Vector3(0, height / 2, 0);
		box.size = new Vector3(width, height, depth);
	}

	static ParticleSystem Particles(GameObject parent, string name)
	{
		return Node(name, parent, 0, 0, 0).AddComponent<ParticleSystem>();
	}

	static EffectPlayer Effect(GameObject parent, string name, float duration, bool active)
	{
		GameObject go = Particles(parent, name).gameObject;
		EffectPlayer effect = go.AddComponent<EffectPlayer>();
		effect.duration = duration;
		// Effects passed false start hidden; only RegisterPickup's Collected and Sink effects are
		// made that way.
		go.SetActive(active);
		return effect;
	}

	static Animation Animated(GameObject go, string clipName)
	{
		Animation animation = go.AddComponent<Animation>();
		animation.clip = new AnimationClip();
		animation.clip.name = clipName;
		animation.clip.length = 1;
		// Every clip is one second long and looping, and its name is the string the pickup
		// animation players repeat.
		animation.clip.wrapMode = WrapMode.Loop;
		return animation;
	}

	static Material Blank()
	{
		return new Material(Shader.Find("Diffuse"));
	}

	static void RegisterVehicle(EntityID id, int pimpIndex)
	{
		Register(id, go =>
		{
			// Boats get a "splash" clip and land vehicles a "pickup" clip; pickupAnimation further
			// down must name the same clip.
			Animation animation = Animated(go, id == EntityID.Boat ? "splash" : "pickup");
			go.AddComponent<Rigidbody>();
			Box(go, 1, 2, 3);
			GameObject body = Node("Body", go, 0, 0, 0);
			body.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Blank();
			Vehicle vehicle = go.AddComponent<Vehicle>();
			vehicle.id = id;
			// Every ID except Boat counts as a land vehicle and gets the land player, with a 0.5
			// retrigger threshold.
			vehicle.isLandVehicle = id != EntityID.Boat;
			vehicle.animation = animation;
			vehicle.wheelBones = new Transform[0];
			vehicle.pimpIndex = pimpIndex;
			vehicle.defaultTexture = new Texture();
			vehicle.pimpedTexture = new Texture();
			vehicle.backgroundMusic = new AudioClip();
			vehicle.backgroundMusic.name = id.ToString();
			if(vehicle.isLandVehicle)
			{
				LandVehiclePickupAnimationPlayer player = go.AddComponent<LandVehiclePickupAnimationPlayer>();
				player.pickupAnimation = "pickup";
				player.pickupAnimationMixBone = body.transform;
				player.pickupAnimationRetriggerThreshold = 0.5f;
				vehicle.pickupAnimationPlayer = player;
			}
			else
			{
				BoatPickupAnimationPlayer player = go.AddComponent<BoatPickupAnimationPlayer>();
				player.pickupAnimation = "splash";
				player.pickupAnimationMixBone = body.transform;
				vehicle.pickupAnimationPlayer = player;
			}
			vehicle.pickupAnimationPlayer.playPickupAnimation = true;
			vehicle.pickupAnimationPlayer.animation = animation;
			// The root has its own zero-duration EffectPlayer, besides the Transform (1 s) and
			// Pickup (0.5 s) effect children.
			go.AddComponent<EffectPlayer>().duration = 0;
			Effect(go, "Transform", 1f, true);
			Effect(go, "Pickup", 0.5f, true);
			if(id == EntityID.FireTruck)
			{
				WaterTurret turret = go.AddComponent<WaterTurret>();
				// Only the fire truck gets a turret: the yaw node 2 up under Body, the pitch node
				// 0.3 up under yaw, and the nozzle 1 forward under pitch, each offset as a local
				// position.
				turret.yawBone = Node("TurretYaw", body, 0, 2, 0).transform;
				turret.pitchBone = Node("TurretPitch", turret.yawBone.gameObject, 0, 0.3f, 0).transform;
				turret.nozzle = Node("Nozzle", turret.pitchBone.gameObject, 0, 0, 1).transform;
			}
		});
	}

	/// <summary>
	/// A land environment's chunk and its transitions: the way to the sea ends flat, starts the bonus
	/// stage and turns the vehicle into the boat; the way back rises from the sea and turns it back.
	/// </summary>
	static void RegisterLand(EntityID id, EntityID toSea, EntityID fromSea, Color fog)
	{
		RegisterChunk(id, true, false, Utils.AnimationCurveType.Full, null);
		RegisterChunk(toSea, false, true, Utils.AnimationCurveType.FadeOut, go =>
		{
			// Both entries fire at z 5. The way out sets a fixed blue fog of density 0.002; the
			// way back sets the land's own fog at 0.004.
			Look(Zone(go, "Entry", 5, "OnChunkEntered", "OnChangeBackground"), new Color(0.5f, 0.7f, 0.9f), 0.002f);
			// The shore is 60 % along on the way out (z 150) and 40 % along on the way back (z
			// 100).
			Zone(go, "Shore", ChunkLength * 0.6f, "SwitchToBoat", "OnStartBonusStage");
		});
		RegisterChunk(fromSea, false, true, Utils.AnimationCurveType.FadeIn, go =>
		{
			Look(Zone(go, "Entry", 5, "OnChunkEntered", "OnChangeBackground"), fog, 0.004f);
			Zone(go, "Shore", ChunkLength * 0.4f, "SwitchToTruck");
		});
	}

	static void RegisterChunk(EntityID id, bool isLand, bool isTransition, Utils.AnimationCurveType curve, Action<GameObject> zones)
	{
		Register(id, go =>
		{
			Chunk chunk = go.AddComponent<Chunk>();
			chunk.id = id;
			chunk.isLandChunk = isLand;
			chunk.isTransition = isTransition;
			chunk.deformationCurveType = curve;
			// The anchor sits at z = ChunkLength, the same z as the last pair of ground vertices.
			chunk.nextChunkAnchor = Node("NextChunkAnchor", go, 0, 0, ChunkLength).transform;
			Vector3[] vertices = new Vector3[22];
			for(int i = 0; i < vertices.Length; i++)
			{
				// Vertices come in left/right pairs 16 apart (x -8 and 8), one pair every
				// ChunkLength / 10 = 25 along z. For example, i = 5 gives (8, 0, 50), and the last
				// pair, i = 20 and 21, lies at z 250.
				vertices[i] = new Vector3(i % 2 == 0 ? -8 : 8, 0, (i / 2) * ChunkLength / 10);
			}
			Mesh mesh = new Mesh();
			mesh.vertices = vertices;
			Node("Ground", go, 0, 0, 0).AddComponent<MeshFilter>().sharedMesh = mesh;
			// Only the transitions pass a zones action; the plain land chunks and the sea pass
			// null.
			if(zones != null) zones(go);
		});
	}

	static GameObject Zone(GameObject chunk, string name, float z, params string[] messages)
	{
		GameObject go = Node(name, chunk, 0, 0, z);
		// Each zone is 40 wide, wider than the 16-wide ground, 20 high and 10 deep along z.
		Box(go, 40, 20, 10);
		go.AddComponent<TriggerZone>().messagesOnTrigger = messages;
		return go;
	}

	static void Look(GameObject zone, Color fog, float density)
	{
		BackgroundEffectTarget look = zone.AddComponent<BackgroundEffectTarget>();
		look.texture = new Texture();
		look.fogColor = fog;
		look.fogDensity = density;
	}

	static T AddPickup<T>(GameObject go, EntityID id, EntityID correctVehicle, int points, params string[] messages) where T : Pickup
	{
		// Every pickup kind is a ChunkChild with a 1 × 2 × 4 trigger and no hit effects until a
		// caller replaces hitByEffects.
		go.AddComponent<ChunkChild>();
		Box(go, 1, 2, 4);
		T pickup = go.AddComponent<T>();
		pickup.id = id;
		pickup.correctVehicle = correctVehicle;
		pickup.points = points;
		pickup.messagesOnPickup = messages;
		pickup.hitByEffects = new Pickup.EntityIDEffectNamePair[0];
		return pickup;
	}

	static void RegisterTraffic(EntityID id)
	{
		Register(id, go =>
		{
			// Traffic is an obstacle pickup with no correct vehicle and no points. The ballerina
			// moves at 2; all other traffic moves at 15.
			AddPickup<ObstaclePickup>(go, id, EntityID.None, 0, "OnObstaclePickup");
			go.AddComponent<Traffic>().speed = id == EntityID.Ballerina ? 2 : 15;
			if(id == EntityID.Ballerina)
			{
				GameObject dancer = Node("Dancer", go, 0, 1, 0);
				Animated(dancer, "dance");
				dancer.AddComponent<SinY>().amount = 0.2f;
				dancer.AddComponent<SkinnedMeshRenderer>().sharedMaterial = Blank();
				dancer.AddComponent<Twirly>();
				go.AddComponent<PickupAnimationRandomnessDeluxe>();
			}
		});
	}

	static void RegisterPickup(EntityID id)
	{
		// The vehicle is the pickup's enum name with every "Pickup" removed, so "XPickup" maps to
		// X. A name that matches no EntityID makes Enum.Parse throw here, at registration, before
		// Register runs.
		EntityID vehicle = (EntityID)Enum.Parse(typeof(EntityID), id.ToString().Replace("Pickup", ""));
		Register(id, go =>
		{
			ObstaclePickup pickup = AddPickup<ObstaclePickup>(go, id, vehicle, 10, "OnObstaclePickup");
			Pickup.EntityIDEffectNamePair pair = new Pickup.EntityIDEffectNamePair();
			pair.entityID = vehicle;
			// This name must equal the inactive "Collected" effect child made below.
			pair.effectName = "Collected";
			pickup.hitByEffects = new Pickup.EntityIDEffectNamePair[] { pair };
			Effect(go, "Collected", 0.5f, false);
			ParticleSystem glow = Particles(go, "Glow");
			glow.gameObject.AddComponent<Renderer>();
			pickup.glowEffect = glow;
			if(vehicle == EntityID.Boat)
			{
				pickup.hideEffectPlayer = Effect(go, "Sink", 1f, false);
			}
			Animated(Node("Model", go, 0, 0, 0), "bob");
			go.AddComponent<PickupAnimationRandomnessDeluxe>();
		});
	}

	static void RegisterClickup(EntityID id, EntityID vehicle)
	{
		Register(id, go =>
		{
			// Clickups give 25 points and no messages. Any vehicle other than FireTruck gets the
			// bus target, whose Happy node starts hidden.
			AddPickup<Clickup>(go, id, vehicle, 25);
			if(vehicle == EntityID.FireTruck)
			{
				FireTruckTarget target = go.AddComponent<FireTruckTarget>();
				target.fire = Particles(go, "Fire");
				target.water = Particles(go, "Water");
			}
			else
			{
				BusTarget target = go.AddComponent<BusTarget>();
				target.waiting = Node("Waiting", go, 0, 0, 0);
				target.happy = Node("Happy", go, 0, 0, 0);
				target.happy.AddComponent<SinY>().amount = 0.3f;
				target.happy.SetActive(false);
			}
		});
	}

	static void RegisterTransformer(EntityID id, EntityID vehicle)
	{
		Register(id, go =>
		{
			// A transformer gives 50 points and turns the player into the same vehicle it counts
			// as correct for.
			AddPickup<TransformerPickup>(go, id, vehicle, 50, "OnTransformerPickup").transformToVehicle = vehicle;
			GameObject model = Node("Model", go, 0, 1, 0);
			model.AddComponent<AutoTransform>();
			model.AddComponent<SinY>().amount = 0.2f;
		});
	}
}
