/*
 * A pooled vehicle the player can drive. When it leaves the pool, idle plays on layer 0 and the
 * two turn clips on layers 1 and 2 at zero weight. LateUpdate then spins the wheel bones from
 * forward motion and weights the turn clips from smoothed sideways motion. Show and Hide scale the
 * vehicle in and out with tweens, and when Hide finishes the vehicle goes back to the pool. It
 * collects pickups and fires trigger zones only while possessed.
 */
using UnityEngine;
using System.Collections;

public class Vehicle : MonoBehaviour
{
	public Animation animation;
	public VehiclePickupAnimationPlayer pickupAnimationPlayer;
	
	public bool isTransforming {get;private set;}
	private TweenChain showTweenChain;
	private TweenChain hideTweenChain;
	private Renderer _vehicleRenderer;

	public EntityID id;
	public bool isPossessed;
	public bool isInvincible {get;private set;}
	public bool isLandVehicle;
	public AudioClip backgroundMusic;

	public Transform[] wheelBones;
	/// <summary>
	/// Position from the previous LateUpdate; the per-frame delta drives the wheels and the
	/// steering.
	/// </summary>
	Vector3 lastPosition = Vector3.zero;
	ElasticSmoothDamp elasticity = new ElasticSmoothDamp();
	/// <summary>
	/// Set by Reset so the next LateUpdate rebases lastPosition rather than reading the jump as
	/// movement.
	/// </summary>
	bool isResetting;
	Lanes lanes;

	public Texture defaultTexture;
	public Texture pimpedTexture;
	public int pimpIndex = 1;

	public float arbitraryElasticityValueA = 0.04f;
	public float arbitraryElasticityValueB = 0.96f;
	
	void Awake()
	{
		SetupTweens();
		
		this.isTransforming = false;
		elasticity.pull = arbitraryElasticityValueA;
		elasticity.carryOver = arbitraryElasticityValueB;
		isPimped = false;
	}

	void Start()
	{
		lanes = FindObjectOfType(typeof(Lanes)) as Lanes;
	}
	
	void OnLeavePool()
	{
		animation["idle"].layer = 0;
		animation["idle"].wrapMode = WrapMode.Loop;
		animation["idle"].weight = 1;
		animation.Play("idle");

		animation["turnLeft"].layer = 1;
		animation["turnLeft"].wrapMode = WrapMode.Loop;
		animation["turnLeft"].weight = 0;
		animation.Play("turnLeft");
		
		animation["turnRight"].layer = 2;
		animation["turnRight"].wrapMode = WrapMode.Loop;
		animation["turnRight"].weight = 0;
		animation.Play("turnRight");

		// Uses the alternate texture once the accumulated completed count reaches pimpIndex. With
		// pimpIndex 1, one completion is enough.
		isPimped = pimpIndex <= TransportersSettings.GetAccumulatedScoreData().completed;
		
		isInvincible = false;
	}

	/// <summary>
	/// Reads and writes the shared material's main texture, so the change reaches every renderer
	/// using that material.
	/// </summary>
	bool isPimped{
		get
		{
			return vehicleRenderer.sharedMaterial.mainTexture == pimpedTexture;
		}

		set
		{
			vehicleRenderer.sharedMaterial.mainTexture = value ? pimpedTexture : defaultTexture;
		}
	}
	
	Renderer vehicleRenderer {
		get
		{
			// Finds the first SkinnedMeshRenderer among the children on first use and caches it.
			if(_vehicleRenderer == null) _vehicleRenderer = GetComponentInChildren(typeof(SkinnedMeshRenderer)) as Renderer;
			return _vehicleRenderer;
		}
	}
	
	void Update()
	{
		// The X and Z keys switch the texture on and off at runtime.
		if(Input.GetKeyDown(KeyCode.X))
		{
			isPimped = true;
		}
		
		if(Input.GetKeyDown(KeyCode.Z))
		{
			isPimped = false;
		}
	}
	
