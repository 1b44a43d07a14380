using UnityEngine;
using System.Collections.Generic;

public static class Utils
{
	/// <summary>
	/// How strongly a chunk is bent along its length, from its start (0) to its next anchor (1).
	/// </summary>
	public enum AnimationCurveType
	{
		Full,
		Flat,
		FadeIn,
		FadeOut
	}

	public static AnimationCurve GetAnimationCurve(AnimationCurveType type)
	{
		switch(type)
		{
		case AnimationCurveType.Flat:
			return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
		case AnimationCurveType.FadeIn:
			return new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		case AnimationCurveType.FadeOut:
			return new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		}
		return new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1));
	}

	/// <summary>
	/// A point on a sphere of the given radius (plus altitude) from latitude and longitude in degrees.
	/// </summary>
	public static Vector3 LLARVector(float latitude, float longitude, float altitude, float radius)
	{
		float lat = latitude * Mathf.Deg2Rad;
		float lon = longitude * Mathf.Deg2Rad;
		float r = radius + altitude;
		return new Vector3(r * Mathf.Cos(lat) * Mathf.Cos(lon), r * Mathf.Sin(lat), r * Mathf.Cos(lat) * Mathf.Sin(lon));
	}

	public static T DequeueFromList<T>(List<T> list)
	{
		T item = list[0];
		list.RemoveAt(0);
		return item;
	}

	public static EntityID RandomValueEntityID(this EntityID[] values)
	{
		return values[Random.Range(0, values.Length)];
	}
}
