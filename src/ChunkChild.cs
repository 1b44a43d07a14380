/*
 * Tags a pooled object spawned by a Chunk; Remove returns it through that chunk.
 */
using UnityEngine;

public class ChunkChild : MonoBehaviour
{
	[HideInInspector] public Chunk ownerChunk;
	public string templateName;
	
	public void Remove()
	{
		ownerChunk.RemoveChild(this);
	}
}
