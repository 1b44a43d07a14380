using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The RandomSequence is a control sequence that plays out one of its child sequences randomly.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Random")]
public class RandomSequence : HelloSequence
{
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		// Only the child picked at random plays, so the base class must not play the rest.
		chainChildSequences = false;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind ()
	{
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence ()
	{
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		// Unity's integer Range excludes the upper bound, so every child index can be picked; this
		// needs at least one child.
		yield return childSequences [UnityEngine.Random.Range(0, childSequences.Count)].Play ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
}