	public void Reset()
	{
		isResetting = true;
	}

	void FixedUpdate()
	{
		// The smoother steps at the physics rate, while its target is set once per rendered frame
		// in LateUpdate.
		elasticity.Update();
	}

	public void Invincibility(float duration)
	{
		// Started by name so a new spell replaces the running one instead of being cut short by it.
		StopCoroutine("InvincibilityRoutine");
		StartCoroutine("InvincibilityRoutine", duration);
	}

	IEnumerator InvincibilityRoutine(float duration)
	{
		isInvincible = true;
		yield return new WaitForSeconds(duration);
		isInvincible = false;
	}

	void LateUpdate()
	{
		if(isResetting)
		{
			lastPosition = transform.position;
			elasticity.Reset();
			isResetting = false;
		}
		
		Vector3 currentPosition = transform.position;
		Vector3 delta = currentPosition - lastPosition;
		
		foreach(Transform bone in wheelBones)
		{
			if(delta.z == 0) continue;
			// Spins each wheel 40 degrees per unit moved forward.
			bone.Rotate(delta.z*40f, 0, 0);
		}

		if(lanes != null)
		{
			elasticity.target = delta.x;
			// Example: a smoothed position of -0.2 with 3 lanes puts weight 0.66 on turnLeft and 0
			// on turnRight.
			float targetWeight = Mathf.Abs(elasticity.position) * lanes.count * 1.1f;
			animation["turnLeft"].weight = elasticity.position < 0 ? targetWeight : 0;
			animation["turnRight"].weight = elasticity.position > 0 ? targetWeight : 0;
		}

		lastPosition = currentPosition;
	}
	
	private void SetupTweens()
	{
		TweenConfig hideTweenConfig = new TweenConfig().
			setEaseType(EaseType.QuintIn).
				scale(new Vector3(0.01f, 0.01f, 0.01f), false);

		hideTweenChain = new TweenChain();
		hideTweenChain.append(new Tween(transform, 0.25f, hideTweenConfig, null));
		hideTweenChain.setOnCompleteHandler(HideComplete);
		
		TweenConfig showTweenConfig = new TweenConfig().
			setEaseType(EaseType.ElasticOut).
				scale(Vector3.one, false);
		
		showTweenChain = new TweenChain();
		showTweenChain.appendDelay(0.3f).append(new Tween(transform, 1, showTweenConfig, null));
		showTweenChain.setOnCompleteHandler(ShowComplete);
	}

	public void Show()
	{
		// Starts tiny so the chain's 0.3 second delay and one-second elastic grow begin from
		// almost nothing.
		transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		showTweenChain.restart(true);
		isTransforming = true;
	}
	
	private void ShowComplete(object tween)
	{
		transform.localScale = Vector3.one;
		isTransforming = false;
	}
	
	public void Hide()
	{
		// Starts at full size; the 0.25 second QuintIn shrink ends in HideComplete.
		transform.localScale = Vector3.one;
		hideTweenChain.restart(true);
		isTransforming = true;
	}
	
	private void HideComplete(object tween)
	{
		// Zero scale keeps the vehicle hidden until the pool reuses it, and TransformTo restores
		// the scale.
		transform.localScale = Vector3.zero;
		SendMessage("ReturnToPool");
		isTransforming = false;
	}

	public void TurnLeft()
	{
		lanes.Left();
	}

	public void TurnRight()
	{
		lanes.Right();
	}

	public void PlayPickupAnimation()
	{
		if(pickupAnimationPlayer != null)
		{
			pickupAnimationPlayer.Trigger();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// Only the possessed vehicle collects pickups and fires zones; one being hidden is
		// ignored.
		if(!isPossessed) return;
		
		Pickup pickup = other.GetComponent<Pickup>();
		if(pickup != null) pickup.PickedUp();
		
		TriggerZone triggerZone = other.GetComponent<TriggerZone>();
		if(triggerZone != null) triggerZone.Trigger();
	}
}
