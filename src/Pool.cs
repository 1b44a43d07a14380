using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps the prefabs loaded from Resources and their idle instances, inactive under this object.
/// An instance handed out gets OnLeavePool; PooledPrefab.ReturnToPool puts it back for reuse.
/// </summary>
public class Pool : MonoBehaviour
{
	private Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	private Dictionary<string, List<PooledPrefab>> idle = new Dictionary<string, List<PooledPrefab>>();

	public Coroutine WarmupFromResources(int count, string[] paths)
	{
		return StartCoroutine(WarmupRoutine(count, paths));
	}

	/// <summary>
	/// Loads one prefab a frame and tops its idle instances up to count; 0 only loads the prefab.
	/// </summary>
	private IEnumerator WarmupRoutine(int count, string[] paths)
	{
		foreach(string path in paths)
		{
			Load(path);
			while(idle[path].Count < count)
			{
				Store(Create(path));
			}
			yield return null;
		}
	}

	public T GetAsComponent<T>(EntityID id) where T : Component
	{
		string path = EntityIDSubsets.GetResourcePath(id);
		Load(path);
		List<PooledPrefab> list = idle[path];
		PooledPrefab instance;
		if(list.Count > 0)
		{
			instance = list[list.Count - 1];
			list.RemoveAt(list.Count - 1);
		}
		else
		{
			instance = Create(path);
		}
		instance.gameObject.SetActive(true);
		instance.BroadcastMessage("OnLeavePool", SendMessageOptions.DontRequireReceiver);
		return instance.GetComponent<T>();
	}

	/// <summary>
	/// Destroys the idle instances of these IDs and forgets their prefabs; instances still in use
	/// are destroyed when they come back.
	/// </summary>
	public Coroutine Unload(EntityID[] ids)
	{
		return StartCoroutine(UnloadRoutine(ids));
	}

	private IEnumerator UnloadRoutine(EntityID[] ids)
	{
		foreach(string path in EntityIDSubsets.GetResourcePaths(ids))
		{
			List<PooledPrefab> list;
			if(!idle.TryGetValue(path, out list)) continue;
			foreach(PooledPrefab instance in list)
			{
				Destroy(instance.gameObject);
			}
			idle.Remove(path);
			prefabs.Remove(path);
			yield return null;
		}
	}

	public void Return(PooledPrefab instance)
	{
		List<PooledPrefab> list;
		if(!idle.TryGetValue(instance.resourcePath, out list))
		{
			Destroy(instance.gameObject);
			return;
		}
		// A second return of the same instance is ignored, so it is never handed out twice.
		if(list.Contains(instance)) return;
		Store(instance);
	}

	private void Load(string path)
	{
		if(prefabs.ContainsKey(path)) return;
		prefabs[path] = Resources.Load(path) as GameObject;
		idle[path] = new List<PooledPrefab>();
	}

	private PooledPrefab Create(string path)
	{
		GameObject go = (GameObject)Instantiate(prefabs[path]);
		PooledPrefab instance = go.GetComponent<PooledPrefab>();
		if(instance == null) instance = go.AddComponent<PooledPrefab>();
		instance.pool = this;
		instance.resourcePath = path;
		return instance;
	}

	private void Store(PooledPrefab instance)
	{
		instance.gameObject.SetActive(false);
		instance.transform.parent = transform;
		idle[instance.resourcePath].Add(instance);
	}
}
