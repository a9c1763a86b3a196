// Stand-in for Unity 4's physics, plain: box colliders as world boxes, trigger enter/exit from their
// overlaps each fixed step, Raycast against the boxes, Rigidbody velocity, and a wheeled Rigidbody
// moved by its WheelColliders' torques and steer angle. Own code written from the game's calls.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center = Vector3.zero;

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { Rigidbody r = t.GetComponent<Rigidbody>(); if (r != null) return r; }
				return null;
			}
		}
		protected virtual Vector3 Size { get { return Vector3.one; } }

		/// <summary>The world box around the collider, rotated and scaled with its transform.</summary>
		internal void Box(out Vector3 min, out Vector3 max)
		{
			// Overlap and raycast tests use the axis-aligned world box around the rotated
			// collider, so a rotated collider reaches further than in Unity, which tests the
			// oriented shape itself.
			Vector3 c = transform.TransformPoint(center), s = Vector3.Scale(transform.lossyScale, Size) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ex = r * new Vector3(s.x, 0, 0), ey = r * new Vector3(0, s.y, 0), ez = r * new Vector3(0, 0, s.z);
			Vector3 e = new Vector3(Mathf.Abs(ex.x) + Mathf.Abs(ey.x) + Mathf.Abs(ez.x),
				Mathf.Abs(ex.y) + Mathf.Abs(ey.y) + Mathf.Abs(ez.y), Mathf.Abs(ex.z) + Mathf.Abs(ey.z) + Mathf.Abs(ez.z));
			min = c - e;
			max = c + e;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		protected override Vector3 Size { get { return size; } }
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float motorTorque, brakeTorque, steerAngle;
		public float rpm { get; internal set; }
		protected override Vector3 Size { get { return Vector3.one * (radius * 2); } }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float mass = 1f, drag;
		public bool useGravity = true, isKinematic;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public void Sleep() { velocity = Vector3.zero; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		static List<Collider> Colliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.Live())
				if (go.activeInHierarchy) foreach (Collider c in go.GetComponents<Collider>()) if (c.enabled) list.Add(c);
			return list;
		}

		/// <summary>
		/// Bodies move with no collision response: only trigger pairs are looked for, so
		/// non-trigger colliders pass through each other and OnCollisionEnter is never sent, unlike
		/// Unity.
		/// </summary>
		internal static void Step(float dt)
		{
			foreach (GameObject go in Engine.Live())
			{
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb == null || rb.isKinematic || !go.activeInHierarchy) continue;
				WheelCollider[] wheels = go.GetComponentsInChildren<WheelCollider>();
				// A body with wheel colliders skips gravity and is moved by Drive, which has no
				// suspension or tyre friction, unlike Unity's WheelCollider.
				if (wheels.Length > 0) { Drive(rb, wheels, dt); continue; }
				if (rb.useGravity) rb.velocity += gravity * dt;
				rb.velocity *= Mathf.Clamp01(1f - rb.drag * dt);
				rb.position += rb.velocity * dt;
			}
			List<Collider> all = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					Rigidbody ra = a.attachedRigidbody, rbody = b.attachedRigidbody;
					if (!(a.isTrigger || b.isTrigger) || (ra == null && rbody == null) || ra == rbody) continue;
					Vector3 amin, amax, bmin, bmax;
					a.Box(out amin, out amax);
					b.Box(out bmin, out bmax);
					if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
						now.Add(new KeyValuePair<Collider, Collider>(a, b));
				}
			foreach (KeyValuePair<Collider, Collider> p in now)
				if (!touching.Contains(p)) Notify(p, "OnTriggerEnter");
			foreach (KeyValuePair<Collider, Collider> p in touching)
				if (!now.Contains(p) && Valid(p.Key) && Valid(p.Value)) Notify(p, "OnTriggerExit");
			touching = now;
		}

		static bool Valid(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

		static void Notify(KeyValuePair<Collider, Collider> p, string message)
		{
			Tell(p.Key, p.Value, message);
			if (Valid(p.Key) && Valid(p.Value)) Tell(p.Value, p.Key, message);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			Engine.Send(self.gameObject, message, other, true);
			Rigidbody rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Engine.Send(rb.gameObject, message, other, true);
		}

		/// <summary>The speed along the body's heading, from the wheels' torques, turned by the front wheels' steer angle.</summary>
		static void Drive(Rigidbody rb, WheelCollider[] wheels, float dt)
		{
			Transform t = rb.transform;
			float r = wheels[0].radius, v = Vector3.Dot(rb.velocity, Flat(t.forward));
			float motor = 0, brake = 0, front = 0, rear = 0, steer = 0;
			int nf = 0, nr = 0;
			foreach (WheelCollider w in wheels)
			{
				motor += w.motorTorque;
				brake += w.brakeTorque;
				float z = (Quaternion.Inverse(t.rotation) * (w.transform.position - t.position)).z;
				if (z > 0) { front += z; steer += w.steerAngle; nf++; } else { rear += z; nr++; }
			}
			v += motor / (rb.mass * r) * dt;
			float slow = (brake / (rb.mass * r) + Mathf.Abs(v) * rb.drag) * dt;
			v = Mathf.Abs(v) <= slow ? 0 : v - Mathf.Sign(v) * slow;
			float wheelbase = (nf > 0 ? front / nf : 0) - (nr > 0 ? rear / nr : 0);
			if (nf > 0 && wheelbase > 0.01f)
				t.rotation = Quaternion.Euler(0, v * dt * Mathf.Tan(steer / nf * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg, 0) * t.rotation;
			rb.velocity = Flat(t.forward) * v;
			rb.position += rb.velocity * dt;
			foreach (WheelCollider w in wheels) w.rpm = v / (2 * Mathf.PI * r) * 60f;
		}

		static Vector3 Flat(Vector3 v) { v.y = 0; return v.normalized; }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, Mathf.Infinity); }

		/// <summary>The nearest box the ray enters; a box that holds the origin is not hit, as in Unity.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance)
		{
			// Only the collider is filled in, and no layer mask is taken; Unity's hit also carries
			// point, normal and distance.
			hit = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Vector3 min, max;
				c.Box(out min, out max);
				float near = 0, far = Mathf.Infinity;
				bool inside = true, missed = false;
				for (int axis = 0; axis < 3 && !missed; axis++)
				{
					float o = Get(origin, axis), dir = Get(d, axis), lo = Get(min, axis), hi = Get(max, axis);
					if (o < lo || o > hi) inside = false;
					if (Mathf.Abs(dir) < 1e-6f) { missed = o < lo || o > hi; continue; }
					float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
					near = Mathf.Max(near, Mathf.Min(t1, t2));
					far = Mathf.Min(far, Mathf.Max(t1, t2));
					missed = near > far;
				}
				if (missed || inside || near > best) continue;
				best = near;
				hit.collider = c;
			}
			return hit.collider != null;
		}

		static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }
	}
}
