using System.Collections;
using UnityEngine;

/// <summary>
/// The DisableRenderersSequence disables a collection of specified Renderers. If the sequence
/// is rewinded, the Renderer is re-enabled.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Renderers/Disable Renderers")]
public class DisableRenderersSequence : HelloSequence
{
	/// <summary>
	/// An collection of Renderer to disable.
	/// </summary>
	public Renderer[] renderersToDisable;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		length = 0;
		// The renderers start enabled when the sequence wakes.
		Rewind ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind ()
	{
		foreach (Renderer renderer in renderersToDisable) {
			if (renderer != null) {
				renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence ()
	{
		Rewind ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		// Waits one frame before PostSequence disables the renderers.
		yield return null;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
		// The renderers are disabled in PostSequence, one frame after play starts.
		foreach (Renderer renderer in renderersToDisable) {
			if (renderer != null) {
				renderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleStart ()
	{
		foreach (Renderer renderer in renderersToDisable) {
			if (renderer != null) {
				renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleEnd ()
	{
		foreach (Renderer renderer in renderersToDisable) {
			if (renderer != null) {
				renderer.enabled = false;
			}
		}
	}
}
