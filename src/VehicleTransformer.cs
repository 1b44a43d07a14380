/*
 * Swaps the player's vehicle. TransformTo releases the current vehicle, takes a new one from the
 * pool and seats it under animatedContainer. It then makes the new vehicle possessed and briefly
 * invincible and crossfades to its music. Start readies the two sea-level clips that the Animate
 * methods play.
 */
using UnityEngine;

public class VehicleTransformer : MonoBehaviour
{
	Game game;
	Pool pool;
	
	[HideInInspector] public Vehicle activeVehicle;
	public Transform animatedContainer;

	public string toSeaLevelAnimation;
	public string fromSeaLevelAnimation;

	
	// Use this for initialization
	void Start ()
	{
		game = FindObjectOfType(typeof(Game)) as Game;
		pool = FindObjectOfType(typeof(Pool)) as Pool;

		// ClampForever on layer 1 holds each clip's last pose after it ends.
		this.GetComponent<Animation>()[toSeaLevelAnimation].wrapMode = WrapMode.ClampForever;
		this.GetComponent<Animation>()[toSeaLevelAnimation].layer = 1;
		this.GetComponent<Animation>()[fromSeaLevelAnimation].wrapMode = WrapMode.ClampForever;
		this.GetComponent<Animation>()[fromSeaLevelAnimation].layer = 1;
	}
	
	public void AnimateToSeaLevel(){
		this.GetComponent<Animation>().Play( toSeaLevelAnimation );
	}
	
	public void AnimateFromSeaLevel(){
		this.GetComponent<Animation>().Play( fromSeaLevelAnimation );
	}

	public void TransformTo(EntityID vehicleID, bool instant = false)
	{
		if(activeVehicle != null)
		{
			activeVehicle.isPossessed = false;
			// An instant swap returns the old vehicle at once. Otherwise Hide shrinks it and
			// returns it when the tween ends.
			if(instant)
			{
				activeVehicle.SendMessage("ReturnToPool");
			}
			else
			{
				activeVehicle.Hide();
			}
		}

		if(vehicleID == EntityID.None)
		{
			activeVehicle = null;
			return;
		}
		
		activeVehicle = pool.GetAsComponent<Vehicle>(vehicleID);
		// Reset keeps the pooled vehicle from treating its jump to the new position as movement.
		activeVehicle.Reset();
		activeVehicle.transform.parent = animatedContainer;
		activeVehicle.transform.localPosition = Vector3.zero;
		activeVehicle.transform.localRotation = Quaternion.identity;
		activeVehicle.transform.localScale = Vector3.one;
		activeVehicle.isPossessed = true;
		activeVehicle.Invincibility(game.invincibilityDuration);

		Music.Crossfade(activeVehicle.backgroundMusic, 1.0f);

		// An instant swap skips the grow tween and the effect, leaving the vehicle at full scale.
		if(!instant)
		{
			activeVehicle.Show();
			activeVehicle.SendMessage("PlayEffect", "Transform");
		}
	}
}
