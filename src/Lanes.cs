/*
 * Tracks the current lane index and converts lane indices to x offsets centred on zero. Left and
 * Right step the index within range.
 */
using UnityEngine;

public class Lanes : MonoBehaviour {
	
	public float width = 3;
	public int count = 3;
	public float sideMargin = 1;
	
	private int middleLane;
	private int currentLane;
	
	void Awake () {
		middleLane = count / 2;
		currentLane = middleLane;
	}

	public float this[int lane] 
	{
		get{
			// Spreads lanes evenly over width and needs count above one. Example: width 3 and
			// count 3 give -1.5, 0 and 1.5.
			return ((float)lane / (count-1)) * width - width/2f;
		}
	}

	public float ClosestLane(float x){
		float laneWidth = this.width/2f;
		// Snaps to steps of half the width, clamped to the outer lanes. This matches the lane
		// positions when count is 3.
		return Mathf.Clamp(Mathf.Round(x/laneWidth)*laneWidth, -laneWidth, laneWidth);
	}
	
	public float current
	{
		get{
			return this[this.currentLane];
		}
	}

	public bool isInMiddleLane
	{
		get
		{
			return currentLane == middleLane;
		}
	}
	
	public float leftSide
	{
		get{
			return -(width/2f) - sideMargin;
		}
	}
	
	public float rightSide
	{
		get{
			return (width/2f) + sideMargin;
		}
	}
	
	public bool Left()
	{
		// OnChangedLanes is sent even when already at the edge; the return value tells whether the
		// lane moved.
		SendMessageUpwards("OnChangedLanes");
		int previousLane = currentLane;
		currentLane = Mathf.Clamp(currentLane - 1, 0, count - 1);
		return previousLane != currentLane;
	}
	
	public bool Right()
	{
		SendMessageUpwards("OnChangedLanes");
		int previousLane = currentLane;
		currentLane = Mathf.Clamp(currentLane + 1, 0, count - 1);
		return previousLane != currentLane;
	}
	
}
