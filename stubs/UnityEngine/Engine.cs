// Stand-in for Unity's player loop: object registry, lifecycle calls, messages, Instantiate and frame stepping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> sObjects = new List<GameObject>();
		static List<GameObject> sPending = new List<GameObject>();
		static List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo[]> sMethods = new Dictionary<string, MethodInfo[]>();
		static int sBuilding;
		static Stopwatch sPace;

		public static bool Paced { get; set; }

		public static void Reset()
		{
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mTransform.mParent == null)
					DestroyNow(go);
			}
			sObjects.Clear();
			sPending.Clear();
			sDestroyQueue.Clear();
			Coroutine.Stop(null, null);
			Coroutine.ResumeAll(false);
			Time.Reset();
			Input.Clear();
			PlayerPrefs.DeleteAll();
			Application.Reset();
			Collider.sOverlaps.Clear();
			AudioListener.volume = 1;
		}

		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames; i++)
				Frame();
		}

		public static void RunSeconds(float seconds)
		{
			Step(Mathf.RoundToInt(seconds * 60));
		}

		public static bool RunUntil(Func<bool> condition, float timeoutSeconds = 10)
		{
			Stopwatch clock = Stopwatch.StartNew();
			while (!condition() && clock.Elapsed.TotalSeconds < timeoutSeconds)
			{
				Frame();
				Thread.Sleep(1);
			}
			return condition();
		}

		public static GameObject Find(string nameOrPath)
		{
			string[] parts = nameOrPath.Split(new[] { '/' }, 2);
			foreach (GameObject go in sObjects)
			{
				if (go.mDestroyed || go.name != parts[0] || (parts.Length > 1 && go.mTransform.mParent != null))
					continue;
				Transform t = parts.Length > 1 ? go.mTransform.Find(parts[1]) : go.mTransform;
				if (t != null)
					return t.mGameObject;
			}
			return null;
		}

		static void Frame()
		{
			if (Paced)
			{
				if (sPace == null)
					sPace = Stopwatch.StartNew();
				int wait = (int)(1000.0 / 60 - sPace.Elapsed.TotalMilliseconds);
				if (wait > 0)
					Thread.Sleep(wait);
				sPace.Restart();
			}
			Time.BeginFrame();
			Input.BeginFrame();
			foreach (Behaviour b in Behaviours())
			{
				if (!b.mStarted && b.mEnableCalled)
				{
					b.mStarted = true;
					Call(b, "Start");
				}
			}
			while (Time.NextFixedStep())
				CallAll("FixedUpdate");
			Collider.TriggerPass();
			CallAll("Update");
			Coroutine.ResumeAll(false);
			CallAll("LateUpdate");
			RenderPass();
			Coroutine.ResumeAll(true);
			foreach (KeyValuePair<Object, float> entry in sDestroyQueue.ToArray())
			{
				if (entry.Value <= Time.time)
				{
					sDestroyQueue.Remove(entry);
					DestroyNow(entry.Key);
				}
			}
			sObjects.RemoveAll(go => go.mDestroyed);
			Application.ProcessLoads();
		}

		// Nothing is drawn, but each enabled camera still tells the scripts on the renderers it would
		// draw, with Camera.current set, as Unity does before rendering.
		static void RenderPass()
		{
			Object[] renderers = Object.FindObjectsOfType(typeof(Renderer));
			foreach (Camera camera in Object.FindObjectsOfType(typeof(Camera)))
			{
				if (!camera.enabled)
					continue;
				Camera.current = camera;
				foreach (Renderer renderer in renderers)
				{
					if (renderer.enabled)
						renderer.SendMessage("OnWillRenderObject", SendMessageOptions.DontRequireReceiver);
				}
			}
			Camera.current = null;
		}

		static List<Behaviour> Behaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in sObjects.ToArray())
			{
				if (go.mLive && !go.mDestroyed)
				{
					foreach (Component c in go.mComponents)
					{
						if (c is Behaviour)
							list.Add((Behaviour)c);
					}
				}
			}
			return list;
		}

		static void CallAll(string method)
		{
			foreach (Behaviour b in Behaviours())
			{
				if (b.mStarted && b.mEnableCalled && !b.mDestroyed)
					Call(b, method);
			}
		}

		internal static void Call(Component c, string method, object arg = null)
		{
			MethodInfo m = FindMethod(c.GetType(), method, arg);
			if (m != null)
				Invoke(c, m, arg);
		}

		static void Invoke(Component c, MethodInfo m, object arg)
		{
			try
			{
				ParameterInfo[] p = m.GetParameters();
				object value = arg ?? (p.Length == 1 && p[0].ParameterType.IsValueType ? Activator.CreateInstance(p[0].ParameterType) : null);
				m.Invoke(c, p.Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException);
			}
		}

		/// <summary>
		/// Exceptions from called scripts and coroutines go to standard output with an EXCEPTION
		/// prefix, not to Unity's console, and the frame carries on after them.
		/// </summary>
		internal static void LogException(Exception e)
		{
			Console.WriteLine("EXCEPTION: " + e);
		}

		internal static MethodInfo FindMethod(Type type, string name, object arg)
		{
			string key = type.FullName + ":" + name;
			MethodInfo[] candidates;
			if (!sMethods.TryGetValue(key, out candidates))
			{
				List<MethodInfo> list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
				{
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
							list.Add(m);
					}
				}
				candidates = list.ToArray();
				sMethods[key] = candidates;
			}
			if (arg != null)
			{
				foreach (MethodInfo m in candidates)
				{
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 1 && p[0].ParameterType.IsInstanceOfType(arg))
						return m;
				}
			}
			foreach (MethodInfo m in candidates)
			{
				if (m.GetParameters().Length == 0)
					return m;
			}
			return arg == null && candidates.Length > 0 ? candidates[0] : null;
		}

		internal static void Send(string method, object arg, SendMessageOptions options, IEnumerable<GameObject> targets)
		{
			bool received = false;
			foreach (GameObject go in targets)
			{
				foreach (Component c in go.mComponents.ToArray())
				{
					MethodInfo m = c is MonoBehaviour && !c.mDestroyed ? FindMethod(c.GetType(), method, arg) : null;
					if (m != null)
					{
						received = true;
						Invoke(c, m, arg);
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		internal static List<GameObject> Tree(GameObject root)
		{
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
			{
				int at = i + 1;
				foreach (Transform child in list[i].mTransform.mChildren)
					list.Insert(at++, child.mGameObject);
			}
			return list;
		}

		internal static void Register(GameObject go)
		{
			sObjects.Add(go);
			Refresh(go);
		}

		internal static void Added(Component c)
		{
			if (sBuilding > 0)
				sPending.Add(c.mGameObject);
			else if (c.mGameObject.mLive && c is Behaviour)
				Wake((Behaviour)c);
		}

		internal static void Refresh(GameObject root)
		{
			List<GameObject> tree = Tree(root);
			if (sBuilding > 0)
				sPending.AddRange(tree);
			else
				foreach (GameObject go in tree)
					RefreshOne(go);
		}

		static void RefreshOne(GameObject go)
		{
			if (go.mDestroyed)
				return;
			bool now = go.activeInHierarchy;
			if (!now && !go.mLive)
				return;
			go.mLive = now;
			for (int i = 0; i < go.mComponents.Count && go.mLive == now; i++)
			{
				Behaviour b = go.mComponents[i] as Behaviour;
				if (b == null || b.mDestroyed)
					continue;
				if (now)
					Wake(b);
				else
					Sleep(b);
			}
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.mAwoken)
			{
				b.mAwoken = true;
				Call(b, "Awake");
			}
			if (b.mEnabled && !b.mEnableCalled && b.mGameObject.mLive && !b.mDestroyed)
			{
				b.mEnableCalled = true;
				Call(b, "OnEnable");
			}
		}

		static void Sleep(Behaviour b)
		{
			if (b.mEnableCalled)
			{
				b.mEnableCalled = false;
				Call(b, "OnDisable");
			}
			if (b is MonoBehaviour)
				Coroutine.Stop((MonoBehaviour)b, null);
		}

		internal static void Build(Action build)
		{
			sBuilding++;
			try
			{
				build();
			}
			finally
			{
				sBuilding--;
			}
			if (sBuilding == 0)
			{
				while (sPending.Count > 0)
				{
					GameObject[] pending = sPending.ToArray();
					sPending.Clear();
					foreach (GameObject go in pending)
						RefreshOne(go);
				}
			}
		}

		internal static void MakeTemplate(GameObject root)
		{
			foreach (GameObject go in Tree(root))
			{
				go.mTemplate = true;
				sObjects.Remove(go);
			}
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			sDestroyQueue.Add(new KeyValuePair<Object, float>(obj, time));
		}

		/// <summary>
		/// A Transform passed alone is only flagged as destroyed and stays on its object, unlike
		/// Unity, which refuses to destroy a Transform and logs an error.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.mDestroyed)
				return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				go.mTransform.Attach(null);
				foreach (GameObject g in Tree(go))
				{
					foreach (Component c in g.mComponents.ToArray())
						DestroyComponent(c);
					g.mLive = false;
					g.mDestroyed = true;
				}
			}
			else if (component != null && !(component is Transform))
			{
				DestroyComponent(component);
				component.mGameObject.mComponents.Remove(component);
			}
			else
				obj.mDestroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null)
			{
				Sleep(b);
				if (b.mAwoken)
					Call(b, "OnDestroy");
			}
			c.mDestroyed = true;
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? (original as Component)?.mGameObject;
			if (source == null)
			{
				Object copy = original.ShallowCopy();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject clone = null;
			Build(() =>
			{
				clone = CopyTree(source, null, map);
				clone.name = source.name + "(Clone)";
				clone.mTransform.mLocalPosition = position ?? source.mTransform.position;
				clone.mTransform.mLocalRotation = rotation ?? source.mTransform.rotation;
				foreach (KeyValuePair<Object, Object> pair in map)
				{
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map, 0);
				}
			});
			return original is Component ? map[original] : clone;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, mActiveSelf = source.mActiveSelf };
			Transform from = source.mTransform, to = go.mTransform;
			map[source] = go;
			map[from] = to;
			to.Attach(parent);
			to.mLocalPosition = from.mLocalPosition;
			to.mLocalRotation = from.mLocalRotation;
			to.mLocalScale = from.mLocalScale;
			foreach (Component c in source.mComponents)
			{
				if (!(c is Transform))
					map[c] = go.AddComponent(c.GetType());
			}
			foreach (Transform child in from.mChildren)
				CopyTree(child.mGameObject, to, map);
			return go;
		}

		static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object value;
					if (CopyValue(f.GetValue(from), f.FieldType, map, depth, out value))
						f.SetValue(to, value);
				}
			}
		}

		static bool CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth, out object copy)
		{
			copy = value;
			if (value == null || value is string || type.IsPrimitive || type.IsEnum)
				return true;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				if (map.TryGetValue(obj, out mapped))
					copy = mapped;
				return true;
			}
			if (type.IsValueType)
				return true;
			if (depth > 7)
				return false;
			Array array = value as Array;
			if (array != null)
			{
				Type element = type.GetElementType();
				Array result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (CopyValue(array.GetValue(i), element, map, depth + 1, out item))
						result.SetValue(item, i);
				}
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList result = (IList)Activator.CreateInstance(type);
				foreach (object entry in (IList)value)
				{
					object item;
					if (CopyValue(entry, type.GetGenericArguments()[0], map, depth + 1, out item))
						result.Add(item);
				}
				copy = result;
				return true;
			}
			if (!type.IsSerializable || type.IsAbstract || typeof(Delegate).IsAssignableFrom(type) || type.Assembly == typeof(object).Assembly)
				return false;
			copy = Activator.CreateInstance(type, true);
			CopyFields(value, copy, type, map, depth + 1);
			return true;
		}
	}
}
