using UnityEngine;
using System.Collections;

/// <summary>
/// The WaitForMessageSequence is a flow control sequence that waits for a specific message before 
/// completing.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Wait For Message")]
public class WaitForMessageSequence : HelloSequence
{
	/// <summary>
	/// The expected message for sequence completion.
	/// </summary>
	public string message = string.Empty;
	
	private bool isWaitingForMessage;

	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		isWaitingForMessage = true;
		while (isWaitingForMessage) {
			yield return null;
		}
	}

	/// <summary>
	/// Reached by name through Unity messaging, for example SendMessage; only a matching string
	/// ends the wait.
	/// </summary>
	private void StopWaitingForMessage (string message)
	{
		if (message == this.message) {
			isWaitingForMessage = false;
		}
	}
}
