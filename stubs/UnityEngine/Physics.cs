// Stand-in for the Unity engine (UnityEngine): plain physics - bodies moved by velocity and gravity, axis-aligned box
// overlaps reported as trigger/collision messages (no collision response), and ray casts against the boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; } = 1f;
		public bool useGravity { get; set; } = true;
		public bool isKinematic { get; set; }

		/// <summary>
		/// Always the object's position in this stub; Unity gives the world-space center of mass,
		/// which depends on the colliders or on a set centerOfMass.
		/// </summary>
		public Vector3 worldCenterOfMass
		{
			get { return transform.position; }
		}

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic)
			{
				velocity += Change(force, mode);
			}
		}

		public void AddTorque(Vector3 torque)
		{
			AddTorque(torque, ForceMode.Force);
		}

		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic)
			{
				// Torque goes through the same division by mass as force; Unity divides torque by
				// the inertia tensor.
				angularVelocity += Change(torque, mode);
			}
		}

		private Vector3 Change(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: return f / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		/// <summary>
		/// Always false here, and WakeUp does nothing; Unity puts bodies at rest to sleep.
		/// </summary>
		public bool IsSleeping()
		{
			return false;
		}

		public void WakeUp()
		{
		}

		internal void Step(float dt)
		{
			if (isKinematic)
			{
				return;
			}
			if (useGravity)
			{
				velocity += Physics.gravity * dt;
			}
			Transform t = transform;
			t.position += velocity * dt;
			// Angular velocity never decays here; Unity slows it by the body's angular drag, which
			// is 0.05 by default.
			Vector3 w = angularVelocity;
			float speed = w.magnitude;
			if (speed > 0f)
			{
				t.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, w / speed) * t.rotation;
			}
		}
	}

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents
		{
			get { return size * 0.5f; }
		}

		public Vector3 min
		{
			get { return center - extents; }
		}

		public Vector3 max
		{
			get { return center + extents; }
		}
	}

	public abstract class Collider : Component
	{
		private bool _enabled = true;
		[NonSerialized] internal int generation;

		public bool isTrigger { get; set; }

		public bool enabled
		{
			get { return _enabled; }
			set
			{
				_enabled = value;
				Engine.UpdateState(this);
			}
		}

		public abstract Bounds bounds { get; }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parentValue)
				{
					Rigidbody body = t.go.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}
	}

	// An axis-aligned box around the object's world position + center; rotation and scale are ignored.
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.position + center, size); }
		}
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider { get; internal set; }
		public Vector3 relativeVelocity { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}

		public Vector3 GetPoint(float distance)
		{
			return origin + direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;

		public Transform transform
		{
			get { return collider == null ? null : collider.transform; }
		}
	}

	public static class Physics
	{
		private class Contact
		{
			public Collider a;
			public Collider b;
			public int generationA;
			public int generationB;
			public bool trigger;
		}

		private static readonly Dictionary<(Collider, Collider), Contact> contacts = new Dictionary<(Collider, Collider), Contact>(new PairComparer());

		public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		// Nearest collider box hit by the ray (slab test); a box that contains the origin is not hit, nor the "Ignore Raycast" layer.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			bool hit = false;
			float best = maxDistance;
			foreach (Component c in Engine.components)
			{
				if (c is Collider collider && Live(collider) && collider.go.layer != 2)
				{
					float distance;
					if (Slab(ray, collider.bounds, out distance) && distance <= best)
					{
						best = distance;
						hit = true;
						hitInfo = new RaycastHit { collider = collider, distance = distance, point = ray.GetPoint(distance) };
					}
				}
			}
			return hit;
		}

		private static bool Slab(Ray ray, Bounds box, out float distance)
		{
			float near = float.NegativeInfinity;
			float far = float.PositiveInfinity;
			Vector3 min = box.min;
			Vector3 max = box.max;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
				float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
				float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
				float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
				if (Math.Abs(d) < 1e-9f)
				{
					if (o < lo || o > hi)
					{
						distance = 0f;
						return false;
					}
					continue;
				}
				float t1 = (lo - o) / d;
				float t2 = (hi - o) / d;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			return near <= far && near >= 0f;
		}

		internal static bool Live(Collider c)
		{
			GameObject go = c.go;
			return !c.destroyed && c.enabled && go != null && !go.asset && !go.dying && !go.destroyed && go.activeInHierarchy;
		}

		// A collider that stops taking part (disabled, deactivated, destroyed) loses its contacts without exit messages.
		internal static void Validate(Collider c)
		{
			if (Live(c))
			{
				return;
			}
			c.generation++;
			List<(Collider, Collider)> gone = null;
			foreach (KeyValuePair<(Collider, Collider), Contact> pair in contacts)
			{
				if (ReferenceEquals(pair.Value.a, c) || ReferenceEquals(pair.Value.b, c))
				{
					(gone = gone ?? new List<(Collider, Collider)>()).Add(pair.Key);
				}
			}
			if (gone != null)
			{
				foreach ((Collider, Collider) key in gone)
				{
					contacts.Remove(key);
				}
			}
		}

		internal static void Reset()
		{
			contacts.Clear();
		}

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			Component[] all = Engine.components.ToArray();
			foreach (Component c in all)
			{
				if (c is Rigidbody body && !body.destroyed && body.go != null && !body.go.asset && !body.go.dying && body.go.activeInHierarchy)
				{
					body.Step(dt);
				}
			}

			List<Collider> colliders = new List<Collider>();
			List<Rigidbody> bodies = new List<Rigidbody>();
			List<Bounds> boxes = new List<Bounds>();
			foreach (Component c in all)
			{
				if (c is Collider collider && Live(collider))
				{
					colliders.Add(collider);
					bodies.Add(collider.attachedRigidbody);
					boxes.Add(collider.bounds);
				}
			}

			List<Contact> found = new List<Contact>();
			HashSet<(Collider, Collider)> foundKeys = new HashSet<(Collider, Collider)>(new PairComparer());
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					// Only pairs with no rigidbody on either side are skipped; Unity sends no
					// collision messages between two kinematic bodies, while this stub does.
					if (bodies[i] == null && bodies[j] == null)
					{
						continue;
					}
					if (ReferenceEquals(bodies[i], bodies[j]) || ReferenceEquals(colliders[i].go, colliders[j].go))
					{
						continue;
					}
					if (Overlap(boxes[i], boxes[j]))
					{
						Collider a = colliders[i];
						Collider b = colliders[j];
						found.Add(new Contact { a = a, b = b, generationA = a.generation, generationB = b.generation, trigger = a.isTrigger || b.isTrigger });
						foundKeys.Add((a, b));
					}
				}
			}

			List<Contact> parted = new List<Contact>();
			foreach (KeyValuePair<(Collider, Collider), Contact> pair in contacts)
			{
				if (!foundKeys.Contains(pair.Key))
				{
					parted.Add(pair.Value);
				}
			}
			foreach (Contact contact in parted)
			{
				contacts.Remove((contact.a, contact.b));
				if (Live(contact.a) && Live(contact.b))
				{
					Send(contact, contact.trigger ? "OnTriggerExit" : "OnCollisionExit");
				}
			}

			foreach (Contact contact in found)
			{
				if (contact.a.generation != contact.generationA || contact.b.generation != contact.generationB || !Live(contact.a) || !Live(contact.b))
				{
					continue;
				}
				Contact previous;
				if (contacts.TryGetValue((contact.a, contact.b), out previous))
				{
					if (previous.trigger == contact.trigger)
					{
						Send(contact, contact.trigger ? "OnTriggerStay" : "OnCollisionStay");
						continue;
					}
					contacts.Remove((contact.a, contact.b));
					Send(previous, previous.trigger ? "OnTriggerExit" : "OnCollisionExit");
					if (contact.a.generation != contact.generationA || contact.b.generation != contact.generationB)
					{
						continue;
					}
				}
				contacts[(contact.a, contact.b)] = contact;
				Send(contact, contact.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
			}
		}

		private static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center;
			Vector3 r = a.extents + b.extents;
			return Math.Abs(d.x) < r.x && Math.Abs(d.y) < r.y && Math.Abs(d.z) < r.z;
		}

		private static void Send(Contact contact, string message)
		{
			Deliver(contact.a, contact.b, message);
			Deliver(contact.b, contact.a, message);
		}

		// The message goes to the scripts of the collider's object and of its rigidbody's object (if another one).
		private static void Deliver(Collider self, Collider other, string message)
		{
			object arg = other;
			if (message.StartsWith("OnCollision", StringComparison.Ordinal))
			{
				Rigidbody selfBody = self.attachedRigidbody;
				Rigidbody otherBody = other.attachedRigidbody;
				Vector3 selfVelocity = selfBody == null ? Vector3.zero : selfBody.velocity;
				Vector3 otherVelocity = otherBody == null ? Vector3.zero : otherBody.velocity;
				// This stub reports one contact at the midpoint of the two box centers, not the
				// real touching points that Unity gives.
				ContactPoint point = new ContactPoint { point = (self.bounds.center + other.bounds.center) * 0.5f };
				arg = new Collision { collider = other, relativeVelocity = otherVelocity - selfVelocity, contacts = new ContactPoint[] { point } };
			}
			GameObject first = self.go;
			Rigidbody body = self.attachedRigidbody;
			GameObject second = body == null || ReferenceEquals(body.go, first) ? null : body.go;
			foreach (GameObject target in new GameObject[] { first, second })
			{
				if (target == null || target.dying || !target.activeInHierarchy)
				{
					continue;
				}
				foreach (Component c in target.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						Engine.Call(mb, message, arg);
					}
				}
			}
		}

		private class PairComparer : IEqualityComparer<(Collider, Collider)>
		{
			public bool Equals((Collider, Collider) x, (Collider, Collider) y)
			{
				return ReferenceEquals(x.Item1, y.Item1) && ReferenceEquals(x.Item2, y.Item2);
			}

			public int GetHashCode((Collider, Collider) pair)
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(pair.Item1) * 31 + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(pair.Item2);
			}
		}
	}
}
