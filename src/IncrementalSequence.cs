using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The IncrementalSequence is a control sequence that plays its child sequences incrementally. The
/// child sequence gets played only when the IncrementalSequence is triggered, and the child sequences 
/// play in succession.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Flow/Incremental")]
public class IncrementalSequence : HelloSequence
{
	/// <summary>
	/// Per-id playback state, shared through a static dictionary by every IncrementalSequence that
	/// has the same id.
	/// </summary>
	private class SequenceInfo
	{
		public int index;
		public float triggerTime;
	}
	
	/// <summary>
	/// An identifier key for tracking incremental triggers. Each unique ID has its own
	/// incremental state for playback.
	/// </summary>
	public string id;
	
	/// <summary>
	/// Specifies the amount of time in seconds needed since the last trigger to restart player.
	/// </summary>
	public float restartInterval = 1;
	
	private static Dictionary<string,SequenceInfo> sequenceInfoDictionary = new Dictionary<string, SequenceInfo> ();
	
	/// <summary>
	/// [Overrides HelloSequence] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected override void Initialize ()
	{
		// Each trigger plays a single child in SequenceRoutine, so the base class must not play
		// them all.
		chainChildSequences = false;
		
		// The first instance with an id creates its state, and later ones reuse it. The dictionary
		// lives beyond scene loads.
		if (!sequenceInfoDictionary.ContainsKey (id)) {
			sequenceInfoDictionary.Add (id, new SequenceInfo ());
		}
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
		SequenceInfo si = sequenceInfoDictionary [id];
		float timeNow = Time.time;
		
		// If a trigger comes more than restartInterval seconds after the last one, playback starts
		// again at the first child.
		if (timeNow - si.triggerTime > restartInterval)
			si.index = 0;
		
		si.triggerTime = timeNow;
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected override IEnumerator SequenceRoutine ()
	{
		SequenceInfo sequenceInfo = sequenceInfoDictionary [id];
		HelloSequence sequence = childSequences [sequenceInfo.index];
		// The index stops at the last child, so further triggers keep replaying it until a
		// restart. This assumes at least one child.
		sequenceInfo.index = Mathf.Clamp (sequenceInfo.index + 1, 0, childSequences.Count - 1);
		
		yield return sequence.Play ();
	}
	
	/// <summary>
	/// [Overrides HelloSequence] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected override void PostSequence ()
	{
	}
}
