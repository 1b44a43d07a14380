/*
 * Streams a line of chunks in front of the player and retires them behind. InitializeRoutine
 * returns every chunk to the pool, clears the queue, warms up the starting environment, and only
 * then starts four looping coroutines that share the chunks and buildQueue lists. AddChunkRoutine
 * queues chunk IDs from the current environment, BuildQueue turns them in order into placed,
 * deformed chunks, RemoveChunkRoutine returns the oldest chunk once it is invisible, and
 * UnloadEnvironmentLoop frees an environment's resources once none of its IDs are built or queued.
 * ChangeEnvironment alternates between the sea and a land environment drawn from a deck, queuing a
 * transition chunk between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WorldBuilder : MonoBehaviour 
{
	/// <summary>
	/// Target count of built plus queued chunks kept by AddChunkRoutine; InitializeRoutine waits
	/// until this many chunks are built.
	/// </summary>
	public int simultaniousChunks = 3;
	public Vector2 deformation = Vector2.zero;
	public float frequency = 0.01f;
	public bool useSpawnTemplates = true;
	
	/// <summary>
	/// The same noise and deformation are passed to Deform, AddPickups and GroundAtDistance.
	/// </summary>
	private Perlin perlin;
	
	/// <summary>
	/// Chunk the next one is attached to; null means the next built chunk starts a new line.
	/// </summary>
	private Chunk lastChunk;
	/// <summary>
	/// Set while BuildQueue works on a chunk not yet in chunks, so InitializeRoutine can return it
	/// to the pool after stopping the loop mid-build.
	/// </summary>
	private Chunk chunkInBuild;
	
	private List<EntityID> buildQueue = new List<EntityID>();
	private List<Chunk> chunks = new List<Chunk>();
	/// <summary>
	/// Entries are handled oldest first, and an environment is added again each time it is
	/// initialized.
	/// </summary>
	private List<Environment> environmentsToUnload = new List<Environment>();
	
	private Deck<Environment> landEnvironmentDeck;
		
	public Pool pool;
	public Game game;
	
	public Environment startEnvironment;
	public Environment seaEnvironment;
	public Environment[] landEnvironments;
	
	public Environment currentEnvironment { get; private set; }
	
	public bool overrideStartEnvironment = false;
	public int overrideIndex = 0;
	
	void Awake()
	{
		perlin = new Perlin(frequency, 1, 1, 2);
		
		InitializeDecks();
	}
	
	void InitializeDecks()
	{
		landEnvironmentDeck = new Deck<Environment>(landEnvironments);
		startEnvironment.InitializeDeck();
		seaEnvironment.InitializeDeck();
		
		for(int i = 0; i < landEnvironments.Length; i++)
		{	
			landEnvironments[i].InitializeDeck();
		}
	}
	
	public Coroutine Initialize()
	{
		return StartCoroutine("InitializeRoutine");
	}
	
	IEnumerator InitializeRoutine()
	{
		// Name strings are needed because the loops were started by name.
		StopCoroutine("BuildQueue");
		StopCoroutine("UnloadEnvironmentLoop");
		StopCoroutine("RemoveChunkRoutine");
		StopCoroutine("AddChunkRoutine");
	
		yield return new WaitForEndOfFrame();
			
		while(chunks.Count != 0)
		{
			RemoveChunk(Utils.DequeueFromList<Chunk>(chunks));
		}
		// The chunk the stopped BuildQueue was halfway through, and the IDs queued for the old
		// world, go too.
		if(chunkInBuild != null) RemoveChunk(chunkInBuild);
		chunkInBuild = null;
		buildQueue.Clear();
		
		lastChunk = null;
		currentEnvironment = null;
	
		// overrideIndex must be a valid index into landEnvironments.
		if(overrideStartEnvironment)
		{
			yield return StartCoroutine(InitializeEnvironment(landEnvironments[overrideIndex]));
		}
		else
		{
			yield return StartCoroutine(InitializeEnvironment(startEnvironment));
		}
				
		yield return new WaitForEndOfFrame();
		
		// Started only after an environment is current, because AddChunkRoutine reads
		// currentEnvironment at once.
		StartCoroutine("AddChunkRoutine");
		StartCoroutine("RemoveChunkRoutine");
		StartCoroutine("UnloadEnvironmentLoop");
		StartCoroutine("BuildQueue");
		
		while(chunks.Count < simultaniousChunks)
		{
			yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator BuildQueue()
	{
		while(true)
		{
			while(buildQueue.Count == 0) yield return new WaitForEndOfFrame();
			
			EntityID chunkID = Utils.DequeueFromList<EntityID>(buildQueue);
			Chunk c = pool.GetAsComponent<Chunk>(chunkID);
			chunkInBuild = c;
				
			if(lastChunk == null) 
			{
				c.transform.parent = transform;
				// Places the first chunk back along z by its anchor's local z; with identity
				// rotation and unit scale, an anchor at local z 40 puts the chunk at z -40 and the
				// anchor at z 0.
				c.transform.position = c.nextChunkAnchor.localPosition.z * Vector3.back;
				c.transform.rotation = Quaternion.identity;			
			}
			else
			{
				c.transform.parent = transform;
				c.transform.position = lastChunk.nextChunkAnchor.position;
				c.transform.rotation = lastChunk.nextChunkAnchor.rotation;
			}			
			
			// Captured before the yields, so pickups use the environment current when the build
			// began even if ChangeEnvironment switches during Deform.
			Environment chunkEnvironment = currentEnvironment;
			
			bool spawnSeaPickups = game.spawnSeaPickups;
				
			c.ClearChildren();
			
			yield return c.Deform(perlin, deformation, c.transform.position.z);
				
			// Transition chunks get no pickups; sea chunks get them only when the game allowed sea
			// pickups at build start.
			if(c.isTransition == false && useSpawnTemplates) 
			{
				if((c.isLandChunk == false && spawnSeaPickups) || c.isLandChunk) 
				{
					yield return c.AddPickups(perlin, deformation, chunkEnvironment);
				}
			}
			
			// Added only when fully built, so RemoveChunkRoutine and ChunkAtDistance never see a
			// half-built chunk.
			chunks.Add(c);
			lastChunk = c;
			chunkInBuild = null;
			
			if(c.isLandChunk) SendMessageUpwards("OnLandChunkAdded");
			
			yield return new WaitForEndOfFrame();
		}
	}
	
	public Coroutine ChangeEnvironment()
	{
		return StartCoroutine(ChangeEnvironmentRoutine());
	}
	
	IEnumerator ChangeEnvironmentRoutine()
	{
		// Does nothing before an environment has been initialized.
		if(currentEnvironment == null) yield break;
		
		if(currentEnvironment == seaEnvironment)
		{
			yield return StartCoroutine(InitializeEnvironment(landEnvironmentDeck.Pull()));
			
			buildQueue.Add(currentEnvironment.transitionFromSeaChunk);
			buildQueue.Add(currentEnvironment.randomChunkID);
		}
		else
		{
			// Read before the switch, because the transition to sea belongs to the land environment
			// being left; queued after it, so the top-up can't queue land chunks behind it.
			EntityID transitionToSeaChunk = currentEnvironment.transitionToSeaChunk;
			yield return StartCoroutine(InitializeEnvironment(seaEnvironment));
			
			buildQueue.Add(transitionToSeaChunk);
			buildQueue.Add(currentEnvironment.randomChunkID);
		}
	}
	
	IEnumerator InitializeEnvironment(Environment environment)
	{
		// The environment's chunk resources are warmed up before it becomes current, so BuildQueue
		// can take its IDs from the pool.
		yield return pool.WarmupFromResources(0, EntityIDSubsets.GetResourcePaths(environment.chunkIDs));
		
		if(environment.transitionToSeaChunk != EntityID.None)
		{
			yield return pool.WarmupFromResources(0, new string[] { EntityIDSubsets.GetResourcePath(environment.transitionToSeaChunk) });
		}
		
		if(environment.transitionFromSeaChunk != EntityID.None)
		{
			yield return pool.WarmupFromResources(0, new string[] { EntityIDSubsets.GetResourcePath(environment.transitionFromSeaChunk) });
		}
		
		environmentsToUnload.Add(environment);	
		currentEnvironment = environment;
	}
	
	IEnumerator UnloadEnvironmentLoop()
	{
		while(true)
		{
			yield return new WaitForSeconds(1);
			
			if(environmentsToUnload.Count == 0) continue;
			
			// Only the oldest entry is checked; later ones wait until it has been unloaded.
			Environment environmentToUnload = environmentsToUnload[0];
			
			int usedChunks = 0;
			
			for(int i = 0; i < environmentToUnload.chunkIDs.Length; i++)
			{
				EntityID id = environmentToUnload.chunkIDs[i];
				
				for(int n = 0; n < chunks.Count; n++)
				{
					Chunk chunk = chunks[n];
					if(chunk.id == id) usedChunks ++;
				}
				
				for(int n = 0; n < buildQueue.Count; n++)
				{
					if(buildQueue[n] == id) usedChunks ++;
				}
			}
			
			if(usedChunks == 0)
			{
				yield return pool.Unload(environmentToUnload.chunkIDs);
				environmentsToUnload.RemoveAt(0);
			}
		}
	}
	
	IEnumerator AddChunkRoutine()
	{
		while(true)
		{
			// With a target of 3, two built and one queued chunk make 3 and the loop waits; once
			// one is removed, another ID is queued.
			buildQueue.Add(currentEnvironment.randomChunkID);
				
			while(chunks.Count + buildQueue.Count >= simultaniousChunks) yield return new WaitForEndOfFrame();
		}
	}
	
	IEnumerator RemoveChunkRoutine()
	{
		while(true)
		{
			// At most one chunk, the oldest, is removed per half-second tick.
			yield return new WaitForSeconds(0.5f);
			
			if(chunks.Count == 0) continue;
			
			if(chunks[0].isVisible == false)
			{
				Chunk chunk = chunks[0];
				chunks.RemoveAt(0);
				RemoveChunk(chunk);
			}
		}
	}
		
	void RemoveChunk(Chunk chunk)
	{
		chunk.ClearChildren();
		chunk.GetComponent<PooledPrefab>().ReturnToPool();
	}
	
	public void BroadcastHideInActiveSeaChunks()
	{
		for(int i = 0; i < chunks.Count; i ++)
		{
			Chunk chunk = chunks[i];
			if(chunk.isLandChunk == false) chunk.BroadcastMessage("Hide", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public Chunk ChunkAtDistance(float distance)
	{
		// Bounds are inclusive, so at a shared edge the earlier chunk in the list is returned.
		foreach(Chunk chunk in chunks) if(distance >= chunk.transform.position.z && distance <= chunk.nextChunkAnchor.position.z) return chunk;
		return null;
	}
	
	public Vector3 GroundAtDistance(float distance)
	{
		Chunk chunk = ChunkAtDistance(distance);
		if(chunk != null) return chunk.GroundAtDistance(perlin, distance, deformation);
		// Zero is returned when no chunk covers the distance.
		return Vector3.zero;
	}
}
