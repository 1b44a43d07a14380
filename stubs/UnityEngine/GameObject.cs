// Stand-in for Unity's GameObject: components, activation, tags and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true, mLive, mTemplate, mKeep;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Engine.Register(this);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return !mTemplate && mActiveSelf && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); }
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			mActiveSelf = value;
			Engine.Refresh(this);
		}

		public void SetActiveRecursively(bool state)
		{
			foreach (GameObject go in Engine.Tree(this))
				go.mActiveSelf = state;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType);
			c.mGameObject = this;
			mComponents.Add(c);
			Engine.Added(c);
			return c;
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c))
					return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return Collect<T>(new[] { this });
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component GetComponentInChildren(Type type)
		{
			foreach (GameObject go in Engine.Tree(this))
			{
				Component c = go.activeInHierarchy ? go.GetComponent(type) : null;
				if (c != null)
					return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<GameObject> tree = Engine.Tree(this);
			if (!includeInactive)
				tree.RemoveAll(go => !go.activeInHierarchy);
			return Collect<T>(tree);
		}

		static T[] Collect<T>(IEnumerable<GameObject> objects)
		{
			List<T> found = new List<T>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.mComponents)
				{
					if (c is T)
						found.Add((T)(object)c);
				}
			}
			return found.ToArray();
		}

		public static GameObject Find(string name)
		{
			GameObject go = Engine.Find(name);
			if (go != null && go.activeInHierarchy)
				return go;
			foreach (GameObject other in Engine.sObjects)
			{
				if (!other.mDestroyed && other.name == name && other.activeInHierarchy)
					return other;
			}
			return null;
		}

		/// <summary>
		/// A tag that no object carries gives null here, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.sObjects)
			{
				if (!go.mDestroyed && go.tag == tag && go.activeInHierarchy)
					return go;
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(methodName, value, options, activeInHierarchy ? new[] { this } : new GameObject[0]);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> chain = new List<GameObject>();
			for (Transform t = mTransform; t != null; t = t.mParent)
			{
				if (t.mGameObject.activeInHierarchy)
					chain.Add(t.mGameObject);
			}
			Engine.Send(methodName, value, options, chain);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			SendMessageUpwards(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> tree = Engine.Tree(this);
			tree.RemoveAll(go => !go.activeInHierarchy);
			Engine.Send(methodName, parameter, options, tree);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}
	}
}
