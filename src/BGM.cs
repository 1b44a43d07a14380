/*
 * Keeps one persistent background-music player that fades between tracks chosen by prefab name.
 * Play starts PlayRoutine, which builds the matching prefab under this object through LoadBGM and
 * crossfades it against the current source; Stop starts StopRoutine, which fades the current
 * source out and destroys it. Both routines share currentAudioSource and the isCrossfading flag,
 * and a call made while either routine runs is dropped, not queued.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Audio/BGM")]
public class BGM : MonoBehaviour 
{
	public GameObject[] bgmPrefabs;
	public float crossFadeDuration = 1.0f;
	
	private AudioSource currentAudioSource;
	private bool isCrossfading;
	
	void Awake()
	{	
		// Any earlier BGM wins: a newly loaded duplicate destroys its own object, so one player
		// survives scene changes.
		if(FindObjectsOfType(typeof(BGM)).Length > 1)
			Destroy(this.gameObject);
	}
	
	// Use this for initialization
	void Start () 
	{
		DontDestroyOnLoad(this.gameObject);
	}
	
	public void Play(string key)
	{
		if(isCrossfading)
			return;
		
		StartCoroutine("PlayRoutine", key);
	}
	
	private IEnumerator PlayRoutine(string key)
	{
		isCrossfading = true;
		
		AudioSource newAudioSource = LoadBGM(key);
		// An unknown key clears the flag before calling Stop, because Stop refuses to run while
		// isCrossfading is set; the current track then fades to silence.
		if(newAudioSource == null)
		{
			isCrossfading = false;
			Stop();
			yield break;
		}
		newAudioSource.Play();
		
		while(!newAudioSource.isPlaying)
			yield return new WaitForEndOfFrame();
		
		if(currentAudioSource == null)
			newAudioSource.volume = 1.0f;
		else
		{
			float endTime = Time.time + crossFadeDuration;
			
			while(Time.time <= endTime)
			{	
				// t grows linearly from 0 to 1 over crossFadeDuration; with a duration of 1 and
				// 0.25 s left, t is 0.75, so the old track sits at 0.25 volume and the new one at
				// 0.75.
				float t = 1.0f - ((endTime - Time.time) / crossFadeDuration);
				
				currentAudioSource.volume = Mathf.Lerp(1.0f, 0, t);
				newAudioSource.volume = Mathf.Lerp(0, 1.0f, t);
				
				yield return new WaitForEndOfFrame();
			}
			
			currentAudioSource.Stop();
			Destroy(currentAudioSource.gameObject);
			currentAudioSource = null;
		}
		
		currentAudioSource = newAudioSource;
		yield return new WaitForEndOfFrame();	
		
		isCrossfading = false;
	}

	public void Stop(bool destroy = false)
	{
		if(currentAudioSource == null || isCrossfading)
			return;
	
		StartCoroutine("StopRoutine", destroy);
	}
	
	IEnumerator StopRoutine(bool destroy)
	{
		isCrossfading = true;
		
		float endTime = Time.time + crossFadeDuration;
			
		while(Time.time <= endTime)
		{	
			float t = 1.0f - ((endTime - Time.time) / crossFadeDuration);
			currentAudioSource.volume = Mathf.Lerp(1.0f, 0, t);
			yield return new WaitForEndOfFrame();
		}
		
		currentAudioSource.Stop();
		Destroy(currentAudioSource.gameObject);
		currentAudioSource = null;
		
		isCrossfading = false;
		
		if(destroy)
			Destroy(gameObject);
	}
	
	private AudioSource LoadBGM(string key)
	{
		GameObject prefab = null;
		
		// The first prefab whose name equals the key wins; no match returns null.
		foreach(GameObject bgmPrefab in bgmPrefabs)
			if(bgmPrefab.name == key)
			{
				prefab = bgmPrefab;
				break;
			}
		
		if(prefab == null)
			return null;
		
		GameObject go = Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		
		DontDestroyOnLoad(go);
		
		return go.GetComponent<AudioSource>();
	}
}
