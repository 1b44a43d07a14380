using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Background music kept across scene loads. Crossfade fades the playing clip out and the new one in
/// over the duration; each source that has faded out is stopped and removed.
/// </summary>
public class Music : MonoBehaviour
{
	private static Music mInstance;
	
	private List<AudioSource> mSources = new List<AudioSource>();
	private AudioSource mCurrent;
	private float mDuration;
	
	/// <summary>
	/// A null clip only fades out; the clip already playing, passed again, carries on as it is.
	/// </summary>
	public static void Crossfade(AudioClip clip, float duration)
	{
		if (mInstance == null)
		{
			GameObject go = new GameObject("Music");
			DontDestroyOnLoad(go);
			mInstance = go.AddComponent<Music>();
		}
		mInstance.DoCrossfade(clip, duration);
	}
	
	private void DoCrossfade(AudioClip clip, float duration)
	{
		if (mCurrent != null && mCurrent.clip == clip)
		{
			return;
		}
		mDuration = duration;
		mCurrent = null;
		if (clip != null)
		{
			mCurrent = gameObject.AddComponent<AudioSource>();
			mCurrent.clip = clip;
			mCurrent.volume = 0;
			mCurrent.Play();
			mSources.Add(mCurrent);
		}
	}
	
	void Update()
	{
		float step = mDuration > 0 ? Time.deltaTime / mDuration : 1;
		for (int i = mSources.Count - 1; i >= 0; i--)
		{
			AudioSource source = mSources[i];
			if (source == mCurrent)
			{
				source.volume = Mathf.Min(1, source.volume + step);
			}
			else
			{
				source.volume = Mathf.Max(0, source.volume - step);
				if (source.volume <= 0)
				{
					source.Stop();
					Destroy(source);
					mSources.RemoveAt(i);
				}
			}
		}
	}
}
