/*
 * Base for pickup animation players; its Trigger does nothing until a subclass overrides it.
 */
using UnityEngine;

public class VehiclePickupAnimationPlayer : MonoBehaviour
{
	public bool playPickupAnimation;
	public Animation animation;
	
	public virtual void Trigger ()
	{
		
	}
}
