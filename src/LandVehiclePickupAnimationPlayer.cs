/*
 * Plays a pickup clip on layer 3, mixed only into pickupAnimationMixBone and its children.
 */
using UnityEngine;

public class LandVehiclePickupAnimationPlayer : VehiclePickupAnimationPlayer
{
	public string pickupAnimation;
	public Transform pickupAnimationMixBone;
	public float pickupAnimationRetriggerThreshold;
	
	private void OnLeavePool()
	{
		if(playPickupAnimation)
		{
			animation[pickupAnimation].layer = 3;
			animation[pickupAnimation].wrapMode = WrapMode.ClampForever;
			animation[pickupAnimation].AddMixingTransform(pickupAnimationMixBone, true);
			// Starting at the clip's end holds it still until Trigger rewinds it. A new pickup
			// restarts it only once it has passed pickupAnimationRetriggerThreshold.
			animation[pickupAnimation].normalizedTime = 1;
			animation.Play(pickupAnimation);
		}
	}
	
	public override void Trigger ()
	{
		if(playPickupAnimation && animation[pickupAnimation].normalizedTime >= pickupAnimationRetriggerThreshold)
		{
			animation.Rewind(pickupAnimation);
		}
	}
}
