using System.Collections;
using UnityEngine;

/// <summary>
/// The ActivateObjectsSequence activates a list of GameObjects. It can optionally specify whether the 
/// activation should be recursive or not, and whether the GameObjects get reset (deactivated) when the
/// sequence is rewound.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Manipulators/Objects/Activate Objects")]
public class ActivateObjectsSequence : HelloSequence
{
	/// <summary>
	/// The collection of game object to activate.
	/// </summary>
	public GameObject[] objectsToActivate;
	
	/// <summary>
	/// Specifies whether or not the activation should recursively enable all child objects.
	/// </summary>
	public bool recursive = true;
	
	/// <summary>
	/// Specifies whether or not the objects should be deactivated when the sequence is rewound.
	/// </summary>
	public bool deactivateOnRewind = true;
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		length = 0;
		// Puts the objects in their rewound state when the sequence wakes, before any play.
		Rewind ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Restores the sequence to its initial state.
	/// </summary>
	public override void Rewind ()
	{
		// If deactivateOnRewind is off, objects activated by an earlier play stay active.
		if (deactivateOnRewind) {
			foreach (GameObject go in objectsToActivate) {
				Activate (go, false);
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
		foreach (GameObject go in objectsToActivate) {
			Activate (go, true);
		}
		
		yield return null;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
	
	private void Activate (GameObject go, bool activate)
	{
		// Empty slots in the inspector array are skipped.
		if (go == null)
			return;
	
		if (recursive)
			go.SetActiveRecursively (activate);
		else
			go.active = activate;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleStart ()
	{
		// At the start of a sample, the objects are always inactive, whatever deactivateOnRewind
		// says.
		foreach (GameObject go in objectsToActivate) {
			Activate (go, false);
		}
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected override void SampleEnd ()
	{
		foreach (GameObject go in objectsToActivate) {
			Activate (go, true);
		}
	}
}
