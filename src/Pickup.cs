/*
 * Handles a pooled collectible or obstacle. When it leaves the pool it is reset. Its glow shows
 * only for the matching vehicle. It sends its configured messages once when picked up. When a
 * vehicle hits it, it plays an effect for that vehicle and then removes itself.
 */
using UnityEngine;
using System.Collections;

public class Pickup : MonoBehaviour 
{

	[System.Serializable]
	public class EntityIDEffectNamePair
	{
		public EntityID entityID;		
		public string effectName;		
	}

	Game game;

	/// <summary>
	/// Guards PickedUp so the messages are sent once per trip out of the pool; Hide also sets it.
	/// </summary>
	bool hasBeenPickedUp = false;
	public EntityID id;
	public string[] messagesOnPickup;
	public ParticleSystem glowEffect;
	public EntityID correctVehicle;
	public int points;

	public EntityIDEffectNamePair[] hitByEffects;
	
	public EffectPlayer hideEffectPlayer;
	public Animation hideAnimation;
		
	void Awake () 
	{
		game = GameObject.FindObjectOfType(typeof(Game)) as Game;
		
		if(hideAnimation != null)
		{
			hideAnimation.Play();
		}
	}
	
	void OnLeavePool()
	{		
		foreach (EntityIDEffectNamePair pair in hitByEffects)
        {
			EffectPlayer effect = FindEffectPlayer(pair.effectName);
			if(effect != null)
			{
				effect.Rewind();		
			}
		}
		
		hasBeenPickedUp = false;
		
		// Sets the glow for whichever vehicle is active when the pickup reappears.
		if (game != null && game.activeVehicle != null)
		{
			OnTransformedToVehicle(game.activeVehicle.id);	
		}
		
		if(hideAnimation != null)
		{
			hideAnimation.Stop();
			// Samples frame zero so the pickup shows its un-hidden pose again.
			hideAnimation.clip.SampleAnimation(hideAnimation.gameObject, 0);
		}			
	}
	
	public void OnTransformedToVehicle(EntityID vehicleID)
	{
		if (glowEffect == null)
			return;
				
		// The glow plays only when the vehicle matches. Otherwise particles are cleared and the
		// renderer is turned off, so nothing is left on screen.
		bool correct = vehicleID == correctVehicle;
				
		if (correct == true)
		{
			glowEffect.gameObject.GetComponent<Renderer>().enabled = true;
			glowEffect.Play();
		}
		else
		{
			glowEffect.Clear();
			glowEffect.gameObject.GetComponent<Renderer>().enabled = false;
			glowEffect.Stop();
		}
	}
	
	
	public void PickedUp()
	{
		if (hasBeenPickedUp)
			return;
		
		hasBeenPickedUp = true;
		
		foreach (string message in messagesOnPickup)
		{
			// Empty entries are skipped. Each message goes up the hierarchy with this pickup as
			// its argument, and a missing receiver raises no error.
			if (message != string.Empty)
				SendMessageUpwards(message, this, SendMessageOptions.DontRequireReceiver);			
		}
	}
	
	public void Hide()
	{
		hasBeenPickedUp = true;
				
		if(hideEffectPlayer != null)
		{
			hideEffectPlayer.Play(null);	
		}
		
		if(hideAnimation != null)
		{
			hideAnimation.Play();
		}
	}
	
	public void PlayHitByVehicleEffectAndRemove(EntityID vehicle)
	{
		// Only the first pair for the vehicle is used. With an effect, removal waits for the
		// effect to finish. With a missing effect, only a warning is logged and no removal
		// happens. With no pair, the pickup is removed at once.
		foreach (EntityIDEffectNamePair pair in hitByEffects)
        {
			if(pair.entityID == vehicle)
			{
				EffectPlayer effect = FindEffectPlayer(pair.effectName);
				if(effect != null)
				{
					StartCoroutine(PlayEffectRoutine(effect));
				}
				else
				{
					Hello.D.LogWarning("Pickup.PlayHitByVehicleEffectAndRemove: Couldn't find effectPlayer.");
				}
				return;
			}
		}
		SendMessage("Remove");
	}
	
	EffectPlayer FindEffectPlayer(string name)
	{
		Transform effectTransform = transform.FindChild(name);
		if(effectTransform == null)
		{
			return null;
		}
		
		EffectPlayer effect = effectTransform.GetComponent<EffectPlayer>();
		if(effect == null)
		{
			return null;
		}
		
		return effect;		
	}
	
	IEnumerator PlayEffectRoutine(EffectPlayer effectPlayer)
	{
		effectPlayer.gameObject.active = true;
		// Waits until the effect object reports active before it is played.
		while(effectPlayer.gameObject.active == false)
		{
			yield return new WaitForEndOfFrame();	
		}
		effectPlayer.Play(new EffectPlayer.OnComplete(OnEffectComplete));
	}
	
	void OnEffectComplete()
	{		
		SendMessage("Remove");
	}
}
