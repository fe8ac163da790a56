// Stand-in for Unity's physics: axis-aligned boxes only (no rotation, no friction), gravity, push-out from
// static colliders, collision and trigger messages, and raycasts. Written for the scripts in src/.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
		public bool Contains(Vector3 p)
		{
			Vector3 a = min, b = max;
			return p.x > a.x && p.x < b.x && p.y > a.y && p.y < b.y && p.z > a.z && p.z < b.z;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			// This stub changes velocity at once, and Force and Acceleration scale by
			// Time.deltaTime. Unity applies the force at the next physics step, using the fixed
			// time step.
			if (mode == ForceMode.Force) velocity += force / mass * Time.deltaTime;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.deltaTime;
			else if (mode == ForceMode.Impulse) velocity += force / mass;
			else velocity += force;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			Rigidbody r = (Rigidbody)source;
			velocity = r.velocity;
			mass = r.mass;
			useGravity = r.useGravity;
			isKinematic = r.isKinematic;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.rigidbody;
					if (r) return r;
				}
				return null;
			}
		}

		internal virtual Vector3 LocalSize { get { return Vector3.one; } }
		internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 abs = new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
				return new Bounds(transform.position + Vector3.Scale(s, LocalCenter), Vector3.Scale(abs, LocalSize));
			}
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			isTrigger = ((Collider)source).isTrigger;
			enabled = ((Collider)source).enabled;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
		internal override Vector3 LocalSize { get { return size; } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			size = ((BoxCollider)source).size;
			center = ((BoxCollider)source).center;
		}
	}

	/// <summary>Upright capsule, taken as its bounding box.</summary>
	public class CapsuleCollider : Collider
	{
		public float height = 2;
		public float radius = 0.5f;
		public Vector3 center;
		internal override Vector3 LocalSize { get { return new Vector3(radius * 2, Mathf.Max(height, radius * 2), radius * 2); } }
		internal override Vector3 LocalCenter { get { return center; } }
		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			base.CopyFrom(source, map);
			CapsuleCollider c = (CapsuleCollider)source;
			height = c.height;
			radius = c.radius;
			center = c.center;
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody;
		public ContactPoint[] contacts;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		Collider hitCollider;
		public Collider collider { get { return hitCollider; } internal set { hitCollider = value; } }
		public Transform transform
		{
			get
			{
				if (hitCollider == null) return null;
				Rigidbody r = hitCollider.attachedRigidbody;
				return r ? r.transform : hitCollider.transform;
			}
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const int DefaultRaycastLayers = ~4;
		const float ContactOffset = 0.01f;
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Clear() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		// An object made during a frame joins the physics on the next one, after its Start.
		static bool Live(Component c) { return c && c.gameObject.activeSelf && !c.gameObject.isPrefab && c.gameObject.bornFrame < Time.frameCount; }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.objects.ToArray())
				if (Live(go.transform))
					foreach (Component c in go.components)
						if (c is Collider && c && ((Collider)c).enabled) list.Add((Collider)c);
			return list;
		}

		// Depth of overlap along each axis, or false when the boxes are apart by more than pad.
		static bool Overlap(Bounds a, Bounds b, float pad, out Vector3 depth)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			depth = new Vector3(Mathf.Min(amax.x, bmax.x) - Mathf.Max(amin.x, bmin.x),
				Mathf.Min(amax.y, bmax.y) - Mathf.Max(amin.y, bmin.y),
				Mathf.Min(amax.z, bmax.z) - Mathf.Max(amin.z, bmin.z));
			return depth.x > -pad && depth.y > -pad && depth.z > -pad;
		}

		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = new List<Rigidbody>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody r = Live(go.transform) ? go.rigidbody : null;
				if (r && !r.isKinematic) bodies.Add(r);
			}
			foreach (Rigidbody r in bodies)
			{
				if (r.useGravity) r.velocity += gravity * dt;
				r.transform.position += r.velocity * dt;
			}
			List<Collider> colliders = Colliders();
			foreach (Rigidbody r in bodies) PushOut(r, colliders);
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					if (ra == null && rb == null || ra == rb) continue;
					Vector3 depth;
					if (Overlap(a.bounds, b.bounds, ContactOffset, out depth)) now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now)
				Dispatch(p.Key, p.Value, touching.Contains(p) ? "Stay" : "Enter");
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && Live(p.Key) && Live(p.Value) && p.Key.enabled && p.Value.enabled) Dispatch(p.Key, p.Value, "Exit");
			touching = now;
		}

		static void PushOut(Rigidbody r, List<Collider> colliders)
		{
			foreach (Collider own in colliders)
			{
				if (own.isTrigger || own.attachedRigidbody != r) continue;
				foreach (Collider wall in colliders)
				{
					// Only colliders without a rigidbody push a body out here, so two moving
					// bodies pass through each other. Unity also separates colliding rigidbodies.
					if (wall.isTrigger || wall.attachedRigidbody != null) continue;
					Bounds a = own.bounds, b = wall.bounds;
					Vector3 depth;
					if (!Overlap(a, b, 0, out depth) || depth.x <= 0 || depth.y <= 0 || depth.z <= 0) continue;
					int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
					float side = a.center[axis] < b.center[axis] ? -1 : 1;
					Vector3 push = Vector3.zero;
					push[axis] = depth[axis] * side;
					r.transform.position += push;
					Vector3 v = r.velocity;
					if (v[axis] * side < 0) v[axis] = 0;
					r.velocity = v;
				}
			}
		}

		static void Dispatch(Collider a, Collider b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Deliver(a, "OnTrigger" + phase, b);
				Deliver(b, "OnTrigger" + phase, a);
				return;
			}
			Deliver(a, "OnCollision" + phase, Describe(a, b));
			Deliver(b, "OnCollision" + phase, Describe(b, a));
		}

		// What the receiver's side sees of the other: one contact at the centre of the overlap.
		static Collision Describe(Collider self, Collider other)
		{
			Bounds a = self.bounds, b = other.bounds;
			Vector3 point = Vector3.zero;
			for (int axis = 0; axis < 3; axis++)
			{
				float amin = a.min[axis], amax = a.max[axis], bmin = b.min[axis], bmax = b.max[axis];
				if (amin >= bmin && amax <= bmax) point[axis] = a.center[axis];
				else if (bmin >= amin && bmax <= amax) point[axis] = b.center[axis];
				else point[axis] = (Mathf.Max(amin, bmin) + Mathf.Min(amax, bmax)) / 2;
			}
			Rigidbody rb = other.attachedRigidbody;
			// The single contact gets no normal, so its normal stays zero; Unity reports a surface
			// normal for each contact.
			return new Collision
			{
				gameObject = rb ? rb.gameObject : other.gameObject,
				collider = other,
				rigidbody = rb,
				contacts = new ContactPoint[] { new ContactPoint { point = point } }
			};
		}

		static void Deliver(Collider self, string message, object info)
		{
			object[] args = { info };
			if (Live(self)) Engine.Send(self.gameObject, message, args, false);
			Rigidbody r = self.attachedRigidbody;
			if (r && r.gameObject != self.gameObject && Live(r)) Engine.Send(r.gameObject, message, args, false);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			float best = distance;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				float tmin = 0, tmax = float.MaxValue;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = origin[axis], d = dir[axis], lo = b.min[axis], hi = b.max[axis];
					if (Mathf.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tmin = Mathf.Max(tmin, Mathf.Min(t1, t2));
					tmax = Mathf.Min(tmax, Mathf.Max(t1, t2));
					miss = tmin > tmax;
				}
				if (miss || tmin > best) continue;
				best = tmin;
				found = true;
				hit.collider = c;
				hit.distance = tmin;
				hit.point = origin + dir * tmin;
				// The hit normal is the reversed ray direction, not the normal of the face struck,
				// which is what Unity returns.
				hit.normal = -dir;
			}
			return found;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			return Raycast(origin, direction, out hit, distance, DefaultRaycastLayers);
		}
	}
}
