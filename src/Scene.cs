using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Root of a scene that Main loads additively. Destruct removes the root and every object listed
/// for the scene with AddToScenesDestroyList.
/// </summary>
public class Scene : MonoBehaviour
{
	private static Dictionary<string, List<GameObject>> mScenesDestroyList = new Dictionary<string, List<GameObject>>();

	public virtual void Enable()
	{
	}

	public virtual void Show(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		if (onDone != null)
		{
			onDone();
		}
	}

	public virtual void Hide(UIShowHideGroup.UIOnShowHideDelegate onDone)
	{
		if (onDone != null)
		{
			onDone();
		}
	}

	public virtual void Destruct()
	{
		List<GameObject> list;
		if (mScenesDestroyList.TryGetValue(name, out list))
		{
			foreach (GameObject go in list)
			{
				if (go != null)
				{
					Destroy(go);
				}
			}
			mScenesDestroyList.Remove(name);
		}
		Destroy(gameObject);
	}

	public static void AddToScenesDestroyList(string sceneName, GameObject go)
	{
		if (!mScenesDestroyList.ContainsKey(sceneName))
		{
			mScenesDestroyList[sceneName] = new List<GameObject>();
		}
		mScenesDestroyList[sceneName].Add(go);
	}
}
