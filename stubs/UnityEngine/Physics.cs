// Stand-in for UnityEngine physics (Collider, BoxCollider, SphereCollider, CapsuleCollider, Rigidbody, Physics):
// shapes on the XY plane (sphere and capsule as circles, box as a rotated rectangle), raycasts and contact messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; } return null; }
		}

		internal Vector3 Scale()
		{
			Vector3 s = transform.lossyScale;
			return new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
		}
		internal Vector3 World(Vector3 localCenter) { return transform.position + transform.rotation * Vector3.Scale(Scale(), localCenter); }
		/// <summary>Half sizes of the local box the collider occupies, before rotation (already scaled).</summary>
		internal abstract Vector3 HalfExtents();
		internal abstract Vector3 LocalCenter();

		public Bounds bounds
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 h = HalfExtents(), ax = q * new Vector3(h.x, 0, 0), ay = q * new Vector3(0, h.y, 0), az = q * new Vector3(0, 0, h.z);
				Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(World(LocalCenter()), e * 2f);
			}
		}

		/// <summary>The collider's shape on the XY plane.</summary>
		internal Physics.Shape Shape()
		{
			Physics.Shape s = new Physics.Shape();
			Vector3 c = World(LocalCenter());
			s.c = new Vector2(c.x, c.y);
			s.z = c.z;
			if (this is BoxCollider)
			{
				Vector3 h = HalfExtents();
				float a = transform.rotation.eulerAngles.z * Mathf.Deg2Rad;
				s.box = true;
				s.hx = h.x; s.hy = h.y;
				s.ax = new Vector2((float)Math.Cos(a), (float)Math.Sin(a));
				s.ay = new Vector2(-s.ax.y, s.ax.x);
			}
			else
			{
				Vector3 sc = Scale();
				s.r = (this is SphereCollider ? ((SphereCollider)this).radius : ((CapsuleCollider)this).radius) * Math.Max(sc.x, sc.y);
			}
			return s;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 HalfExtents() { return Vector3.Scale(size, Scale()) * 0.5f; }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		internal override Vector3 LocalCenter() { return center; }
		/// <summary>
		/// The radius scales by the larger of the X and Y scales only, while Unity's sphere uses
		/// the largest of all three, so a large Z scale enlarges it in Unity but not here.
		/// </summary>
		internal override Vector3 HalfExtents() { Vector3 s = Scale(); float r = radius * Math.Max(s.x, s.y); return new Vector3(r, r, r); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 1f;
		/// <summary>Axis of the height: 0 = X, 1 = Y, 2 = Z.</summary>
		public int direction = 1;
		internal override Vector3 LocalCenter() { return center; }
		internal override Vector3 HalfExtents()
		{
			Vector3 s = Scale();
			float r = radius * Math.Max(s.x, s.y);
			Vector3 e = new Vector3(r, r, r);
			e[direction] = Math.Max(r, height * 0.5f * s[direction]);
			return e;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		internal struct Shape
		{
			public Vector2 c, ax, ay;
			public float z, r, hx, hy;
			public bool box;

			/// <summary>p in the rectangle's own axes.</summary>
			public Vector2 Local(Vector2 p) { Vector2 d = p - c; return new Vector2(Vector2.Dot(d, ax), Vector2.Dot(d, ay)); }
			public bool Contains(Vector2 p)
			{
				if (!box) return (p - c).sqrMagnitude <= r * r;
				Vector2 l = Local(p);
				return Math.Abs(l.x) <= hx && Math.Abs(l.y) <= hy;
			}
			/// <summary>Distance along the unit direction u from o to where the ray enters the shape; -1 if it misses or starts inside.</summary>
			public float Enter(Vector2 o, Vector2 u)
			{
				if (!box)
				{
					Vector2 d = o - c;
					float b = Vector2.Dot(d, u), q = d.sqrMagnitude - r * r, disc = b * b - q;
					if (q < 0f || disc < 0f) return -1f;
					float t = -b - (float)Math.Sqrt(disc);
					return t >= 0f ? t : -1f;
				}
				Vector2 lo = Local(o), lu = new Vector2(Vector2.Dot(u, ax), Vector2.Dot(u, ay));
				float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
				for (int i = 0; i < 2; i++)
				{
					float h = i == 0 ? hx : hy;
					if (Math.Abs(lu[i]) < 1e-9f) { if (Math.Abs(lo[i]) > h) return -1f; continue; }
					float t1 = (-h - lo[i]) / lu[i], t2 = (h - lo[i]) / lu[i];
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				return tmax < tmin || tmin < 0f ? -1f : tmin;
			}
			float Reach(Vector2 axis) { return box ? hx * Math.Abs(Vector2.Dot(ax, axis)) + hy * Math.Abs(Vector2.Dot(ay, axis)) : r; }
			public bool Overlaps(Shape o)
			{
				if (!box && !o.box) return (c - o.c).sqrMagnitude < (r + o.r) * (r + o.r);
				if (!box || !o.box)
				{
					Shape b = box ? this : o, s = box ? o : this;
					Vector2 l = b.Local(s.c);
					Vector2 near = new Vector2(Mathf.Clamp(l.x, -b.hx, b.hx), Mathf.Clamp(l.y, -b.hy, b.hy));
					return (l - near).sqrMagnitude < s.r * s.r;
				}
				foreach (Vector2 axis in new[] { ax, ay, o.ax, o.ay })
					if (Math.Abs(Vector2.Dot(o.c - c, axis)) >= Reach(axis) + o.Reach(axis)) return false;
				return true;
			}
		}

		/// <summary>Enabled colliders on active live (non-prefab) objects, in creation order.</summary>
		internal static List<Collider> Colliders(int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.LiveObjects())
			{
				if (go == null || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
			}
			return list;
		}

		public static bool Raycast(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Raycast(ray, out hit, maxDistance, layerMask);
		}

		/// <summary>A ray along Z tests its start point against each shape (distance = depth to the collider's centre);
		/// any other ray is cast on the XY plane and hits the first shape it enters.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			Vector3 d = ray.direction;
			Vector2 o = new Vector2(ray.origin.x, ray.origin.y), dxy = new Vector2(d.x, d.y);
			float flat = dxy.magnitude, best = float.PositiveInfinity;
			foreach (Collider c in Colliders(layerMask))
			{
				Shape s = c.Shape();
				float dist;
				if (flat < 1e-4f)
				{
					if (!s.Contains(o)) continue;
					// A ray along Z hits any shape that holds its start point, whichever way it
					// points, and the distance runs to the collider's centre, where Unity measures
					// to the surface in front.
					dist = Math.Abs(s.z - ray.origin.z);
				}
				else
				{
					float t = s.Enter(o, dxy / flat);
					if (t < 0f) continue;
					dist = t / flat;
				}
				if (dist > maxDistance || dist >= best) continue;
				best = dist;
				Vector3 p = flat < 1e-4f ? new Vector3(o.x, o.y, s.z) : ray.GetPoint(dist);
				// The normal is the reverse of the ray's direction, not the surface normal that
				// Unity reports.
				hitInfo = new RaycastHit { collider = c, distance = dist, point = p, normal = -d };
			}
			return hitInfo.collider != null;
		}

		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		/// <summary>Sends OnTriggerEnter / OnCollisionEnter once when two colliders (one with a Rigidbody) start to overlap.</summary>
		internal static void Step()
		{
			List<Collider> all = Colliders(-1);
			Shape[] shapes = new Shape[all.Count];
			Rigidbody[] bodies = new Rigidbody[all.Count];
			for (int i = 0; i < all.Count; i++) { shapes[i] = all[i].Shape(); bodies[i] = all[i].attachedRigidbody; }
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<(Collider, Collider)> started = new List<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					// isKinematic is not read here, so two kinematic bodies still get
					// OnCollisionEnter, which Unity does not send.
					if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || all[i].gameObject == all[j].gameObject) continue;
					if (!shapes[i].Overlaps(shapes[j])) continue;
					now.Add((all[i], all[j]));
					if (!touching.Contains((all[i], all[j])) && !touching.Contains((all[j], all[i]))) started.Add((all[i], all[j]));
				}
			touching = now;
			// Only Enter messages are sent; Unity would also send Stay and Exit messages while and
			// after the colliders touch.
			foreach ((Collider a, Collider b) in started)
			{
				if (a.isTrigger || b.isTrigger)
				{
					a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
					b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				// The one contact point is the midpoint of the two bounds centres, not a point on
				// the touching surfaces as in Unity.
				Vector3 mid = (a.bounds.center + b.bounds.center) * 0.5f;
				a.gameObject.SendMessage("OnCollisionEnter", Contact(a, b, mid), SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnCollisionEnter", Contact(b, a, mid), SendMessageOptions.DontRequireReceiver);
			}
		}

		static Collision Contact(Collider self, Collider other, Vector3 point)
		{
			return new Collision { collider = other, contacts = new[] { new ContactPoint { point = point, thisCollider = self, otherCollider = other } } };
		}
	}
}
