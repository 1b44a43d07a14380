using UnityEngine;
using System.Collections;

/// <summary>
/// A vehicle on the road that starts driving ahead in its lane once the player comes near, following
/// the deformed ground of its chunk until the end of the template it was spawned in.
/// </summary>
public class Traffic : MonoBehaviour
{
	public float speed = 15f;
	public float startDistance = 80f;

	public void Travel(Chunk chunk, Perlin perlin, Vector2 deformation, float templatePosition, float templateLength, float laneX, Transform player)
	{
		StartCoroutine(TravelRoutine(chunk, perlin, deformation, templatePosition, templateLength, laneX, player));
	}

	private IEnumerator TravelRoutine(Chunk chunk, Perlin perlin, Vector2 deformation, float templatePosition, float templateLength, float laneX, Transform player)
	{
		float distance = transform.position.z;
		float chunkZ = chunk.transform.position.z;
		float end = Mathf.Min(chunkZ + templatePosition + templateLength, chunk.nextChunkAnchor.position.z);

		while(player.position.z < distance - startDistance)
		{
			yield return null;
		}

		while(distance < end)
		{
			distance = Mathf.Min(distance + speed * Time.deltaTime, end);
			Vector3 position = chunk.GroundAtDistance(perlin, distance, deformation) + Vector3.right * laneX;
			Vector3 direction = position - transform.position;
			if(direction != Vector3.zero)
			{
				transform.rotation = Quaternion.LookRotation(direction);
			}
			transform.position = position;
			yield return null;
		}
	}
}
