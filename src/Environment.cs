/*
 * Holds one environment's chunk IDs, sea transition chunks and spawn templates. Templates are
 * dealt from a Deck that InitializeDeck builds.
 */
using UnityEngine;

[System.Serializable]
public class Environment
{
	private Deck<SpawnTemplate> spawnTemplateDeck;
	public EntityID[] chunkIDs;
	public EntityID transitionToSeaChunk;
	public EntityID transitionFromSeaChunk;
	public SpawnTemplate[] spawnTemplates;
	public int chunksBeforeSwitch = 4;
	
	public void InitializeDeck()
	{
		spawnTemplateDeck = new Deck<SpawnTemplate>(spawnTemplates);
	}	
	
	public SpawnTemplate templateFromDeck
	{
		get {
			// InitializeDeck must run first, otherwise the deck is null.
			return spawnTemplateDeck.Pull();
		}
	}
	
	public EntityID randomChunkID
	{
		get {
			return chunkIDs.RandomValueEntityID();
		}
	}
}
