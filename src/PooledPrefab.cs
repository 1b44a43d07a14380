using UnityEngine;

/// <summary>
/// Added by the Pool to each instance it makes, so the instance can be handed back.
/// </summary>
public class PooledPrefab : MonoBehaviour
{
	[HideInInspector] public Pool pool;
	[HideInInspector] public string resourcePath;

	public void ReturnToPool()
	{
		pool.Return(this);
	}
}
