// Stand-in for the Unity engine (UnityEngine): plain physics. Colliders are boxes in world space;
// OnTriggerEnter is sent when two colliders start to overlap and one is a trigger; Raycast hits the
// nearest collider box.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Bounds
	{
		public Vector3 center, extents;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 size { get { return extents * 2f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Intersects(Bounds b)
		{
			return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
		}
		public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
		internal bool Live { get { return !m_Destroyed && m_Enabled && gameObject.activeInHierarchy; } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the (possibly rotated) collider box.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 half = Vector3.Scale(size, transform.lossyScale) * 0.5f;
				Quaternion r = transform.rotation;
				Vector3 ax = r * new Vector3(half.x, 0, 0), ay = r * new Vector3(0, half.y, 0), az = r * new Vector3(0, 0, half.z);
				Vector3 ext = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(transform.TransformPoint(center), ext * 2f);
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
				return new Bounds(transform.TransformPoint(center), Vector3.one * r * 2f);
			}
		}
	}

	public static class Physics
	{
		internal static readonly List<Collider> Colliders = new List<Collider>();
		internal static readonly HashSet<Tuple<Collider, Collider>> Contacts = new HashSet<Tuple<Collider, Collider>>();

		/// <summary>Sends OnTriggerEnter to both sides of each new overlap that involves a trigger.</summary>
		internal static void UpdateContacts()
		{
			List<Collider> live = Colliders.Where(c => c.Live).ToList();
			Dictionary<Collider, Bounds> boxes = live.ToDictionary(c => c, c => c.bounds);
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			foreach (Collider t in live.Where(c => c.isTrigger))
			{
				foreach (Collider o in live)
				{
					if (o == t || o.gameObject == t.gameObject || (o.isTrigger && o.GetInstanceID() < t.GetInstanceID())) continue;
					if (!boxes[t].Intersects(boxes[o])) continue;
					now.Add(Tuple.Create(t, o));
				}
			}
			List<Tuple<Collider, Collider>> entered = now.Where(p => !Contacts.Contains(p)).ToList();
			Contacts.Clear();
			Contacts.UnionWith(now);
			foreach (Tuple<Collider, Collider> p in entered)
			{
				Send(p.Item1, p.Item2);
				Send(p.Item2, p.Item1);
			}
		}

		static void Send(Collider to, Collider other)
		{
			if (!to.Live || !other.Live) return;
			foreach (MonoBehaviour mb in to.gameObject.m_Components.OfType<MonoBehaviour>().ToList())
				if (!mb.m_Destroyed && mb.enabled) Runtime.CallMessage(mb, "OnTriggerEnter", other);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			float best = maxDistance;
			bool hit = false;
			// Triggers are always skipped here; Unity's Raycast hits triggers by default.
			foreach (Collider c in Colliders.Where(x => x.Live && !x.isTrigger).ToList())
			{
				float d;
				if (!Slab(ray, c.bounds, out d) || d > best) continue;
				best = d;
				hit = true;
				hitInfo = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
			}
			return hit;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, maxDistance); }

		static bool Slab(Ray ray, Bounds b, out float distance)
		{
			float tmin = 0f, tmax = float.PositiveInfinity;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i], lo = b.min[i], hi = b.max[i];
				if (Math.Abs(d) < 1e-8f) { if (o < lo || o > hi) { distance = 0; return false; } continue; }
				float t1 = (lo - o) / d, t2 = (hi - o) / d;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
				tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
				if (tmin > tmax) { distance = 0; return false; }
			}
			// A ray that starts inside a box hits it at distance 0 here; Unity's Raycast does not
			// detect colliders that contain the ray's origin.
			distance = tmin;
			return true;
		}
	}
}
