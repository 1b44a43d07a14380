using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the particle systems on and below its object and reports completion after duration.
/// A "PlayEffect" message with a child's name plays the EffectPlayer of that child.
/// </summary>
public class EffectPlayer : MonoBehaviour
{
	public delegate void OnComplete();

	public float duration = 1f;

	public void Play(OnComplete onComplete)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(PlayRoutine(onComplete));
	}

	private IEnumerator PlayRoutine(OnComplete onComplete)
	{
		foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>())
		{
			particles.Play();
		}
		yield return new WaitForSeconds(duration);
		if(onComplete != null) onComplete();
	}

	/// <summary>
	/// Back to the unplayed state: stopped, cleared and hidden.
	/// </summary>
	public void Rewind()
	{
		StopAllCoroutines();
		foreach(ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
		{
			particles.Stop();
			particles.Clear();
		}
		gameObject.SetActive(false);
	}

	void PlayEffect(string effectName)
	{
		Transform effect = transform.FindChild(effectName);
		if(effect != null) effect.GetComponent<EffectPlayer>().Play(null);
	}
}
