/*
 * Turns arrow keys and horizontal mouse or touch drags into single lane turns on the game's active
 * vehicle, only while listen is set and a vehicle exists.
 */
using UnityEngine;

public class GameInput : MonoBehaviour {
	
	public bool inputActive;
	public Game game;
	
	public bool listen;
	private float deltaX;
	private float lastX;
	private float threshold;
		
	private void Start() {
		// The drag threshold is 5% of screen width: on a 1080-pixel-wide screen a drag must pass
		// 54 pixels.
		threshold = UnityEngine.Screen.width * 0.05f;
	}
	
	private void Update() {
		if(!listen) {
			return;
		}
        if(game.activeVehicle == null) {
            return;
        }
		if(Input.GetKeyDown(KeyCode.LeftArrow)) {
			game.activeVehicle.TurnLeft();
		}
		if(Input.GetKeyDown(KeyCode.RightArrow)) {
			game.activeVehicle.TurnRight();
		}
		// A new press zeroes the accumulated drag; once it passes the threshold either way
		// inputActive is cleared, so one press gives at most one turn.
		if(Input.GetMouseButtonDown(0)) {
			inputActive = true;
			deltaX = 0;
			lastX = Input.mousePosition.x;
		}
		if(Input.GetMouseButton(0)) {
			if(!inputActive) {
				return;
			}
			float currentX = Input.mousePosition.x;
			deltaX += currentX - lastX;
			lastX = Input.mousePosition.x;
			if(deltaX > threshold) {
				inputActive = false;
				game.activeVehicle.TurnRight();
			} else if (deltaX < -threshold) {
				inputActive = false;
				game.activeVehicle.TurnLeft();
			}
		}
	}
	
	private void DebugKeys() {
		if(Input.GetKeyDown(KeyCode.Alpha1)) {
			game.vehicleTransformer.TransformTo(EntityID.Truck, false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha2)) {
			game.vehicleTransformer.TransformTo(EntityID.FireTruck, false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha3)) {
			game.vehicleTransformer.TransformTo(EntityID.GarbageTruck, false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha4)) {
			game.vehicleTransformer.TransformTo(EntityID.Bus, false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha5)) {
			game.vehicleTransformer.TransformTo(EntityID.Bulldozer, false);
		}
		if(Input.GetKeyDown(KeyCode.Alpha6)) {
			game.vehicleTransformer.TransformTo(EntityID.SnowBlower, false);
		}
	}
}
