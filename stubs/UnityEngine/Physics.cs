// Stand-in for Unity's physics (Unity is not available here): sphere and axis-aligned box colliders,
// trigger and collision messages between overlapping colliders each frame, and ray casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		// world centre and half extents (for a sphere: radius in x)
		internal virtual void Shape(out Vector3 c, out Vector3 half) { c = transform.TransformPoint(center); half = Vector3.zero; }
		internal bool IsSphere { get { return this is SphereCollider; } }
		internal bool Live { get { return !destroyed && enabled && go != null && go.activeSelf && !go.destroyed && !Engine.IsPrefab(go); } }
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override void Shape(out Vector3 c, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			c = transform.TransformPoint(center);
			half = new Vector3(r, r, r);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override void Shape(out Vector3 c, out Vector3 half)
		{
			Vector3 s = transform.lossyScale;
			c = transform.TransformPoint(center);
			// The half extents ignore the transform's rotation, so the box stays aligned to the
			// world axes in overlap tests and ray casts. Unity's BoxCollider rotates with its
			// object.
			half = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Transform transform { get { return collider.transform; } }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{

		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		static List<Collider> All() { return Engine.Objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live).ToList(); }

		static bool Overlap(Collider a, Collider b, out Vector3 contact)
		{
			Vector3 ca, ha, cb, hb;
			a.Shape(out ca, out ha);
			b.Shape(out cb, out hb);
			contact = (ca + cb) * 0.5f;
			if (a.IsSphere && b.IsSphere)
			{
				Vector3 d = cb - ca;
				float r = ha.x + hb.x;
				if (d.sqrMagnitude > r * r) return false;
				float m = d.magnitude;
				contact = m > 1e-5f ? ca + d / m * (ha.x - (r - m) / 2) : ca;
				return true;
			}
			if (a.IsSphere || b.IsSphere)
			{
				Vector3 sc = a.IsSphere ? ca : cb, bc = a.IsSphere ? cb : ca, bh = a.IsSphere ? hb : ha;
				float r = a.IsSphere ? ha.x : hb.x;
				Vector3 p = new Vector3(Mathf.Clamp(sc.x, bc.x - bh.x, bc.x + bh.x), Mathf.Clamp(sc.y, bc.y - bh.y, bc.y + bh.y), Mathf.Clamp(sc.z, bc.z - bh.z, bc.z + bh.z));
				contact = p;
				return (p - sc).sqrMagnitude <= r * r;
			}
			bool hit = Math.Abs(ca.x - cb.x) <= ha.x + hb.x && Math.Abs(ca.y - cb.y) <= ha.y + hb.y && Math.Abs(ca.z - cb.z) <= ha.z + hb.z;
			return hit;
		}

		/// <summary>Sends trigger and collision messages for the pairs that overlap now, began or ended.</summary>
		internal static void Step()
		{
			List<Collider> all = All();
			var now = new HashSet<Tuple<Collider, Collider>>();
			var contacts = new Dictionary<Tuple<Collider, Collider>, Vector3>();
			// Every pair of live colliders on different objects is tested and sent messages, and
			// neither side needs a Rigidbody. Unity sends collision and trigger messages only when
			// at least one collider of the pair has a Rigidbody.
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (all[i].go == all[j].go) continue;
					Vector3 p;
					if (!Overlap(all[i], all[j], out p)) continue;
					var key = Tuple.Create(all[i], all[j]);
					now.Add(key);
					contacts[key] = p;
				}
			// as Unity, a collider destroyed or switched off while touching sends no exit
			foreach (var pair in touching.Where(k => !now.Contains(k) && k.Item1.Live && k.Item2.Live).ToList())
				Send(pair, "Exit", pair.Item1.transform != null ? pair.Item1.transform.position : Vector3.zero);
			foreach (var pair in now)
				Send(pair, touching.Contains(pair) ? "Stay" : "Enter", contacts[pair]);
			touching = now;
		}

		static void Send(Tuple<Collider, Collider> pair, string what, Vector3 contact)
		{
			Collider a = pair.Item1, b = pair.Item2;
			bool trigger = a.isTrigger || b.isTrigger;
			Deliver(a, b, trigger, what, contact);
			Deliver(b, a, trigger, what, contact);
		}
		static void Deliver(Collider self, Collider other, bool trigger, string what, Vector3 contact)
		{
			if (self.go == null || self.go.destroyed) return;
			object arg = trigger ? (object)other : new Collision
			{
				collider = other,
				contacts = new[] { new ContactPoint { point = contact } }
			};
			string method = (trigger ? "OnTrigger" : "OnCollision") + what;
			foreach (Component c in self.go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.destroyed && mb.enabled) Engine.CallMessage(mb, method, arg);
			}
		}

		// ---- ray casts ----
		static bool Intersect(Collider c, Ray ray, float inflate, out float dist)
		{
			Vector3 cc, h;
			c.Shape(out cc, out h);
			h += new Vector3(inflate, inflate, inflate);
			dist = 0;
			if (c.IsSphere)
			{
				Vector3 oc = ray.origin - cc;
				float r = h.x;
				if (oc.sqrMagnitude <= r * r) return false;
				float bq = Vector3.Dot(oc, ray.direction), cq = oc.sqrMagnitude - r * r, disc = bq * bq - cq;
				if (disc < 0) return false;
				dist = -bq - (float)Math.Sqrt(disc);
				return dist >= 0;
			}
			Vector3 min = cc - h, max = cc + h;
			if (Math.Abs(ray.origin.x - cc.x) <= h.x && Math.Abs(ray.origin.y - cc.y) <= h.y && Math.Abs(ray.origin.z - cc.z) <= h.z) return false;
			float t0 = 0, t1 = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float o = ray.origin[i], d = ray.direction[i];
				if (Math.Abs(d) < 1e-8f) { if (o < min[i] || o > max[i]) return false; continue; }
				float a = (min[i] - o) / d, b = (max[i] - o) / d;
				if (a > b) { float t = a; a = b; b = t; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if (t0 > t1) return false;
			}
			dist = t0;
			return true;
		}

		static bool Cast(Ray ray, float inflate, out RaycastHit hit, float distance)
		{
			hit = new RaycastHit();
			float best = float.MaxValue;
			foreach (Collider c in All())
			{
				float d;
				if (!Intersect(c, ray, inflate, out d) || d > distance || d >= best) continue;
				best = d;
				hit = new RaycastHit { collider = c };
			}
			return hit.collider != null;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Cast(ray, 0, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Cast(ray, 0, out hit, distance); }

		/// <summary>A capsule swept along the direction: a ray from the capsule's middle against colliders grown by its radius.</summary>
		public static bool CapsuleCast(Vector3 p1, Vector3 p2, float radius, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Cast(new Ray((p1 + p2) * 0.5f, direction), radius, out hit, distance);
		}
	}
}
