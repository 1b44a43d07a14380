/*
 * Base for sequence steps that drive one Tween(t) call from 0 to 1 over duration seconds of real
 * time, so time scale has no effect on it. Subclasses supply Tween. Sampling the start or the end
 * calls Tween with 0 or 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public abstract class TweenSequenceBase : HelloSequence
{
	public AnimationCurve curve = new AnimationCurve();
	public float duration = 1.0f;
	
	protected abstract void Tween(float t);
	
	protected override void Initialize()
	{
		// The sequence length is the tween duration.
		length = duration;
	}
	
	public override void Rewind()
	{			
	}
	
	protected override void PreSequence ()
	{
	}
	
	protected override IEnumerator SequenceRoutine ()
	{
		if (duration > 0)
		{
			Tween(0f);
			float endTime = Time.realtimeSinceStartup + duration;
			
			while(Time.realtimeSinceStartup <= endTime)
			{
				// For example, with duration 2 and 0.5 seconds elapsed, t = 1 - 1.5/2 = 0.25.
				Tween (Mathf.Clamp01(1f-((endTime-Time.realtimeSinceStartup)/duration)));
				yield return new WaitForEndOfFrame();
			}
		}
		// Tween(1) always runs last, including when duration is 0 or negative.
		Tween(1f);
	}
	
	protected override void PostSequence ()
	{			
	}
	
	protected override void SampleStart ()
	{
		Tween(0f);
	}
	
	protected override void SampleEnd ()
	{
		Tween(1f);
	}
}
