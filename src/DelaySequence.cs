using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The DelaySequence is a flow control sequence that simply waits for a given amount of time before 
/// completing.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Delay")]
public class DelaySequence : HelloSequence 
{
	/// <summary>
	/// The amount of delay in seconds for this sequence.
	/// </summary>
	public float delay = 0;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		// Reported length only; playback waits on the delay field.
		length = delay;
	}

	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		// A zero delay finishes in the same frame instead of waiting a frame.
		if (delay == 0) yield break;
		yield return new WaitForSeconds (delay);
	}
}
