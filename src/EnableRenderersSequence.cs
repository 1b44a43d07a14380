using System.Collections;
using UnityEngine;

/// <summary>
/// The EnableRenderersSequence enables a collection of specified Renderers. If the sequence
/// is rewinded, the Renderer is reset to its disable state.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Renderers/Enable Renderers")]
public class EnableRenderersSequence : HelloSequence
{
	/// <summary>
	/// An collection of Renderer to enable.
	/// </summary>
	public Renderer[] renderersToEnable;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		length = 0;
		// The renderers start disabled when the sequence wakes.
		Rewind ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind ()
	{
		foreach (Renderer renderer in renderersToEnable) {
			if (renderer != null) {
				renderer.enabled = false;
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
		// Waits one frame before PostSequence enables the renderers.
		yield return null;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
		// The renderers are enabled in PostSequence, one frame after play starts.
		foreach (Renderer renderer in renderersToEnable) {
			if (renderer != null) {
				renderer.enabled = true;
			}
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleStart ()
	{
		foreach (Renderer renderer in renderersToEnable) {
			if (renderer != null) {
				renderer.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleEnd ()
	{
		foreach (Renderer renderer in renderersToEnable) {
			if (renderer != null) {
				renderer.enabled = true;
			}
		}
	}
}
