using UnityEngine;
using System.Collections;

/// <summary>
/// Follows its target along the track: forward at once, sideways and up smoothed. The camera is a
/// child placed behind the rig, so tilting the rig to the land or sea angle swings it up or down.
/// </summary>
public class CameraRig : MonoBehaviour
{
	public float landAngle = 20f;
	public float seaAngle = 35f;
	public float angleTransitionDuration = 1.5f;
	public float followSmoothTime = 0.2f;

	private Transform target;
	private float angle;
	private float velocityX;
	private float velocityY;

	void Awake()
	{
		SetAngle(landAngle);
	}

	public void SetTargetTransform(Transform target)
	{
		this.target = target;
		transform.position = target.position;
	}

	public void TransitionToSeaAngle()
	{
		StopCoroutine("TransitionRoutine");
		StartCoroutine("TransitionRoutine", seaAngle);
	}

	public void TransitionToLandAngle()
	{
		StopCoroutine("TransitionRoutine");
		StartCoroutine("TransitionRoutine", landAngle);
	}

	private IEnumerator TransitionRoutine(float targetAngle)
	{
		float startAngle = angle;
		float t = 0;
		while(t < 1)
		{
			t = Mathf.Min(1, t + Time.deltaTime / angleTransitionDuration);
			SetAngle(Mathf.Lerp(startAngle, targetAngle, t));
			yield return null;
		}
	}

	private void SetAngle(float angle)
	{
		this.angle = angle;
		transform.rotation = Quaternion.Euler(angle, 0, 0);
	}

	void LateUpdate()
	{
		if(target == null) return;
		Vector3 position = transform.position;
		position.x = Mathf.SmoothDamp(position.x, target.position.x, ref velocityX, followSmoothTime);
		position.y = Mathf.SmoothDamp(position.y, target.position.y, ref velocityY, followSmoothTime);
		position.z = target.position.z;
		transform.position = position;
	}
}
