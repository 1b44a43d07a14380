/*
 * Turns the object by -30 degrees about z every fifth frame, giving a stepped spin whose speed
 * depends on frame rate.
 */
using UnityEngine;

public class LoadSpinner : MonoBehaviour
{	
	private int mUpdateCounter;
	private Vector3 mRotation;
	
	// Update -----------------------
	void Update()
	{
		mUpdateCounter ++;
		
		if(mUpdateCounter % 5 == 0)
		{
			mRotation = transform.eulerAngles;
			mRotation.z -= 30;
			transform.eulerAngles = mRotation;
		}
	}
}
