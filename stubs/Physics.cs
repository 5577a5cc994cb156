// Plain stand-in for the Unity engine's physics, written from the calls the game's scripts make.
// Not the real engine: colliders are axis-aligned boxes, rigidbodies move by their velocity, and
// overlapping boxes send trigger and collision messages; nothing is pushed apart.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotation = 112
	}

	public class Collider : Component {
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component {
		public Vector3 velocity, angularVelocity;
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public RigidbodyConstraints constraints;

		public void AddForce (Vector3 force, ForceMode mode = ForceMode.Force) =>
			velocity += force / mass * (mode == ForceMode.Impulse ? 1 : Time.deltaTime);

		// Pushes away from the point, less the farther it is; nothing beyond the radius.
		public void AddExplosionForce (float force, Vector3 position, float radius, float upwardsModifier, ForceMode mode) {
			Vector3 d = transform.position - (position - Vector3.up * upwardsModifier);
			float falloff = 1 - (transform.position - position).magnitude / radius;
			if (falloff > 0)
				AddForce (d.normalized * force * falloff, mode);
		}
	}

	public class ConstantForce : Behaviour {
		public Vector3 force, torque, relativeTorque;
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray (Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public ContactPoint[] contacts;
	}

	public static class Physics {
		static readonly Vector3 gravity = new Vector3 (0, -9.81f, 0);
		static Dictionary<(Collider, Collider), bool> touching = new Dictionary<(Collider, Collider), bool> ();

		class Box {
			public Collider c;
			public Rigidbody rb;
			public Vector3 min, max;
		}

		static List<Box> Boxes () {
			var boxes = new List<Box> ();
			// Only BoxColliders take part, in contacts and in raycasts alike, whereas Unity's
			// physics counts every collider type.
			foreach (BoxCollider c in Host.Active<BoxCollider> ())
				if (c.enabled) {
					Vector3 s = c.transform.lossyScale, half = Vector3.Scale (c.size, s) / 2;
					half = new Vector3 (Math.Abs (half.x), Math.Abs (half.y), Math.Abs (half.z));
					Vector3 mid = c.transform.position + Vector3.Scale (c.center, s);
					Rigidbody rb = null;
					for (Transform t = c.transform; t != null && rb == null; t = t.parent)
						rb = t.GetComponent<Rigidbody> ();
					boxes.Add (new Box { c = c, rb = rb, min = mid - half, max = mid + half });
				}
			return boxes;
		}

		// After FixedUpdate: moves the rigidbodies, then sends the messages of the boxes that start
		// to overlap, go on overlapping and stop.
		internal static void Step (float dt) {
			foreach (Rigidbody rb in Host.Active<Rigidbody> ()) {
				if (rb.isKinematic)
					continue;
				foreach (ConstantForce f in rb.gameObject.components.OfType<ConstantForce> ())
					if (f.enabled) {
						rb.velocity += f.force / rb.mass * dt;
						rb.angularVelocity += (f.torque + rb.transform.rotation * f.relativeTorque) * dt;
					}
				if (rb.useGravity)
					rb.velocity += gravity * dt;
				rb.velocity *= Math.Max (0, 1 - rb.drag * dt);
				rb.angularVelocity *= Math.Max (0, 1 - rb.angularDrag * dt);
				Vector3 move = rb.velocity * dt;
				var k = rb.constraints;
				if (k.HasFlag (RigidbodyConstraints.FreezePositionX)) move.x = 0;
				if (k.HasFlag (RigidbodyConstraints.FreezePositionY)) move.y = 0;
				if (k.HasFlag (RigidbodyConstraints.FreezePositionZ)) move.z = 0;
				rb.transform.position += move;
				float angle = rb.angularVelocity.magnitude * dt * Mathf.Rad2Deg;
				if ((k & RigidbodyConstraints.FreezeRotation) == 0 && angle > 0)
					rb.transform.Rotate (rb.angularVelocity.normalized * angle, Space.World);
			}

			List<Box> boxes = Boxes ();
			var now = new Dictionary<(Collider, Collider), bool> ();
			foreach (Box a in boxes.Where (b => b.rb != null))
				foreach (Box b in boxes)
					if (b != a && b.rb != a.rb && !(b.rb != null && now.ContainsKey ((b.c, a.c)))
						&& a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y
						&& a.min.z <= b.max.z && b.min.z <= a.max.z) {
						Vector3 point = (Vector3.Max (a.min, b.min) + Vector3.Min (a.max, b.max)) / 2;
						now[(a.c, b.c)] = true;
						bool trigger = a.c.isTrigger || b.c.isTrigger;
						Tell (a.c, b.c, trigger, touching.ContainsKey ((a.c, b.c)) || touching.ContainsKey ((b.c, a.c)) ? "Stay" : "Enter", point);
					}
			var live = new HashSet<Collider> (boxes.Select (b => b.c));
			foreach (var pair in touching.Keys)
				if (!now.ContainsKey (pair) && !now.ContainsKey ((pair.Item2, pair.Item1)) && live.Contains (pair.Item1) && live.Contains (pair.Item2))
					Tell (pair.Item1, pair.Item2, pair.Item1.isTrigger || pair.Item2.isTrigger, "Exit", Vector3.zero);
			touching = now;
		}

		static void Tell (Collider a, Collider b, bool trigger, string phase, Vector3 point) {
			foreach (var (self, other) in new[] { (a, b), (b, a) })
				foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour> ().ToList ())
					if (trigger)
						Host.Send (m, "OnTrigger" + phase, other);
					else
						Host.Send (m, "OnCollision" + phase, new Collision { collider = other, contacts = new[] { new ContactPoint { point = point } } });
		}

		/// <summary>
		/// Tests every layer, whereas Unity's default mask, Physics.DefaultRaycastLayers, leaves
		/// out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity) =>
			Cast (ray, out hitInfo, maxDistance, ~0);

		public static bool Linecast (Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
			Cast (new Ray (start, end - start), out hitInfo, (end - start).magnitude, layerMask);

		// The nearest box that the ray meets.
		static bool Cast (Ray ray, out RaycastHit hit, float maxDistance, int layerMask) {
			hit = default;
			float best = maxDistance;
			foreach (Box b in Boxes ()) {
				if ((layerMask & (1 << b.c.gameObject.layer)) == 0)
					continue;
				// near starts at 0, so a ray that starts inside a box hits it at the ray's own
				// origin, whereas Unity never reports a collider that contains the ray's origin.
				float near = 0, far = best;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				for (int i = 0; i < 3 && near <= far; i++) {
					if (Math.Abs (d[i]) < 1e-6f) {
						if (o[i] < lo[i] || o[i] > hi[i])
							far = -1;
						continue;
					}
					float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
					near = Math.Max (near, Math.Min (t1, t2));
					far = Math.Min (far, Math.Max (t1, t2));
				}
				if (near <= far && near < best) {
					best = near;
					hit = new RaycastHit { collider = b.c, point = ray.origin + ray.direction * near };
				}
			}
			return hit.collider != null;
		}
	}
}
