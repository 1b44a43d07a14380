// Stand-in for Unity's physics: box colliders, rigidbodies and the per-frame trigger pass.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static HashSet<string> sOverlaps = new HashSet<string>();
		static int sNextId;
		internal int mId = ++sNextId;

		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.mParent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
						return body;
				}
				return null;
			}
		}

		/// <summary>
		/// Tests only box colliders and sends only OnTriggerEnter; Unity also sends OnTriggerStay
		/// and OnTriggerExit.
		/// </summary>
		internal static void TriggerPass()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject go in Engine.sObjects)
			{
				if (go.mLive && !go.mDestroyed)
					boxes.AddRange(go.GetComponents<BoxCollider>());
			}
			boxes.RemoveAll(b => !b.enabled);
			HashSet<string> now = new HashSet<string>();
			List<BoxCollider[]> entered = new List<BoxCollider[]>();
			Dictionary<BoxCollider, Rigidbody> bodies = new Dictionary<BoxCollider, Rigidbody>();
			foreach (BoxCollider b in boxes)
				bodies[b] = b.attachedRigidbody;
			for (int i = 0; i < boxes.Count; i++)
			{
				BoxCollider a = boxes[i];
				for (int j = 0; j < boxes.Count && bodies[a] != null; j++)
				{
					BoxCollider b = boxes[j];
					if (j == i || (bodies[b] != null && j < i) || bodies[a] == bodies[b] || !(a.isTrigger || b.isTrigger) || !a.Overlaps(b))
						continue;
					string key = Mathf.Min(a.mId, b.mId) + ":" + Mathf.Max(a.mId, b.mId);
					now.Add(key);
					if (!sOverlaps.Contains(key))
						entered.Add(new[] { a, b });
				}
			}
			sOverlaps = now;
			foreach (BoxCollider[] pair in entered)
			{
				pair[0].SendMessage("OnTriggerEnter", pair[1], SendMessageOptions.DontRequireReceiver);
				pair[1].SendMessage("OnTriggerEnter", pair[0], SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		void Bounds(out Vector3 middle, out Vector3 extents)
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			middle = m.MultiplyPoint3x4(center);
			Vector3 h = size * 0.5f;
			extents = new Vector3(
				Mathf.Abs(m.m00 * h.x) + Mathf.Abs(m.m01 * h.y) + Mathf.Abs(m.m02 * h.z),
				Mathf.Abs(m.m10 * h.x) + Mathf.Abs(m.m11 * h.y) + Mathf.Abs(m.m12 * h.z),
				Mathf.Abs(m.m20 * h.x) + Mathf.Abs(m.m21 * h.y) + Mathf.Abs(m.m22 * h.z));
		}

		/// <summary>
		/// Tests the world axis-aligned boxes around each rotated box, so tilted boxes can touch
		/// here where Unity's oriented test finds a gap.
		/// </summary>
		internal bool Overlaps(BoxCollider other)
		{
			Vector3 c1, e1, c2, e2;
			Bounds(out c1, out e1);
			other.Bounds(out c2, out e2);
			return Mathf.Abs(c1.x - c2.x) <= e1.x + e2.x && Mathf.Abs(c1.y - c2.y) <= e1.y + e2.y && Mathf.Abs(c1.z - c2.z) <= e1.z + e2.z;
		}
	}

	public class Rigidbody : Component
	{
	}
}
