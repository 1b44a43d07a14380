using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// HelloSequence is the base implementation of a sequence component. All sequence components must 
/// inherit from this class to ensure proper sequence execution.
/// </summary>
[AddComponentMenu ("Bright Harbor/Sequencer/Sequence")]
public class HelloSequence : MonoBehaviour
{
	/// <summary>
	/// Whether or not this sequence is playing.
	/// </summary>
	/// <value><c>true</c> if this instance is playing; otherwise, <c>false</c>.</value>
	public bool isPlaying { get; protected set; }
	
	/// <summary>
	/// The desired sequence length. This may be inaccurate, and/or ignored depending on the type of 
	/// sequence.
	/// </summary>
	/// <value>The length.</value>
	public float length { get; protected set; }
	
	/// <summary>
	/// Used to specify whether the child sequences should be invoked sequentially after executing
	/// the derived sequence.
	/// </summary>
	protected bool chainChildSequences = true;
	
	/// <summary>
	/// A collection of child sequence components.
	/// </summary>
	protected List<HelloSequence> childSequences = new List<HelloSequence> ();
	
	/// <summary>
	/// This struct represents a single entry into a sequence, and is used for sorting sequences 
	/// throughout the overall game timeline, and scrubbing.
	/// </summary>
	public struct Keyframe
	{
		/// <summary>
		/// The sequence's start time.
		/// </summary>
		public float time;
		
		/// <summary>
		/// A reference to the sequence being inserted.
		/// </summary>
		public HelloSequence sequence;

		/// <summary>
		/// Creates a new sequence keyframe.
		/// </summary>
		/// <param name="time">The sequence start time.</param>
		/// <param name="sequence">A reference to a sequence.</param>
		public Keyframe (float time, HelloSequence sequence)
		{
			this.time = time;
			this.sequence = sequence;
		}

		/// <summary>
		/// [Overrides Object] Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current object.</returns>
		public override string ToString ()
		{
			return string.Format ("[{0}] {1}", time, sequence.name);
		}
	}

	private List<Keyframe> timeline;
	
	private void OnEnable ()
	{
		isPlaying = false;
	}
	
	/// <summary>
	/// The Awake event is called when Unity creates a new instance of this sequence. It is called
	/// exactly once, and gathers all children sequences.
	/// </summary>
	protected void Awake ()
	{
		childSequences.Clear ();
		// Only direct children are collected; deeper descendants belong to their own parent
		// sequence.
		foreach (Transform child in transform) {
			HelloSequence sequence = child.GetComponent<HelloSequence> ();
			if (sequence != null) {
				childSequences.Add (sequence);
			}
		}
		
		// Children are sorted by name, so the play order follows GameObject names, not their order
		// in the hierarchy.
		childSequences.Sort (((a, b) => {
			return a.name.CompareTo (b.name);
		}));
		
		// Runs after the children are collected, because overrides such as ChainSequence read
		// childSequences.
		Initialize ();
	}
	
	/// <summary>
	/// Plays this sequence with an optional completion callback.
	/// </summary>
	/// <param name="onComplete">The callback to execute upon completion of this sequence.</param>
	public Coroutine Play (Action onComplete = null)
	{
		// Activates the object first, since StartCoroutine fails on an inactive GameObject.
		gameObject.active = true;
		isPlaying = true;
		PreSequence ();
		return StartCoroutine (PlayRoutine (onComplete));
	}
	
	private IEnumerator PlayRoutine (Action onComplete)
	{
		cancelSequence = false;
		
		// Main sequence routine

		yield return StartCoroutine ("SequenceRoutine");
		
		PostSequence ();
		
		// Play children sequences

		if (chainChildSequences && !cancelSequence) {
			// Children are started together, and this counter drops as each one's completion
			// callback runs; the loop below waits for it to reach zero.
			int activeChildSequences = 0;
			foreach (HelloSequence sequence in childSequences) {
				activeChildSequences++;
				sequence.Play (() => {
					activeChildSequences--;
				});
				
				if (cancelSequence)
					break;
			}
			
			// A cancel ends this wait at once, even if children are still running.
			while (activeChildSequences > 0 && !cancelSequence) {
				yield return null;
			}
		}
		
		// onComplete also runs after a cancel, so parents waiting on a counter are released.
		isPlaying = false;
		
		// Perform the callback
		if (onComplete != null) {
			onComplete ();
		}
	}
	
	protected bool cancelSequence = false;
	
