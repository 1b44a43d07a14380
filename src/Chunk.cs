/*
 * Builds and maintains one stretch of track. Awake caches each child mesh's original vertices.
 * Deform bends those meshes along a Perlin-driven ground curve, and AddPickups lays spawn
 * templates along the chunk and places pooled children on that same curve. Both jobs run as
 * coroutines that yield every few hundred vertices or few dozen spawns, spreading the work over
 * frames. GroundAtDistance is the mapping from world z to ground offset that both jobs share, so
 * bent meshes and spawned objects line up. Spawned children are kept in a list and returned to the
 * pool through RemoveChild or ClearChildren.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chunk : MonoBehaviour
{
	private MeshFilter[] meshFilters;
	private Camera gameCamera;
	private Game game;
	
	new public Transform transform { get; private set; }
	public EntityID id;
	public Transform nextChunkAnchor;
	private AnimationCurve deformationCurve;
	public Utils.AnimationCurveType deformationCurveType;
	public bool isTransition;
	public bool isLandChunk;
	public bool deform = true;
	
	private List<ChunkChild> children = new List<ChunkChild>();
	/// <summary>
	/// Keyed by mesh instance, these hold the undeformed vertices so every Deform starts from the
	/// original shape instead of stacking offsets.
	/// </summary>
	private Dictionary<Mesh, Vector3[]> originalVertices = new Dictionary<Mesh, Vector3[]>();
	

	void Awake()
	{
		deformationCurve = Utils.GetAnimationCurve(deformationCurveType);
		gameCamera = GameObject.FindWithTag("GameCamera").GetComponent<Camera>();
		transform = GetComponent<Transform>();
		meshFilters = GetComponentsInChildren<MeshFilter>(true);
		game = (Game)FindObjectOfType(typeof(Game));
		
		foreach(MeshFilter meshFilter in meshFilters)
		{
			originalVertices[meshFilter.mesh] = meshFilter.mesh.vertices;
		}
	}
	
	/// <summary>
	/// Maps a world z to a ground point whose x and y are Perlin samples scaled by deformation and
	/// by the curve at the fraction of the chunk covered. Example: a chunk at z 100 with anchor
	/// local z 50 and distance 125 gives alpha 0.5. Sampling x at distance + 1000 gives it a
	/// different noise value from y.
	/// </summary>
	public Vector3 GroundAtDistance(Perlin perlin, float distance, Vector2 deformation)
	{
		float chunkZ = this.transform.position.z;
		float anchorZ = nextChunkAnchor.localPosition.z;
		
		float localZ = distance - chunkZ;
		float localAlpha = localZ / anchorZ;
		float deformationFactor = deformationCurve.Evaluate(localAlpha);
		
		return new Vector3(
			(float)perlin.Function(distance + 1000f) * deformation.x * deformationFactor,
			(float)perlin.Function(distance) * deformation.y * deformationFactor,
			distance
		);
	}
	
	public Coroutine Deform(Perlin perlin, Vector2 deformation, float distance)
	{
		return StartCoroutine(DeformRoutine(perlin, deformation, distance));
	}

	public IEnumerator DeformRoutine(Perlin perlin, Vector2 deformation, float distance)
	{	
		// With deform off the coroutine ends at once and the meshes keep their current vertices.
		if(!deform) yield break;
		
		int vertexCounter = 0; //to keep track of how many vertices were calculated
		int vertexCountToWait = 400; //how many vertex calculations we allow the coroutine to do before a wait for next frame is required. 
		
		foreach(MeshFilter meshFilter in meshFilters)
		{
			Mesh mesh = meshFilter.mesh;
			Vector3[] vertices = mesh.vertices;
			Vector3[] oVertices = originalVertices[mesh];
			Vector3 worldPosition = meshFilter.transform.position;
			
			for(int i=0; i < vertices.Length; i++)
			{
				Vector3 vertex = vertices[i];
				float worldZ = worldPosition.z + vertex.z;
				Vector3 ground = GroundAtDistance(perlin, worldZ, deformation);
				vertex.x = ground.x + oVertices[i].x;
				vertex.y = ground.y + oVertices[i].y;
				// x and y are rebuilt from the original vertex plus the ground offset, and z is
				// restored, so repeated calls do not accumulate.
				vertex.z = oVertices[i].z;
				vertices[i] = vertex;
				vertexCounter++; //add to the counter
				// Yields once every 400 vertices across all meshes, plus once after each mesh
				// below.
				if (vertexCounter % vertexCountToWait == 0) { 
					yield return new WaitForEndOfFrame(); //wait for the next frame
				}
			}
			
			// mesh.vertices returns a copy, so the edited array must be assigned back and the
			// bounds recalculated for culling to match the new shape.
			mesh.vertices = vertices;
			mesh.RecalculateBounds();
			meshFilter.mesh = mesh;
			yield return new WaitForEndOfFrame();
		}
	}
	
	public Coroutine AddPickups(Perlin perlin, Vector2 deformation, Environment environment)
	{
		return StartCoroutine(AddPickupsRoutine(perlin, deformation, environment));
	}

	private IEnumerator AddPickupsRoutine(Perlin perlin, Vector2 deformation, Environment environment)
	{
		int pickupCounter = 0; //to keep track of how many pickups were added
		int pickupCountToWait = 40; //how many pickup we allow the coroutine to create before a wait for next frame is required.
		Vector3 chunkPosition = this.transform.position;
		float chunkLength = nextChunkAnchor.localPosition.z;
		float templatePosition = 0;
		
		// Lays templates end to end from the chunk start, and the loop advances only while
		// template lengths are positive. Example: a chunk length of 60 with templates of length 25
		// puts them at 0, 25 and 50.
		while(templatePosition < chunkLength)
		{
			SpawnTemplate template = environment.templateFromDeck;
			
			foreach(SpawnContainer container in template.containers)
			{
				float containerLocalZ = container.transform.localPosition.z;
				// Skips containers past the chunk end and those before the game's first spawn
				// distance. Traffic is also skipped in a chunk that starts at or before that
				// distance.
				if(containerLocalZ + templatePosition >= chunkLength) continue;
				if(chunkPosition.z + containerLocalZ + templatePosition < game.distanceToFirstSpawn) continue;
				if(chunkPosition.z <= game.distanceToFirstSpawn && container.isTraffic) continue;
				
				bool overriden = false;
				EntityID spawnID = EntityID.None;
				// An override matching this chunk's id wins over the container's own spawns.
				// Either way a random entry is picked, and None means nothing spawns.
				foreach(SpawnContainer.ChunkOverride chunkOverride in container.chunkOverrides)
				{
					if(chunkOverride.chunkID == id)
					{
						spawnID = chunkOverride.spawns[Random.Range(0, chunkOverride.spawns.Length)];
						overriden = true;
						break;
					}
				}
				
				if(!overriden && container.spawns.Length > 0)
				{
					spawnID = container.spawns[Random.Range(0, container.spawns.Length)];
				}
				
				if(spawnID == EntityID.None) continue;
				
				Vector3 localContainerPosition = container.transform.localPosition;
				float worldContainerZ = chunkPosition.z + localContainerPosition.z + templatePosition;
				
				Vector3 ground = GroundAtDistance(perlin, worldContainerZ, deformation);
				// Only the container's local x is added, so the spawn's height comes from the
				// ground curve alone.
				Vector3 pickupPosition = ground + new Vector3(localContainerPosition.x, 0, 0);
				
				ChunkChild child = game.pool.GetAsComponent<ChunkChild>(spawnID);
				child.ownerChunk = this;
				child.transform.parent = this.transform; //Parent chunk
				child.transform.position = pickupPosition; //Position child based on spawn object
				child.transform.localRotation = Quaternion.identity;
				child.templateName = template.name;

				children.Add(child);
				

				if(container.isTraffic)
				{
					Traffic traffic = child.GetComponent<Traffic>();
					// Traffic also starts moving along the chunk, given the template offset, the
					// template length and the followed lane's transform.
					traffic.Travel(this, perlin, deformation, templatePosition, template.length, localContainerPosition.x, game.followLane.transform);
				}

				pickupCounter++; //add to the counter of pickups created, so we can yeld if needed to wait until next frame.
				if (pickupCounter % pickupCountToWait == 0) { 
					yield return new WaitForEndOfFrame(); //wait for the next frame
				}
			}
			
			templatePosition += template.length;
		}
		
		yield return new WaitForEndOfFrame();
	}
	
	public void RemoveChild(ChunkChild child)
	{
		children.Remove(child);
		// DontRequireReceiver lets children without a ReturnToPool handler be removed quietly.
		child.SendMessage("ReturnToPool", SendMessageOptions.DontRequireReceiver);
	}
	
	public void ClearChildren()
	{
		// Always takes index 0 because RemoveChild shrinks the list. A foreach here would change
		// the list it walks.
		while(children.Count > 0)
		{
			RemoveChild(children[0]);
		}
	}
	
	public bool isVisible
	{
		get {
			// The chunk counts as visible while its end anchor lies ahead of a point 50 units
			// behind the camera.
			float cameraZ = gameCamera.transform.position.z - 50f;
			float nextZ = nextChunkAnchor.position.z;
			
			return cameraZ < nextZ;
		}
	}
}
