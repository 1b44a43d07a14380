using System.Collections;
using UnityEngine;

/// <summary>
/// The ResetOriginalPositionSequence resets the original position of one of more Transforms.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Reset Position")]
public class ResetOriginalPositionSequence : HelloSequence
{
	/// <summary>
	/// An collection of Item instances to rest to their original positions.
	/// </summary>
	public Item[] itemList;

	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		length = 0;
		foreach (Item item in itemList) {
			// Origins are captured once, at wake time, and later plays measure from that position,
			// not from the current one.
			item.origin = item.target.position;
		}
		// The base Initialize does nothing; calling it only keeps the override chain intact.
		base.Initialize ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence ()
	{
		base.PreSequence ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		foreach (Item item in itemList) {
			// The target goes to its original position plus offset, whatever moved it since wake.
			item.target.position = item.origin + item.offset;
		}
		
		yield return null;
	}
}

/// <summary>
/// Serializable so that Item arrays can be edited in the inspector.
/// </summary>
[System.Serializable]
public class Item
{
	/// <summary>
	/// The target.
	/// </summary>
	public Transform target;
	
	/// <summary>
	/// The offset.
	/// </summary>
	public Vector3 offset = Vector3.zero;
	
	/// <summary>
	/// The original position of the target.
	/// </summary>
	[HideInInspector]
	public Vector3 origin = Vector3.zero;
}
