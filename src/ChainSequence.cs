using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ChainSequence is a control sequence that plays its child sequences sequentially. The next 
/// child sequence starts playing as soon as the previous child sequence had finished playing.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Chain")]
public class ChainSequence : HelloSequence
{
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		// Children are played one after another by SequenceRoutine, so the base class must not
		// play them all again in parallel afterwards.
		chainChildSequences = false;
		
		length = 0;
		// The length is the sum of the children's full lengths; children of 2 s and 3 s give 5 s.
		foreach (HelloSequence sequence in childSequences) {
			length += sequence.RecursiveLength ();
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Calculates the recursive length of this sequence. The length already
	/// holds the children's full lengths, so they are not added again.
	/// </summary>
	public override float RecursiveLength ()
	{
		gameObject.active = true;
		return length;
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
		foreach (HelloSequence sequence in childSequences) {
			// The check comes before each child starts, so the child that is already playing is
			// stopped by Stop, not by this check.
			if (cancelSequence)
				break;
			yield return sequence.Play ();
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called when sequence playback is cancelled.
	/// </summary>
	protected override void CancelSequence ()
	{
	}
	
	/// <summary>
	/// Inserts this sequence into a timeline, described by an array of scheduled sequences.
	/// </summary>
	/// <param name="time">The sequence start time.</param>
	/// <param name="timeline">The timeline for sequence insertion.</param>
	public override void AddSequenceToTimeline (float time, ref List<HelloSequence.Keyframe> timeline)
	{
		timeline.Add (new Keyframe (time, this));
		float sequenceStartTime = 0;
		foreach (HelloSequence sequence in childSequences) {
			// Each child starts on the timeline where the previous child's full length ends, to
			// match playback order.
			sequence.AddSequenceToTimeline (time + sequenceStartTime, ref timeline);
			sequenceStartTime += sequence.RecursiveLength ();
		}
	}
}
