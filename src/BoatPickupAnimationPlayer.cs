/*
 * Plays a splash animation on the boat by scrubbing its normalized time by hand instead of letting
 * it run. Each trigger pushes the target time to the apex for 0.2 seconds and then back to zero.
 * Update eases the clip toward whichever target is current.
 */
using UnityEngine;
using System.Collections;

public class BoatPickupAnimationPlayer : VehiclePickupAnimationPlayer
{
	AnimationState splashAnimation;
	public string pickupAnimation;
	public Transform pickupAnimationMixBone;
	public float animationApex = 0.75f;
	float tTarget = 0;
	float tTargetVel;	
	float tDuration;

	void Start()
	{
		OnLeavePool();
	}

	void OnLeavePool()
	{
		if(playPickupAnimation)
		{
			splashAnimation = animation[pickupAnimation];
			splashAnimation.layer = 3;
			splashAnimation.wrapMode = WrapMode.ClampForever;			
			// The animation only affects the mix bone and, because the flag is true, the bones
			// beneath it.
			splashAnimation.AddMixingTransform(pickupAnimationMixBone, true);
			// Speed zero stops the clip from advancing by itself, so Update is the only thing that
			// moves it.
			splashAnimation.speed = 0;
			splashAnimation.normalizedTime = 0;	
			
			animation.Play(pickupAnimation);
		}
	}
	
	public override void Trigger()
	{
		// Stopping the routine first means a new trigger restarts the 0.2 second hold instead of
		// running next to an old one.
		base.StopCoroutine("TriggerRoutine");
		StartCoroutine("TriggerRoutine");
	}

	IEnumerator TriggerRoutine()
	{
		tDuration = 0.2f;
	
		tTarget = animationApex;
		yield return new WaitForSeconds(0.2f);
		tTarget = 0;
	}

	void Update()
	{
		float t = splashAnimation.normalizedTime;
		// SmoothDamp keeps its velocity in tTargetVel between frames, so turning back from the
		// apex does not jump.
		t = Mathf.SmoothDamp(t, tTarget, ref tTargetVel, tDuration, Mathf.Infinity, Time.deltaTime);

		splashAnimation.normalizedTime = t;
		
		// Pressing K plays the splash through the same path as a real trigger.
		if(Input.GetKeyDown(KeyCode.K))
			Trigger();
	}
}
