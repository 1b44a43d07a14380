using System.Collections;

using UnityEngine;

/// <summary>
/// The ClearParticleSystemSequence clears the live particles of the specified ParticleSystem.
/// </summary>
[AddComponentMenu("Bright Harbor/Sequencer/Manipulators/Particle Systems/Clear Particle System")]
public class ClearParticleSystemSequence : HelloSequence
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
		// Only live particles are removed; whether the system keeps emitting is not changed here.
		particleSystemTarget.Clear();
		
		// Waits one frame so that chained sequences start after the clear.
		yield return null;
	}

	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence()
	{
	}
}
