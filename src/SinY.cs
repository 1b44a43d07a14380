/*
 * Moves the object around its starting local position, with y on a sine at speed and x on a cosine
 * at 0.3 of that speed.
 */
using UnityEngine;

public class SinY : BaseBehaviour
{
	public float speed = 1;
	public float amount = 1;
	private Vector3 startPosition;

	protected override void Start ()
	{
		base.Start ();
		startPosition = this.transform.localPosition;
	}
	
	void Update ()
	{
		Vector3 pos = this.transform.localPosition;
		pos.x = Mathf.Cos(Time.time*speed*0.3f) * amount + startPosition.x;
		pos.y = Mathf.Sin(Time.time*speed) * amount + startPosition.y;
		this.transform.localPosition = pos;
	}
}
