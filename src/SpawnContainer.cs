using UnityEngine;

/// <summary>
/// A spot in a SpawnTemplate: one of its spawns (or of the override for the chunk it lands in) is
/// placed at its local x and z. Traffic spawns drive on along their lane.
/// </summary>
public class SpawnContainer : MonoBehaviour
{
	[System.Serializable]
	public class ChunkOverride
	{
		public EntityID chunkID;
		public EntityID[] spawns;
	}

	public bool isTraffic;
	public EntityID[] spawns;
	public ChunkOverride[] chunkOverrides;
}