	/// <summary>
	/// Stops the sequence from playing.
	/// </summary>
	public void Stop ()
	{
		cancelSequence = true;
		// Only the name-started SequenceRoutine is stopped; PlayRoutine keeps going and sees
		// cancelSequence.
		StopCoroutine ("SequenceRoutine");
		CancelSequence ();
		foreach (HelloSequence sequence in childSequences) {
			sequence.Stop ();
		}
	}
	
	/// <summary>
	/// Samples the start of this sequence, including all child sequences.
	/// </summary>
	public void SampleStartRecursively ()
	{
		gameObject.SetActiveRecursively (true);
		List<Keyframe> timeline = BuildTimeline ();
		// Sampling the start walks the timeline from last to first, so the earliest sequences'
		// start states are applied last and win.
		timeline.Reverse ();
		foreach (Keyframe keyframe in timeline) {
			keyframe.sequence.SampleStart ();
		}
	}
	
	/// <summary>
	/// Samples the end of this sequence, including all child sequences.
	/// </summary>
	public void SampleEndRecursively ()
	{
		gameObject.SetActiveRecursively (true);
		List<Keyframe> timeline = BuildTimeline ();
		foreach (Keyframe keyframe in timeline) {
			keyframe.sequence.SampleEnd ();
		}
	}
	
	/// <summary>
	/// Calculates the recursive length of calling this sequence, including all child sequence lengths.
	/// </summary>
	public virtual float RecursiveLength ()
	{
		// This activates the object as a side effect of measuring it.
		gameObject.active = true;
		// Children start together once this sequence's own length ends, so the longest one counts.
		float longestChild = 0;
		foreach (HelloSequence sequence in childSequences) {
			longestChild = Mathf.Max (longestChild, sequence.RecursiveLength ());
		}
		return length + longestChild;
	}
	
	/// <summary>
	/// Builds a sorted timeline from this sequence, also inserting child sequences based on their
	/// own child sequence timings.
	/// </summary>
	/// <returns>The sorted timeline.</returns>
	public List<Keyframe> BuildTimeline ()
	{
		List<Keyframe> timeline = new List<Keyframe> ();
		AddSequenceToTimeline (0, ref timeline);
		
		// List.Sort is not stable, so keyframes with equal times may end up in any order.
		timeline.Sort (((a, b) => {
			if (a.time > b.time) {
				return 1;
			} else if (a.time < b.time) {
				return -1;
			} else {
				return 0;
			}
		}));

		return timeline;
	}
	
	/// <summary>
	/// Inserts this sequence into a timeline, described by an array of scheduled sequences.
	/// </summary>
	/// <param name="time">The sequence start time.</param>
	/// <param name="timeline">The timeline for sequence insertion.</param>
	public virtual void AddSequenceToTimeline (float time, ref List<Keyframe> timeline)
	{
		timeline.Add (new Keyframe (time, this));
		foreach (HelloSequence sequence in childSequences) {
			// By default every child starts when this sequence's own length ends, so children run
			// in parallel.
			sequence.AddSequenceToTimeline (time + length, ref timeline);
		}
	}
	
	/// <summary>
	/// [Virtual] Initializes the sequence, preparing it for usage while playing.
	/// </summary>
	protected virtual void Initialize ()
	{
	}
	
	/// <summary>
	/// [Virtual] Called before the sequence starts playing. Can be used to initialize previous sequence state.
	/// </summary>
	protected virtual void PreSequence ()
	{
	}
	
	/// <summary>
	/// [Virtual] Main sequence routine. Use this for implementing custom gameplay or sequence logic.
	/// </summary>
	/// <returns>Coroutine.</returns>
	protected virtual IEnumerator SequenceRoutine ()
	{
		yield break;
	}
	
	/// <summary>
	/// [Virtual] Called after the sequence has finished playing. Can be used to clean up temporary sequence resources.
	/// </summary>
	protected virtual void PostSequence ()
	{
	}
	
	/// <summary>
	/// [Virtual] Called when sequence playback is cancelled.
	/// </summary>
	protected virtual void CancelSequence ()
	{
	}
	
	/// <summary>
	/// [Virtual] Called at the starting time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected virtual void SampleStart ()
	{
	}
	
	/// <summary>
	/// [Virtual] Called at the ending time of a sequence when scrubbing, or sampling a sequence.
	/// </summary>
	protected virtual void SampleEnd ()
	{
	}
	
	/// <summary>
	/// [Virtual] Restores the sequence to its initial state.
	/// </summary>
	public virtual void Rewind ()
	{
	}
}
