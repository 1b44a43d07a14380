// Stand-in for Unity's rendering, animation and audio components: plain data holders, since art and sound are not rendered here.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		[SerializeField] float mAspect;

		public static Camera current { get; internal set; }

		public static Camera main
		{
			get
			{
				foreach (Camera camera in FindObjectsOfType(typeof(Camera)))
				{
					if (camera.enabled && camera.tag == "MainCamera")
						return camera;
				}
				return null;
			}
		}

		public float aspect
		{
			get { return mAspect > 0 ? mAspect : (float)Screen.width / Screen.height; }
			set { mAspect = value; }
		}

		public Matrix4x4 worldToCameraMatrix
		{
			get { return Matrix4x4.Scale(new Vector3(1, 1, -1)) * transform.worldToLocalMatrix; }
		}
	}

	public class Texture : Object
	{
	}

	public class Shader : Object
	{
		static Dictionary<string, float> sGlobals = new Dictionary<string, float>();

		/// <summary>
		/// Always returns a new shader carrying the given name and never null, unlike Unity, which
		/// returns null when no shader of that name exists.
		/// </summary>
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}

		public static void SetGlobalFloat(string propertyName, float value)
		{
			sGlobals[propertyName] = value;
		}

		public static float GetGlobalFloat(string propertyName)
		{
			float value;
			return sGlobals.TryGetValue(propertyName, out value) ? value : 0;
		}

		/// <summary>
		/// Does nothing in this stub, unlike Unity, which loads all shaders ahead of use.
		/// </summary>
		public static void WarmupAllShaders()
		{
		}
	}

	public class Material : Object
	{
		Dictionary<string, object> mProperties = new Dictionary<string, object>();

		public Shader shader;

		public Material(Shader shader = null)
		{
			this.shader = shader;
		}

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			shader = source.shader;
			mProperties = new Dictionary<string, object>(source.mProperties);
		}

		public Texture mainTexture
		{
			get { return GetTexture("_MainTex"); }
			set { SetTexture("_MainTex", value); }
		}

		public Color color
		{
			get { return Get("_Color", Color.white); }
			set { mProperties["_Color"] = value; }
		}

		T Get<T>(string name, T fallback)
		{
			object value;
			return mProperties.TryGetValue(name, out value) ? (T)value : fallback;
		}

		public Texture GetTexture(string propertyName) { return Get<Texture>(propertyName, null); }
		public void SetTexture(string propertyName, Texture texture) { mProperties[propertyName] = texture; }
		public Vector2 GetTextureOffset(string propertyName) { return Get(propertyName + "_Offset", Vector2.zero); }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mProperties[propertyName + "_Offset"] = offset; }
		public void SetMatrix(string propertyName, Matrix4x4 matrix) { mProperties[propertyName] = matrix; }
		public float GetFloat(string propertyName) { return Get(propertyName, 0f); }
		public void SetFloat(string propertyName, float value) { mProperties[propertyName] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material mSharedMaterial;
		bool mOwnsMaterial;

		public Material sharedMaterial
		{
			get { return mSharedMaterial; }
			set
			{
				mSharedMaterial = value;
				mOwnsMaterial = false;
			}
		}

		public Material material
		{
			get
			{
				if (!mOwnsMaterial)
				{
					mSharedMaterial = mSharedMaterial == null ? new Material() : new Material(mSharedMaterial);
					mOwnsMaterial = true;
				}
				return mSharedMaterial;
			}
			set { sharedMaterial = value; }
		}

		public Matrix4x4 localToWorldMatrix { get { return transform.localToWorldMatrix; } }
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		Vector3[] mVertices = new Vector3[0];

		public Vector3[] vertices
		{
			get { return (Vector3[])mVertices.Clone(); }
			set { mVertices = (Vector3[])value.Clone(); }
		}

		/// <summary>
		/// Does nothing here, because this stub keeps no bounds, unlike Unity, which recomputes
		/// them from the vertices.
		/// </summary>
		public void RecalculateBounds()
		{
		}
	}

	public class MeshFilter : Component
	{
		[SerializeField] Mesh mSharedMesh;
		bool mOwnsMesh;

		public Mesh sharedMesh
		{
			get { return mSharedMesh; }
			set
			{
				mSharedMesh = value;
				mOwnsMesh = false;
			}
		}

		public Mesh mesh
		{
			get
			{
				if (!mOwnsMesh)
				{
					Mesh copy = mSharedMesh == null ? new Mesh() : (Mesh)mSharedMesh.ShallowCopy();
					copy.name = (mSharedMesh == null ? "" : mSharedMesh.name) + " Instance";
					mSharedMesh = copy;
					mOwnsMesh = true;
				}
				return mSharedMesh;
			}
			set
			{
				mSharedMesh = value;
				mOwnsMesh = true;
			}
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		List<ParticleSystem> Children()
		{
			List<ParticleSystem> all = new List<ParticleSystem>(GetComponentsInChildren<ParticleSystem>(true));
			all.Remove(this);
			return all;
		}

		public void Play(bool withChildren = true)
		{
			isPlaying = true;
			if (withChildren)
				Children().ForEach(p => p.Play(false));
		}

		public void Stop(bool withChildren = true)
		{
			isPlaying = false;
			if (withChildren)
				Children().ForEach(p => p.Stop(false));
		}

		public void Clear(bool withChildren = true)
		{
			if (withChildren)
				Children().ForEach(p => p.Clear(false));
		}
	}

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}

	public class AnimationClip : Object
	{
		public float length;
		public WrapMode wrapMode;

		/// <summary>
		/// Leaves the object unchanged in this stub, unlike Unity, which poses it as the clip
		/// stands at the given time.
		/// </summary>
		public void SampleAnimation(GameObject go, float time)
		{
		}
	}

	public class AnimationState
	{
		internal List<Transform> mMixingTransforms = new List<Transform>();

		public string name;
		public AnimationClip clip;
		public bool enabled;
		public float time, weight;
		public float speed = 1;
		public int layer;
		public WrapMode wrapMode;

		public float length { get { return clip != null ? clip.length : 0; } }

		public float normalizedTime
		{
			get { return length > 0 ? time / length : 0; }
			set { time = value * length; }
		}

		/// <summary>
		/// The recursive flag is ignored and only the given transform is stored, unlike Unity,
		/// which also takes in its children when recursive is true.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive = true)
		{
			mMixingTransforms.Add(mix);
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();

		public AnimationClip clip;

		/// <summary>
		/// Any name yields a state, made on first use with no clip unless it matches the default
		/// clip's name, unlike Unity, which returns null for a name it has no clip for.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!mStates.TryGetValue(name, out state))
				{
					state = new AnimationState { name = name, clip = clip != null && clip.name == name ? clip : null };
					state.wrapMode = state.clip != null ? state.clip.wrapMode : WrapMode.Default;
					mStates[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in mStates.Values)
				{
					if (state.enabled)
						return true;
				}
				return false;
			}
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		/// <summary>
		/// Always returns true, even for a name with no clip, unlike Unity, which returns false
		/// when no animation of that name exists.
		/// </summary>
		public bool Play(string name)
		{
			AnimationState played = this[name];
			foreach (AnimationState state in mStates.Values)
			{
				if (state != played && state.layer == played.layer)
					StopState(state);
			}
			played.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in mStates.Values)
				StopState(state);
		}

		static void StopState(AnimationState state)
		{
			state.enabled = false;
			state.time = 0;
		}

		public void Rewind(string name)
		{
			this[name].time = 0;
		}

		void Update()
		{
			foreach (AnimationState state in mStates.Values)
			{
				if (!state.enabled)
					continue;
				state.time += Time.deltaTime * state.speed;
				if ((state.wrapMode == WrapMode.Once || state.wrapMode == WrapMode.Default) && state.length > 0 && state.time >= state.length)
					StopState(state);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(mStates.Values).GetEnumerator();
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;

		/// <summary>
		/// Stays true until Stop is called, unlike Unity, where it turns false once the clip
		/// finishes playing.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public static class RenderSettings
	{
		public static Material skybox;
		public static bool fog;
		public static Color fogColor = Color.gray;
		public static float fogDensity = 0.01f;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
	}
}
