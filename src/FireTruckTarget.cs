/*
 * ShotAtFromPosition places the water at the nozzle, aims it at this object and, extinguishDelay
 * seconds later, stops both fire and water; OnLeavePool cancels that wait and relights the fire.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// A fire that the fire truck's water puts out.
/// </summary>
public class FireTruckTarget : MonoBehaviour
{
	public ParticleSystem fire;
	public ParticleSystem water;
	public float extinguishDelay = 0.5f;

	void OnLeavePool()
	{
		StopAllCoroutines();
		water.Stop();
		water.Clear();
		fire.Play();
	}

	public void ShotAtFromPosition(Transform nozzle)
	{
		water.transform.position = nozzle.position;
		water.transform.rotation = Quaternion.LookRotation(transform.position - nozzle.position);
		water.Play();
		StartCoroutine(ExtinguishRoutine());
	}

	private IEnumerator ExtinguishRoutine()
	{
		yield return new WaitForSeconds(extinguishDelay);
		fire.Stop();
		water.Stop();
	}
}
