// Stand-in for GoKit: Go (the runner), Tween, TweenChain, TweenConfig, EaseType and the Transform extensions.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub has only three ease types; GoKit's EaseType has many more.
/// </summary>
public enum EaseType
{
	Linear,
	QuintIn,
	ElasticOut,
}

/// <summary>
/// Runs every added tween once a frame in game time, until it ends or is killed.
/// </summary>
public class Go : MonoBehaviour
{
	static Go mInstance;
	static List<AbstractTween> mTweens = new List<AbstractTween>();

	public static void addTween(AbstractTween tween)
	{
		if (mInstance == null)
		{
			mTweens.Clear();
			GameObject go = new GameObject("GoKit");
			mInstance = go.AddComponent<Go>();
			DontDestroyOnLoad(go);
		}
		if (!mTweens.Contains(tween)) mTweens.Add(tween);
	}

	public static void killAllTweensWithTarget(object target)
	{
		mTweens.RemoveAll(t => t.HasTarget(target));
	}

	void Update()
	{
		foreach (AbstractTween tween in mTweens.ToArray())
		{
			if (mTweens.Contains(tween) && (tween.IsDead() || tween.Advance(Time.deltaTime))) mTweens.Remove(tween);
		}
	}
}

public abstract class AbstractTween
{
	Action<AbstractTween> mOnComplete;

	protected AbstractTween(Action<AbstractTween> onComplete)
	{
		mOnComplete = onComplete;
	}

	public AbstractTween setOnCompleteHandler(Action<AbstractTween> onComplete)
	{
		mOnComplete = onComplete;
		return this;
	}

	/// <summary>
	/// Plays again from the start (GoKit's skipDelay has no delay to skip here).
	/// </summary>
	public void restart(bool skipDelay = true)
	{
		Rewind();
		Go.addTween(this);
	}

	/// <summary>
	/// Moves on by dt seconds; true once finished (the completion handler has then run).
	/// </summary>
	public bool Advance(float dt)
	{
		if (!Step(dt)) return false;
		if (mOnComplete != null) mOnComplete(this);
		return true;
	}

	internal abstract void Rewind();
	internal abstract bool Step(float dt);
	internal abstract bool HasTarget(object target);

	/// <summary>
	/// A tween whose target was destroyed is dropped without completing.
	/// </summary>
	internal abstract bool IsDead();
}

public class TweenConfig
{
	/// <summary>
	/// Only scale and local Euler angles can be tweened here, unlike GoKit's TweenConfig, which
	/// also covers position, rotation and more.
	/// </summary>
	internal enum Property { Scale, LocalEulerAngles }

	internal List<Property> properties = new List<Property>();
	internal List<Vector3> values = new List<Vector3>();
	internal List<bool> relative = new List<bool>();
	internal EaseType easeType = EaseType.Linear;

	public TweenConfig setEaseType(EaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public TweenConfig scale(Vector3 endValue, bool isRelative)
	{
		return Add(Property.Scale, endValue, isRelative);
	}

	internal TweenConfig Add(Property property, Vector3 endValue, bool isRelative)
	{
		properties.Add(property);
		values.Add(endValue);
		relative.Add(isRelative);
		return this;
	}
}

public class Tween : AbstractTween
{
	public EaseType easeType;

	Transform mTarget;
	float mDuration;
	TweenConfig mConfig;
	float mElapsed;
	Vector3[] mStart;

	public Tween(Transform target, float duration, TweenConfig config, Action<AbstractTween> onComplete) : base(onComplete)
	{
		mTarget = target;
		mDuration = duration;
		mConfig = config;
		easeType = config.easeType;
	}

	internal override void Rewind()
	{
		mElapsed = 0f;
		mStart = null;
	}

	/// <summary>
	/// The start values are read from the target when the tween begins to run.
	/// </summary>
	internal override bool Step(float dt)
	{
		int count = mConfig.properties.Count;
		if (mStart == null)
		{
			mStart = new Vector3[count];
			for (int i = 0; i < count; i++) mStart[i] = Get(mConfig.properties[i]);
		}
		mElapsed += dt;
		float t = mDuration > 0f ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
		float eased = Ease(easeType, t);
		for (int i = 0; i < count; i++)
		{
			Vector3 end = mConfig.relative[i] ? mStart[i] + mConfig.values[i] : mConfig.values[i];
			Set(mConfig.properties[i], mStart[i] + (end - mStart[i]) * eased);
		}
		return t >= 1f;
	}

	internal override bool HasTarget(object target)
	{
		return (object)mTarget == target;
	}

	internal override bool IsDead()
	{
		return mConfig.properties.Count > 0 && mTarget == null;
	}

	Vector3 Get(TweenConfig.Property property)
	{
		return property == TweenConfig.Property.Scale ? mTarget.localScale : mTarget.localEulerAngles;
	}

	void Set(TweenConfig.Property property, Vector3 value)
	{
		if (property == TweenConfig.Property.Scale) mTarget.localScale = value;
		else mTarget.localEulerAngles = value;
	}

	static float Ease(EaseType type, float t)
	{
		switch (type)
		{
			case EaseType.QuintIn:
				return t * t * t * t * t;
			case EaseType.ElasticOut:
				if (t <= 0f || t >= 1f) return t;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3)) + 1f;
			default:
				return t;
		}
	}
}

/// <summary>
/// Plays its tweens and delays one after another.
/// </summary>
public class TweenChain : AbstractTween
{
	List<AbstractTween> mItems = new List<AbstractTween>();
	int mIndex;

	public TweenChain() : base(null)
	{
	}

	public TweenChain append(AbstractTween tween)
	{
		mItems.Add(tween);
		return this;
	}

	public TweenChain appendDelay(float delay)
	{
		return append(new Tween(null, delay, new TweenConfig(), null));
	}

	internal override void Rewind()
	{
		mIndex = 0;
		foreach (AbstractTween item in mItems) item.Rewind();
	}

	internal override bool Step(float dt)
	{
		while (mIndex < mItems.Count)
		{
			if (!mItems[mIndex].Advance(dt)) return false;
			mIndex++;
			dt = 0f;
		}
		return true;
	}

	internal override bool HasTarget(object target)
	{
		return mItems.Exists(item => item.HasTarget(target));
	}

	internal override bool IsDead()
	{
		return mItems.Exists(item => item.IsDead());
	}
}

public static class GoKitTweenExtensions
{
	public static Tween scaleTo(this Transform self, float duration, Vector3 endValue)
	{
		return Start(self, duration, new TweenConfig().scale(endValue, false));
	}

	public static Tween localEularAnglesTo(this Transform self, float duration, Vector3 endValue)
	{
		return Start(self, duration, new TweenConfig().Add(TweenConfig.Property.LocalEulerAngles, endValue, false));
	}

	static Tween Start(Transform target, float duration, TweenConfig config)
	{
		Tween tween = new Tween(target, duration, config, null);
		Go.addTween(tween);
		return tween;
	}
}
