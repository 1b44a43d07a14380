using System.Collections;

using UnityEngine;

/// <summary>
/// The SetSkyboxMaterialSequence sets the skybox Material.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Set Skybox Material")]
public class SetSkyboxMaterialSequence : HelloSequence
{
	/// <summary>
	/// The skybox material to set.
	/// </summary>
	public Material skyboxMaterial;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		// Counts as zero length on the timeline.
		length = 0;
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
		// The change is global to rendering and lasts after the sequence ends; Rewind does not
		// undo it.
		RenderSettings.skybox = skyboxMaterial;

		yield return null;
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
	/// [Overrides HelloSequence] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleStart ()
	{
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleEnd ()
	{
		// SampleStart does not restore the skybox, so after sampling the end, it stays set.
		RenderSettings.skybox = skyboxMaterial;
	}
}
