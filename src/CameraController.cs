/*
 * Pans the menu camera by dragging, with inertia, and clamps it between two marker corners. OnDrag
 * stores each drag delta, and Update moves the camera by it, decaying it when no drag arrived. The
 * static Limit and UpdateLowerRightLimit members, which menus call, swap the corners on the one
 * stored instance, so Start must run before them. Start also makes this object NGUI's fall-through
 * target, so drags on empty space reach OnDrag.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    private static CameraController instance;

    public UICamera theCamera;
	public float cameraMoveSpeed = 1.0f/480.0f;
	public float cameraInertia = 0.91f;
	
	private Vector3 currentCameraPosition;
	private Vector3 currentUpperLeft;
	private Vector3 currentLowerRight;
	
	private bool didDrag = false;
    private Vector2 lastDelta;

    private void Start()
    {
        if (instance != null)
        {
            Debug.LogError("CameraController.Start: only one instance of CameraController allowed");
        }
        instance = this;

        currentCameraPosition = theCamera.transform.position;
        UICamera.fallThrough = gameObject;
    }
	
	private void Update()
	{
		// With no new drag, the delta decays by cameraInertia each frame. At the default speed a
		// 48 pixel drag moves x by -0.1, then by about -0.091, then by about -0.083.
		if (!didDrag)
		{
			lastDelta *= cameraInertia;
		}
		didDrag = false;
		
		currentCameraPosition.x -= lastDelta.x * cameraMoveSpeed;
		currentCameraPosition.y -= lastDelta.y * cameraMoveSpeed;
		
		currentCameraPosition.x = Mathf.Max(currentLowerRight.x, Mathf.Min(currentUpperLeft.x, currentCameraPosition.x));
		currentCameraPosition.y = Mathf.Max(currentLowerRight.y, Mathf.Min(currentUpperLeft.y, currentCameraPosition.y));
		theCamera.transform.position = currentCameraPosition;
	}
	
	private void OnDrag(Vector2 delta)
	{
		lastDelta = delta;
		didDrag = true;
	}

    /// <summary>
    /// If the lower-right corner sits above the upper-left one, both corners collapse to upper-left
    /// and the clamp pins the camera there.
    /// </summary>
    private void CheckUnderflow( )
    {
        if ( currentLowerRight.y > currentUpperLeft.y )
        {
            currentLowerRight = currentUpperLeft;
        }
    }

    private void MoveIntoLimit( )
    {
        // Snaps the camera to the new upper-left corner. Update goes on from there, with any
        // remaining inertia.
        currentCameraPosition = currentUpperLeft;
        theCamera.transform.position = currentUpperLeft;
    }

	public static CameraUpperLeftLimit Limit
	{
		set
		{
			instance.currentUpperLeft = value.gameObject.transform.position;
			instance.currentLowerRight = value.lowerRightLimit.gameObject.transform.position;
            instance.CheckUnderflow();
            instance.MoveIntoLimit();
		}
	}

    public static void UpdateLowerRightLimit( CameraLowerRightLimit newLimit )
    {
        instance.currentLowerRight = newLimit.gameObject.transform.position;
        instance.CheckUnderflow();
    }

    public static void SetFallthroughTo( GameObject target )
    {
        UICamera.fallThrough = target;
    }

    public static void ResetFallthrough()
    {
        UICamera.fallThrough = instance.gameObject;
    }
}
