// Stands in for Unity's physics, reduced to boxes: Collider (a local box giving a world
// axis-aligned box), Rigidbody (marks a moving body), trigger overlaps and Raycast.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// The world axis-aligned box around the transformed local box.
		internal void WorldBox(out Vector3 min, out Vector3 max)
		{
			// A rotated collider therefore covers more space than its box; Unity's box collider
			// tests the rotated box itself.
			Transform t = transform;
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++)
			{
				Vector3 c = center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
				Vector3 w = t.TransformPoint(c);
				min = Vector3.Min(min, w);
				max = Vector3.Max(max, w);
			}
		}
		internal bool Live { get { return !m_Dead && enabled && m_GO.m_WasActive; } }
	}

	public class Rigidbody : Component { }

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		static HashSet<(int, int)> s_Ignored = new HashSet<(int, int)>(), s_Touching = new HashSet<(int, int)>();
		static (int, int) Key(Collider a, Collider b) { int x = a.m_Id, y = b.m_Id; return x < y ? (x, y) : (y, x); }

		public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
		{
			if (ignore) s_Ignored.Add(Key(a, b)); else s_Ignored.Remove(Key(a, b));
		}
		internal static void Clear() { s_Ignored.Clear(); s_Touching.Clear(); }

		static Component Body(Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.m_Parent)
			{
				Component b = t.m_GO.GetComponent(typeof(Rigidbody));
				if (b != null) return b;
			}
			return null;
		}
		/// <summary>
		/// Every overlap counts as a trigger entry, with no isTrigger flag, no collision response
		/// and no stay or exit messages, unlike Unity.
		/// </summary>
		internal static void Step()
		{
			List<Collider> all = new List<Collider>();
			foreach (Component c in Engine.s_All) if (c is Collider col && col.Live) all.Add(col);
			int n = all.Count;
			Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
			Component[] body = new Component[n];
			for (int i = 0; i < n; i++) { all[i].WorldBox(out mins[i], out maxs[i]); body[i] = Body(all[i]); }
			HashSet<(int, int)> now = new HashSet<(int, int)>();
			List<KeyValuePair<Collider, Collider>> enter = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < n; i++)
			{
				if (body[i] == null) continue;
				for (int j = 0; j < n; j++)
				{
					if (i == j || (body[j] != null && j < i) || body[i] == body[j] || all[i].m_GO == all[j].m_GO) continue;
					if (!(mins[i].x < maxs[j].x && mins[j].x < maxs[i].x && mins[i].y < maxs[j].y && mins[j].y < maxs[i].y
						&& mins[i].z < maxs[j].z && mins[j].z < maxs[i].z)) continue;
					(int, int) k = Key(all[i], all[j]);
					if (s_Ignored.Contains(k) || !now.Add(k)) continue;
					if (!s_Touching.Contains(k)) enter.Add(new KeyValuePair<Collider, Collider>(all[i], all[j]));
				}
			}
			s_Touching = now;
			foreach (KeyValuePair<Collider, Collider> p in enter)
			{
				if (!p.Key.Live || !p.Value.Live) continue;
				Trigger(p.Key, p.Value);
				Trigger(p.Value, p.Key);
			}
		}
		static void Trigger(Collider self, Collider other)
		{
			foreach (Component c in self.m_GO.m_Comps.ToArray())
			{
				if (c.m_Dead || !(c is MonoBehaviour)) continue;
				System.Reflection.MethodInfo m = Engine.Methods(c.GetType(), "OnTriggerEnter").Find(x => x.GetParameters().Length == 1);
				if (m != null) Engine.Invoke(c, m, new object[] { other });
			}
		}

		/// <summary>
		/// The default mask of -1 also hits the Ignore Raycast layer, which Unity's default mask
		/// leaves out.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			bool hit = false;
			foreach (Component c in Engine.s_All)
			{
				if (!(c is Collider col) || !col.Live || (layerMask & (1 << col.m_GO.layer)) == 0) continue;
				Vector3 min, max;
				col.WorldBox(out min, out max);
				float tin = 0, tout = float.MaxValue;
				bool inside = true, miss = false;
				Vector3 normal = Vector3.zero;
				for (int a = 0; a < 3 && !miss; a++)
				{
					float o = origin[a], dd = d[a];
					if (o < min[a] || o > max[a]) inside = false;
					if (Mathf.Abs(dd) < 1e-8f) { if (o < min[a] || o > max[a]) miss = true; continue; }
					float t1 = (min[a] - o) / dd, t2 = (max[a] - o) / dd;
					if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
					if (t1 > tin) { tin = t1; normal = Vector3.zero; normal[a] = dd > 0 ? -1 : 1; }
					if (t2 < tout) tout = t2;
					if (tin > tout) miss = true;
				}
				if (miss || inside || tin > best) continue;
				best = tin;
				hit = true;
				hitInfo.point = origin + d * tin;
				hitInfo.normal = normal;
				hitInfo.distance = tin;
				hitInfo.collider = col;
			}
			return hit;
		}
	}
}
