using System.Collections;
using UnityEngine;

/// <summary>
/// The WaitForClickSequence is a flow control sequence that waits for a click (or a touch) of the 
/// screen before completing execution.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Wait For Click")]
public class WaitForClickSequence : HelloSequence
{
	private bool isWaitingForClick;

	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		isWaitingForClick = true;
		while (isWaitingForClick) {
			// It yields before checking, so a click in the frame that started the sequence does
			// not count.
			yield return null;
			// Any active touch counts, not only a new one.
			if (Input.GetMouseButtonDown (0) || Input.GetMouseButtonDown (1) || Input.touches.Length > 0) {
				isWaitingForClick = false;
			}
		}
	}
}
