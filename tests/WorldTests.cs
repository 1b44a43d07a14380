/*
 * Exercises the Game level's world systems: the pool of instances, Perlin noise, chunk building by
 * WorldBuilder, traffic movement and clickup scoring. LoadGame loads a fresh Game level.
 * BuildWorld initializes the builder and waits for the chunk 1.5 chunk lengths ahead. The tests
 * read ground heights back through GroundAtDistance and compare them with chunk meshes and object
 * positions. Each test works on its own newly loaded world.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
	// The Game level as the player lays it out, before a run starts.
	static Game LoadGame()
	{
		Harness.NewWorld();
		Application.LoadLevel("Game");
		Engine.Step();
		// Returns the first Game in the loaded level. The as-cast yields null if there is none.
		return UnityEngine.Object.FindObjectOfType(typeof(Game)) as Game;
	}

	static Chunk BuildWorld(Game game)
	{
		game.worldBuilder.Initialize();
		// Distance 1.5 * ChunkLength falls in the middle of the second chunk. The first test
		// confirms that this chunk starts at z = ChunkLength.
		Assert.True(Engine.RunUntil(() => game.worldBuilder.ChunkAtDistance(Levels.ChunkLength * 1.5f) != null));
		return game.worldBuilder.ChunkAtDistance(Levels.ChunkLength * 1.5f);
	}

	[Fact]
	public void PoolHandsOutTakesBackAndReusesInstancesWithOnLeavePool()
	{
		Pool pool = LoadGame().pool;
		// Warms one GarbageTruckPickup instance, which must appear as an inactive child of the
		// pool.
		pool.WarmupFromResources(1, new[] { "Pickups/GarbageTruckPickup" });
		Assert.True(Engine.RunUntil(() => pool.transform.childCount == 1));
		Assert.False(pool.transform.GetChild(0).gameObject.activeSelf);

		// The first Get hands out the warmed child and activates it. A second Get while that one
		// is out must make a new instance.
		ObstaclePickup first = pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup);
		Assert.Same(pool.transform.GetChild(0).gameObject, first.gameObject);
		Assert.True(first.gameObject.activeSelf);
		Assert.NotSame(first, pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup));

		GameObject effect = first.transform.FindChild("Collected").gameObject;
		effect.SetActive(true);
		first.GetComponent<PooledPrefab>().ReturnToPool();
		// The instance is returned twice. The next Get reuses it with its "Collected" child
		// switched off, and the Get after that is a different instance, so the double return did
		// not queue it twice.
		first.GetComponent<PooledPrefab>().ReturnToPool();
		Assert.False(first.gameObject.activeSelf);
		Assert.Same(first, pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup));
		Assert.False(effect.activeSelf);
		Assert.NotSame(first, pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup));
	}

	[Fact]
	public void PerlinIsDeterministicAndBoundedByItsAmplitude()
	{
		// Two Perlin objects with the same arguments must agree at every sample. Values stay
		// within ±3 and span more than 2.
		Perlin a = new Perlin(0.01, 3, 0.5, 4), b = new Perlin(0.01, 3, 0.5, 4);
		double min = 0, max = 0;
		// Samples every 3.7 units across [-2000, 2000), about 1081 points.
		for(double x = -2000; x < 2000; x += 3.7)
		{
			double value = a.Function(x);
			Assert.Equal(value, b.Function(x));
			Assert.InRange(value, -3, 3);
			min = Math.Min(min, value);
			max = Math.Max(max, value);
		}
		Assert.True(max - min > 2);
	}

	[Fact]
	public void ChunksFromThePrefabsCarryTemplatePickupsOnTheirDeformedGround()
	{
		Game game = LoadGame();
		Chunk chunk = BuildWorld(game);
		float z = chunk.transform.position.z;
		Assert.Equal(Levels.ChunkLength, z, 3);
		Vector3[] vertices = chunk.GetComponentInChildren<MeshFilter>().mesh.vertices;
		// The middle vertex of the chunk mesh must be off zero and match the builder's ground
		// height at the chunk start plus the vertex's local z.
		Vector3 vertex = vertices[vertices.Length / 2];
		Assert.NotEqual(0, vertex.y, 3);
		Assert.Equal(game.worldBuilder.GroundAtDistance(z + vertex.z).y, vertex.y, 3);

		ChunkChild[] children = chunk.GetComponentsInChildren<ChunkChild>();
		Assert.NotEmpty(children);
		foreach(ChunkChild child in children)
		{
			SpawnTemplate template = Engine.Find(child.templateName).GetComponent<SpawnTemplate>();
			Vector3 position = child.transform.position;
			Vector3 ground = game.worldBuilder.GroundAtDistance(position.z);
			Assert.Equal(ground.y, position.y, 3);
			// Each spawned child must match one template container. Its x is taken relative to the
			// ground's x, and its z relative to the chunk start, modulo the template length.
			Assert.Contains(template.containers, c => Mathf.Abs(c.transform.localPosition.x - (position.x - ground.x)) < 0.01f
				&& Mathf.Abs(c.transform.localPosition.z - (position.z - z) % template.length) < 0.01f);
		}

		// Built again with chunks queued and one halfway, the world holds only registered start chunks.
		WorldBuilder builder = game.worldBuilder;
		// With 1000 chunks before the switch, only Highway chunks are expected during the
		// rebuilds.
		builder.startEnvironment.chunksBeforeSwitch = 1000;
		void RebuildWhileBuilding()
		{
			// Each call raises simultaniousChunks by 2 and steps once, so Initialize runs while
			// new chunks are still being built. Three seconds later every live chunk must be
			// Highway and must be the chunk found 1 unit inside its own start.
			builder.simultaniousChunks += 2;
			Engine.Step();
			builder.Initialize();
			Engine.RunSeconds(3);
			Chunk[] live = builder.GetComponentsInChildren<Chunk>();
			Assert.NotEmpty(live);
			Assert.All(live, c => Assert.True(c.id == EntityID.Highway && builder.ChunkAtDistance(c.transform.position.z + 1) == c, c.id + " at " + c.transform.position.z));
		}
		RebuildWhileBuilding();

		// Short of chunks while a sea of two chunk kinds warms up, the land is topped up before its transition, not after it.
		builder.seaEnvironment.chunkIDs = new[] { EntityID.Sea, EntityID.Sea };
		// The chunk limit is set to the current count plus two, so the builder is short of chunks
		// when the sea environment starts.
		builder.simultaniousChunks = builder.GetComponentsInChildren<Chunk>().Length + 2;
		builder.ChangeEnvironment();
		Assert.True(Engine.RunUntil(() => Array.Exists(builder.GetComponentsInChildren<Chunk>(), c => c.id == EntityID.Sea)));
		Chunk[] built = builder.GetComponentsInChildren<Chunk>();
		// Sorted by z, every chunk after the first HighwayToSea must be Sea. SkipWhile stops at
		// the transition and Skip(1) drops it.
		Array.Sort(built, (a, b) => a.transform.position.z.CompareTo(b.transform.position.z));
		Assert.All(built.SkipWhile(c => c.id != EntityID.HighwayToSea).Skip(1), c => Assert.Equal(EntityID.Sea, c.id));
		RebuildWhileBuilding();
	}

	[Fact]
	public void TrafficDrivesItsLaneOnTheGroundOnceThePlayerNears()
	{
		Game game = LoadGame();
		Chunk chunk = BuildWorld(game);
		WorldBuilder builder = game.worldBuilder;
		// A Perlin built from the builder's frequency, passed with its deformation, lets
		// Chunk.GroundAtDistance give the starting ground point.
		Perlin perlin = new Perlin(builder.frequency, 1, 1, 2);
		Transform player = new GameObject("Near").transform;
		Traffic traffic = game.pool.GetAsComponent<Traffic>(EntityID.OnRoadVehicle01);
		float z = chunk.transform.position.z;
		// The vehicle starts at z + 20 and 1.5 units right of the ground. The 50 and 1.5 passed to
		// Travel match the end offset and the lane offset asserted below.
		traffic.transform.position = chunk.GroundAtDistance(perlin, z + 20, builder.deformation) + Vector3.right * 1.5f;
		traffic.Travel(chunk, perlin, builder.deformation, 0, 50, 1.5f, player);
		Engine.Step(30);
		// With the player object still at the origin, 30 steps leave the vehicle where it was
		// placed.
		Assert.Equal(z + 20, traffic.transform.position.z, 3);

		// Moving the player to 40 units before the chunk starts the drive. Thirty steps later the
		// vehicle is 25 to 30 units in, on the ground height, 1.5 right of the ground's x, and it
		// ends at z + 50.
		player.position = new Vector3(0, 0, z - 40);
		Engine.Step(30);
		Vector3 position = traffic.transform.position;
		Assert.InRange(position.z, z + 25, z + 30);
		Vector3 ground = builder.GroundAtDistance(position.z);
		Assert.Equal(ground.x + 1.5f, position.x, 3);
		Assert.Equal(ground.y, position.y, 3);
		Engine.RunSeconds(5);
		Assert.Equal(z + 50, traffic.transform.position.z, 3);
	}

	[Fact]
	public void AClickupCountsOneTapPerUseOfTheRightVehicleAndTheFireGoesOut()
	{
		Game game = LoadGame();
		Pool pool = game.pool;
		Clickup clickup = pool.GetAsComponent<Clickup>(EntityID.FireTruckClickup);
		clickup.transform.parent = game.worldBuilder.transform;
		FireTruckTarget target = clickup.GetComponent<FireTruckTarget>();
		Engine.Step();
		// A tap as the truck is not taken and does not use the fire up.
		game.vehicleTransformer.TransformTo(EntityID.Truck, true);
		Player.Click(clickup.gameObject);
		Assert.Equal(0, game.scorekeeper.currentPoints);
		game.vehicleTransformer.TransformTo(EntityID.FireTruck, true);
		Player.Click(clickup.gameObject);
		Player.Click(clickup.gameObject);
		// Two taps as the fire truck score the clickup's points only once, and the fire stops
		// within a second.
		Assert.Equal(clickup.points, game.scorekeeper.currentPoints);
		Engine.RunSeconds(1);
		Assert.False(target.fire.isPlaying);

		clickup.GetComponent<PooledPrefab>().ReturnToPool();
		// After ReturnToPool the pool hands back the same clickup with its fire playing again. One
		// more tap adds the points a second time.
		Assert.Same(clickup, pool.GetAsComponent<Clickup>(EntityID.FireTruckClickup));
		clickup.transform.parent = game.worldBuilder.transform;
		Assert.True(target.fire.isPlaying);
		Player.Click(clickup.gameObject);
		Assert.Equal(2 * clickup.points, game.scorekeeper.currentPoints);
	}
}
