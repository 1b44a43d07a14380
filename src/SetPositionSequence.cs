using System.Collections;
using UnityEngine;

/// <summary>
/// The SetPositionSequence sets the position of a Transform.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Set Position")]
public class SetPositionSequence : HelloSequence
{
	/// <summary>
	/// The target to set the position of.
	/// </summary>
	public Transform target;
	
	/// <summary>
	/// Specifies whether the local or world position should be set.
	/// </summary>
	public bool local = false;
	
	/// <summary>
	/// The position to set.
	/// </summary>
	public Vector3 position = Vector3.zero;
	
	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence ()
	{
		// The position is applied before SequenceRoutine starts, as soon as Play is called.
		if (local) {
			target.localPosition = position;
		} else {
			target.position = position;
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		// Waits one frame so that chained sequences start after the move.
		yield return null;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
}
