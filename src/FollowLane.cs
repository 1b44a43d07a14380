/*
 * Moves the object along the generated ground at the distance the game reports, offset sideways
 * toward the current lane. It faces the way the follow point moved since the last frame. It adds
 * the local position of an animated child, and the sea level clips move that child.
 */
using UnityEngine;

public class FollowLane : MonoBehaviour 
{
	WorldBuilder worldBuilder;
	Lanes lanes;
	Game game;
	Vector3 lastPosition;
	float laneOffsetX;
	Transform t;
	float velocityX;
	
	public Transform animatedOffset;
	public string toSeaLevelAnimation;
	public string fromSeaLevelAnimation;
	
	public float laneSwitchDuration = 0.3f;
	
	// Use this for initialization
	void Start () 
	{
		game 		= GameObject.FindObjectOfType(typeof(Game)) as Game;
		lanes 		= GameObject.FindObjectOfType(typeof(Lanes)) as Lanes;
		worldBuilder= GameObject.FindObjectOfType(typeof(WorldBuilder)) as WorldBuilder;
		
		// ClampForever holds the last frame, so the object stays raised or lowered after either
		// clip ends.
		GetComponent<Animation>()[toSeaLevelAnimation].wrapMode = WrapMode.ClampForever;
		GetComponent<Animation>()[toSeaLevelAnimation].layer = 0;
		
		GetComponent<Animation>()[fromSeaLevelAnimation].wrapMode = WrapMode.ClampForever;
		GetComponent<Animation>()[fromSeaLevelAnimation].layer = 0;
		
		t = GetComponent<Transform>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 groundAtDist = worldBuilder.GroundAtDistance(game.distanceTraveled);
		 
		// The lane value is eased rather than set, so a lane change glides over about
		// laneSwitchDuration seconds.
		laneOffsetX = Mathf.SmoothDamp(laneOffsetX, lanes.current, ref velocityX, laneSwitchDuration);
		
		Vector3 followPoint = new Vector3(groundAtDist.x + laneOffsetX, groundAtDist.y, groundAtDist.z);
		
		// The facing comes from the ground path plus the lane offset but not the animated offset,
		// so sea level clips do not tilt the object.
		Vector3 direction = followPoint - lastPosition;
		
		// LookRotation needs a non-zero direction, so a frame with no movement falls back to world
		// forward.
		if(direction == Vector3.zero)
			direction = Vector3.forward;
				
		t.rotation = Quaternion.LookRotation(direction);
		t.position = followPoint + animatedOffset.localPosition;
		
		lastPosition = followPoint;
	}
	
	public void AnimateToSeaLevel()
	{
		GetComponent<Animation>().Play(toSeaLevelAnimation);
	}
	public void AnimateFromSeaLevel()
	{
		GetComponent<Animation>().Play(fromSeaLevelAnimation);
	}
}
