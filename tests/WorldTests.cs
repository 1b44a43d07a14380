using System;
using UnityEngine;
using Xunit;

public class WorldTests
{
	class ClickupListener : MonoBehaviour
	{
		public int taps;
		void OnClickup(Clickup clickup) { taps++; }
	}

	static WorldBuilder builder;
	static Transform player;

	// A camera, a resting Game with a pool and lanes, and a WorldBuilder with the prefabs' environments.
	static void LoadWorld()
	{
		Harness.NewWorld();
		Application.RegisterLevel("WorldTest", () =>
		{
			GameObject camera = new GameObject("Camera");
			camera.tag = "GameCamera";
			camera.AddComponent<Camera>();
			GameObject root = new GameObject("Game");
			Game game = root.AddComponent<Game>();
			game.enabled = false;
			game.pool = new GameObject("Pool").AddComponent<Pool>();
			game.pool.transform.parent = root.transform;
			game.vehicleTransformer = root.AddComponent<VehicleTransformer>();
			game.vehicleTransformer.enabled = false;
			Lanes lanes = root.AddComponent<Lanes>();
			player = new GameObject("Player").transform;
			game.followLane = player.gameObject.AddComponent<FollowLane>();
			game.followLane.enabled = false;
			builder = new GameObject("WorldBuilder").AddComponent<WorldBuilder>();
			builder.transform.parent = root.transform;
			builder.pool = game.pool;
			builder.game = game;
			builder.deformation = new Vector2(20, 10);
			game.worldBuilder = builder;
			Levels.LayOutEnvironments(builder, lanes);
		});
		Application.LoadLevel("WorldTest");
		Engine.Step();
	}

	[Fact]
	public void PoolHandsOutTakesBackAndReusesInstancesWithOnLeavePool()
	{
		LoadWorld();
		Pool pool = UnityEngine.Object.FindObjectOfType(typeof(Pool)) as Pool;
		pool.WarmupFromResources(1, new[] { "Pickups/GarbageTruckPickup" });
		Assert.True(Engine.RunUntil(() => pool.transform.childCount == 1));
		Assert.False(pool.transform.GetChild(0).gameObject.activeSelf);

		ObstaclePickup first = pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup);
		Assert.Same(pool.transform.GetChild(0).gameObject, first.gameObject);
		Assert.True(first.gameObject.activeSelf);
		ObstaclePickup second = pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup);
		Assert.NotSame(first, second);

		GameObject effect = first.transform.FindChild("Collected").gameObject;
		effect.SetActive(true);
		first.GetComponent<PooledPrefab>().ReturnToPool();
		first.GetComponent<PooledPrefab>().ReturnToPool();
		Assert.False(first.gameObject.activeSelf);
		Assert.Same(first, pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup));
		Assert.False(effect.activeSelf);
		Assert.NotSame(first, pool.GetAsComponent<ObstaclePickup>(EntityID.GarbageTruckPickup));
	}

	[Fact]
	public void PerlinIsDeterministicAndBoundedByItsAmplitude()
	{
		Perlin a = new Perlin(0.01, 3, 0.5, 4), b = new Perlin(0.01, 3, 0.5, 4);
		double min = 0, max = 0;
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
		LoadWorld();
		builder.Initialize();
		Assert.True(Engine.RunUntil(() => builder.ChunkAtDistance(150) != null));
		Chunk chunk = builder.ChunkAtDistance(150);
		Assert.Equal(100, chunk.transform.position.z, 3);

		Vector3[] vertices = chunk.GetComponentInChildren<MeshFilter>().mesh.vertices;
		Vector3 vertex = vertices[vertices.Length / 2];
		Assert.Equal(builder.GroundAtDistance(100 + vertex.z).y, vertex.y, 3);

		ChunkChild[] children = chunk.GetComponentsInChildren<ChunkChild>();
		Assert.NotEmpty(children);
		bool raised = false;
		foreach(ChunkChild child in children)
		{
			Assert.StartsWith("Land", child.templateName);
			Vector3 position = child.transform.position;
			Vector3 ground = builder.GroundAtDistance(position.z);
			Assert.Equal(ground.y, position.y, 3);
			Assert.Contains(Math.Round(position.x - ground.x, 2), new[] { -4.5, -1.5, 0, 1.5, 4.5 });
			raised |= Math.Abs(position.y) > 0.01f;
		}
		Assert.True(raised);
	}

	[Fact]
	public void TrafficDrivesItsLaneOnTheGroundOnceThePlayerNears()
	{
		LoadWorld();
		builder.Initialize();
		Assert.True(Engine.RunUntil(() => builder.ChunkAtDistance(150) != null));
		Chunk chunk = builder.ChunkAtDistance(150);
		Perlin perlin = new Perlin(builder.frequency, 1, 1, 2);
		Traffic traffic = builder.game.pool.GetAsComponent<Traffic>(EntityID.OnRoadVehicle01);
		traffic.transform.position = chunk.GroundAtDistance(perlin, 120, builder.deformation) + Vector3.right * 1.5f;
		traffic.Travel(chunk, perlin, builder.deformation, 0, 50, 1.5f, player);
		Engine.Step(30);
		Assert.Equal(120, traffic.transform.position.z, 3);

		player.position = new Vector3(0, 0, 60);
		Engine.Step(30);
		Vector3 position = traffic.transform.position;
		Assert.InRange(position.z, 125, 130);
		Vector3 ground = builder.GroundAtDistance(position.z);
		Assert.Equal(ground.x + 1.5f, position.x, 3);
		Assert.Equal(ground.y, position.y, 3);
		Engine.RunSeconds(5);
		Assert.Equal(150, traffic.transform.position.z, 3);
	}

	[Fact]
	public void AClickupCountsOneTapPerUseAndTheFireGoesOut()
	{
		LoadWorld();
		Pool pool = builder.game.pool;
		ClickupListener listener = builder.gameObject.AddComponent<ClickupListener>();
		Clickup clickup = pool.GetAsComponent<Clickup>(EntityID.FireTruckClickup);
		clickup.transform.parent = builder.transform;
		Player.Click(clickup.gameObject);
		Player.Click(clickup.gameObject);
		Assert.Equal(1, listener.taps);

		FireTruckTarget target = clickup.GetComponent<FireTruckTarget>();
		Assert.True(target.fire.isPlaying);
		target.ShotAtFromPosition(player);
		Engine.RunSeconds(1);
		Assert.False(target.fire.isPlaying);

		clickup.GetComponent<PooledPrefab>().ReturnToPool();
		Assert.Same(clickup, pool.GetAsComponent<Clickup>(EntityID.FireTruckClickup));
		clickup.transform.parent = builder.transform;
		Assert.True(target.fire.isPlaying);
		Player.Click(clickup.gameObject);
		Assert.Equal(2, listener.taps);
	}
}
