/*
 * Turns a turret's yaw and pitch bones toward a target. AimAt stores the target angles and Update
 * rotates each bone toward them.
 */
using UnityEngine;

public class WaterTurret : MonoBehaviour
{
	[HideInInspector] new public Transform transform;
	public Transform yawBone;
	public Transform pitchBone;
	public Transform nozzle;
	Quaternion yawTarget = Quaternion.identity;
	Quaternion pitchTarget = Quaternion.identity;
	
	void Start ()
	{
		transform = GetComponent<Transform>();
	}
	
	public void AimAt(Transform target)
	{
		// Yaw keeps only the y angle of the direction from the yaw bone, and pitch keeps only the
		// x angle from the pitch bone.
		yawTarget = Quaternion.Euler(0, Quaternion.LookRotation(target.position - yawBone.position).eulerAngles.y, 0);
		pitchTarget = Quaternion.Euler(Quaternion.LookRotation(target.position - pitchBone.position).eulerAngles.x, 0, 0);
	}
	
	void Update ()
	{
		// The step is 360 degrees per second, clamped to between 0.01 and 1 degree per frame. At
		// 60 frames per second that is 1 degree per frame.
		yawBone.localRotation = Quaternion.RotateTowards(yawBone.localRotation, yawTarget, Mathf.Clamp(360f * Time.deltaTime, 0.01f, 1));
		pitchBone.localRotation = Quaternion.RotateTowards(pitchBone.localRotation, pitchTarget, Mathf.Clamp(360f * Time.deltaTime, 0.01f, 1));
	}
}
