/*
 * Scrolls the earth material's cloud detail texture every frame, and spins the earth about its up
 * axis unless DidDrag has reported a drag.
 */
using UnityEngine;

public class EarthTextureController : MonoBehaviour {
	
	public Material		earthMaterial;
	public float		cloudSpeed = -0.1f;
	public float		earthRotationSpeed = -5.0f;
	
	/// <summary>
	/// Keeps growing without wrapping; at -0.1 per second, the offset reaches -6 after a minute.
	/// </summary>
	private float		cloudRotation;
	
	private Transform	ownTransform;
	
	private bool		didDrag = false;
	
	void Awake()
	{
		ownTransform = transform;
		
	}

	void LateUpdate()
	{
		cloudRotation += Time.deltaTime * cloudSpeed;
		
		earthMaterial.SetTextureOffset("_DetailTex", Vector2.right * cloudRotation);
		if (didDrag == false)
		{
			ownTransform.Rotate (Vector3.up * earthRotationSpeed * Time.deltaTime);
		}				
	}
	
	/// <summary>
	/// true stops the automatic spin; false lets it resume.
	/// </summary>
	void DidDrag(bool state)
	{
		didDrag = state;
	}
}
