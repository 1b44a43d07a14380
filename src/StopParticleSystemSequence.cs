using System.Collections;

using UnityEngine;

/// <summary>
/// The StopParticleSystemSequence stops the specified ParticleSystem.
/// </summary>
[AddComponentMenu("Bright Harbor/Sequencer/Manipulators/Particle Systems/Stop Particle System")]
public class StopParticleSystemSequence : HelloSequence
{	
	/// <summary>
	/// The particle system to play after executing this sequence.
	/// </summary>
	public ParticleSystem particleSystemTarget;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize()
	{		
	}

	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind()
	{
	}

	/// <summary>
	/// [Overrides HelloSequence] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected override void PreSequence()
	{	
	}

	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine()
	{
		// Emission stops, but particles already alive can still be seen until they expire.
		particleSystemTarget.Stop();
		
		// Waits one frame so that chained sequences start after the stop.
		yield return null;
	}

	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence()
	{
	}
}
