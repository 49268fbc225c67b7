// Stand-in for Unity's physics (UnityEngine: Rigidbody, Collider, BoxCollider, CapsuleCollider, Collision,
// RaycastHit, Physics, HingeJoint). Plain: bodies integrate forces, gravity and drag each fixed step;
// a Rigidbody under another moves with its root body as one (a wheel that touches slows it by its angular
// drag); colliders are axis-aligned boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7, sleepThreshold = 0.005f;
		public bool useGravity = true, isKinematic;
		[SerializeField] Vector3 m_Velocity, m_AngularVelocity;
		[NonSerialized] internal Vector3 force, torque, deltaV, deltaW;
		[NonSerialized] float totalMass = 1, inertia = 1;

		internal Rigidbody Root
		{
			get
			{
				Rigidbody root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody rb) root = rb;
				return root;
			}
		}
		internal Vector3 PointVelocity(Vector3 point) => m_Velocity + Vector3.Cross(m_AngularVelocity, point - transform.position);
		public Vector3 velocity
		{
			get { Rigidbody root = Root; return root == this ? m_Velocity : root.PointVelocity(transform.position); }
			// Setting velocity on a body under another body is ignored here. In Unity each
			// Rigidbody keeps and sets its own velocity.
			set { if (Root == this) m_Velocity = value; }
		}
		public Vector3 angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }
		public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => Root.Apply(f, transform.position, mode);
		public void AddForceAtPosition(Vector3 f, Vector3 position, ForceMode mode = ForceMode.Force) => Root.Apply(f, position, mode);
		void Apply(Vector3 f, Vector3 point, ForceMode mode)
		{
			Vector3 arm = Vector3.Cross(point - transform.position, f);
			if (mode == ForceMode.Force) { force += f; torque += arm; }
			else if (mode == ForceMode.Acceleration) { force += f * mass; torque += arm * mass; }
			else if (mode == ForceMode.Impulse) { deltaV += f / totalMass; deltaW += arm; }
			else { deltaV += f; deltaW += arm * totalMass; }
		}
		public void Sleep() { if (Root == this) m_Velocity = m_AngularVelocity = Vector3.zero; }

		internal void Step(List<Rigidbody> members, float dt)
		{
			float m = 0, d = 0, inertia = 0;
			foreach (Rigidbody b in members)
			{
				m += b.mass; d += b.drag;
				inertia += b.mass * (1 + (b.transform.position - transform.position).sqrMagnitude);
			}
			totalMass = m; this.inertia = inertia;
			Vector3 v = (m_Velocity + force / m * dt + deltaV) * Mathf.Clamp01(1 - d * dt);
			m_Velocity = v + (useGravity ? Physics.gravity * dt : Vector3.zero);
			Vector3 w = (m_AngularVelocity + (torque * dt + deltaW) / inertia) * Mathf.Clamp01(1 - angularDrag * dt);
			m_AngularVelocity = Vector3.ClampMagnitude(w, maxAngularVelocity);
			force = torque = deltaV = deltaW = Vector3.zero;
			transform.position += m_Velocity * dt;
			if (m_AngularVelocity.sqrMagnitude > 0)
				transform.rotation = Quaternion.AngleAxis(m_AngularVelocity.magnitude * dt * Mathf.Rad2Deg, m_AngularVelocity) * transform.rotation;
			foreach (Rigidbody b in members) if (b != this) b.m_AngularVelocity *= Mathf.Clamp01(1 - b.angularDrag * dt);
		}
		/// <summary>Pushed out of the surfaces it touches: each touching point gets the impulse that stops it going in, for the
		/// body's mass and inertia; a few rounds over all contacts, each contact's total kept at zero or more, so their order does not matter.
		/// Then each touching wheel's angular drag slows the body along its forward direction: the ground gives back the spin the
		/// drag takes from the wheel (a wheel of mass m rolling at v: impulse m * v * drag * dt), up to what grip gives for its load.</summary>
		internal void Touch(List<(Vector3 normal, float depth, Vector3 point, Rigidbody wheel)> contacts, float dt)
		{
			Vector3 push = Vector3.zero;
			foreach (var (n, depth, _, _) in contacts)
			{
				Vector3 p = n * depth;
				push = new Vector3(Math.Abs(p.x) > Math.Abs(push.x) ? p.x : push.x, Math.Abs(p.y) > Math.Abs(push.y) ? p.y : push.y, Math.Abs(p.z) > Math.Abs(push.z) ? p.z : push.z);
			}
			var total = new float[contacts.Count];
			for (int round = 0; round < 16; round++)
				for (int i = 0; i < contacts.Count; i++)
				{
					var (n, _, point, _) = contacts[i];
					Vector3 turn = Vector3.Cross(point - transform.position, n);
					float next = Math.Max(0, total[i] - Vector3.Dot(PointVelocity(point), n) / (1 / totalMass + turn.sqrMagnitude / inertia));
					float change = next - total[i];
					total[i] = next;
					m_Velocity += n * (change / totalMass);
					m_AngularVelocity += turn * (change / inertia);
				}
			var load = new Dictionary<Rigidbody, (float normal, Vector3 point)>();
			for (int i = 0; i < contacts.Count; i++)
				if (contacts[i].wheel is Rigidbody wheel) load[wheel] = (load.GetValueOrDefault(wheel).normal + total[i], contacts[i].point);
			foreach (var (wheel, (normal, point)) in load)
			{
				Vector3 forward = transform.forward, turn = Vector3.Cross(point - transform.position, forward);
				float rolling = wheel.mass * Vector3.Dot(PointVelocity(point), forward) * Mathf.Clamp01(wheel.angularDrag * dt);
				float impulse = Mathf.Clamp(rolling, -Physics.Grip * normal, Physics.Grip * normal);
				m_Velocity -= forward * (impulse / totalMass);
				m_AngularVelocity -= turn * (impulse / inertia);
			}
			transform.position += push;
		}
		internal void Roll(Rigidbody root, float radius)
		{
			float spin = Vector3.Dot(root.m_Velocity, root.transform.forward) / Math.Max(radius, 0.05f);
			m_AngularVelocity = new Vector3(Mathf.Clamp(spin, -maxAngularVelocity, maxAngularVelocity), 0, 0);
		}
	}

	public class Collider : Component
	{
		static int ids;
		[NonSerialized] internal int id = ++ids;
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		public bool isTrigger;
		public Rigidbody attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb; return null; }
		}
		internal virtual Vector3 LocalExtents => Vector3.zero;
		internal virtual Vector3 LocalCenter => Vector3.zero;
		public Bounds bounds => Physics.WorldBounds(transform, LocalCenter, LocalExtents);
	}
	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalExtents => size * 0.5f;
	}
	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2;
		public int direction = 1;
		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalExtents
		{
			get
			{
				float h = Math.Max(height * 0.5f, radius);
				return new Vector3(direction == 0 ? h : radius, direction == 1 ? h : radius, direction == 2 ? h : radius);
			}
		}
	}

	public class Collision
	{
		public Vector3 relativeVelocity { get; internal set; }
		public Collider collider { get; internal set; }
		public GameObject gameObject => collider.gameObject;
	}

	public struct RaycastHit
	{
		public float distance { get; set; }
		public Vector3 point { get; set; }
		public Collider collider { get; set; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
	}

	public struct JointLimits
	{
		public float bounceMinVelocity { get; set; }
	}
	/// <summary>
	/// Only the limits are held here; nothing ties the body to another. In Unity a HingeJoint
	/// constrains its body to rotate about an axis.
	/// </summary>
	public class HingeJoint : Component
	{
		[SerializeField] JointLimits m_Limits;
		public JointLimits limits { get => m_Limits; set => m_Limits = value; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public static int solverIterationCount = 6;
		const float Skin = 0.02f;
		internal const float Grip = 0.6f;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		internal static void Reset() { contacts.Clear(); solverIterationCount = 6; }

		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 extents)
		{
			Vector3 lo = Vector3.one * float.MaxValue, hi = Vector3.one * float.MinValue;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -extents.x : extents.x, (i & 2) == 0 ? -extents.y : extents.y, (i & 4) == 0 ? -extents.z : extents.z));
				lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
			}
			var b = new Bounds(); b.SetMinMax(lo, hi); return b;
		}

		internal static void Simulate(float dt)
		{
			var live = Host.Live().ToList();
			var bodies = live.OfType<Rigidbody>().ToList();
			var roots = bodies.Where(b => !b.isKinematic && b.Root == b).ToList();
			foreach (Rigidbody root in roots) root.Step(bodies.Where(b => b.Root == root).ToList(), dt);
			var colliders = live.OfType<Collider>().Where(c => c.enabled).ToList();
			var now = new Dictionary<(Collider, Collider), Vector3>();
			foreach (Rigidbody root in roots)
			{
				Vector3 impact = root.velocity;
				var touches = new List<(Vector3, float, Vector3, Rigidbody)>();
				foreach (Collider c in colliders.Where(c => c.attachedRigidbody?.Root == root).ToList())
					foreach (Collider o in colliders)
					{
						Rigidbody other = o.attachedRigidbody?.Root;
						// Because of this skip, two triggers never get trigger messages here. In
						// Unity a trigger on a Rigidbody and another trigger do send each other
						// OnTrigger messages.
						if (other == root || c.isTrigger && o.isTrigger) continue;
						Bounds a = c.bounds, b = o.bounds;
						Vector3 overlap = Vector3.Min(a.max, b.max) - Vector3.Max(a.min, b.min);
						if (overlap.x < -Skin || overlap.y < -Skin || overlap.z < -Skin) continue;
						var key = c.id < o.id ? (c, o) : (o, c);
						if (!now.TryAdd(key, (c.id < o.id ? 1 : -1) * (impact - (other != null ? other.velocity : Vector3.zero)))) continue;
						if (c.isTrigger || o.isTrigger) continue;
						int axis = overlap.x < overlap.y ? (overlap.x < overlap.z ? 0 : 2) : (overlap.y < overlap.z ? 1 : 2);
						Vector3 n = axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward;
						if (Vector3.Dot(a.center - b.center, n) < 0) n = -n;
						float depth = Math.Max(0, axis == 0 ? overlap.x : axis == 1 ? overlap.y : overlap.z);
						Rigidbody wheel = c.attachedRigidbody != root ? c.attachedRigidbody : null;
						touches.Add((n, depth, (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) * 0.5f, wheel));
						wheel?.Roll(root, a.extents.y);
					}
				if (touches.Count > 0) root.Touch(touches, dt);
			}
			foreach (var pair in now) Notify(pair.Key, contacts.Contains(pair.Key) ? "Stay" : "Enter", pair.Value);
			foreach (var key in contacts.Where(k => !now.ContainsKey(k)).ToList()) Notify(key, "Exit", Vector3.zero);
			contacts = new HashSet<(Collider, Collider)>(now.Keys);
		}
		static void Notify((Collider a, Collider b) pair, string phase, Vector3 relative)
		{
			if (Object.IsNull(pair.a) || Object.IsNull(pair.b)) return;
			if (pair.a.isTrigger || pair.b.isTrigger)
			{
				pair.a.gameObject.SendMessage("OnTrigger" + phase, pair.b);
				pair.b.gameObject.SendMessage("OnTrigger" + phase, pair.a);
				return;
			}
			pair.a.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = pair.b, relativeVelocity = relative });
			pair.b.gameObject.SendMessage("OnCollision" + phase, new Collision { collider = pair.a, relativeVelocity = -relative });
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
			Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = maxDistance;
			bool hit = false;
			foreach (Collider c in Host.Live().OfType<Collider>())
			{
				if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				Bounds b = c.bounds;
				float tmin = float.MinValue, tmax = float.MaxValue;
				for (int i = 0; i < 3; i++)
				{
					float o = i == 0 ? ray.origin.x : i == 1 ? ray.origin.y : ray.origin.z;
					float d = i == 0 ? ray.direction.x : i == 1 ? ray.direction.y : ray.direction.z;
					float lo = i == 0 ? b.min.x : i == 1 ? b.min.y : b.min.z, hi = i == 0 ? b.max.x : i == 1 ? b.max.y : b.max.z;
					if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) tmin = float.MaxValue; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					tmin = Math.Max(tmin, Math.Min(t1, t2));
					tmax = Math.Min(tmax, Math.Max(t1, t2));
				}
				if (tmin > tmax || tmin < 0 || tmin > best) continue;
				best = tmin; hit = true;
				hitInfo = new RaycastHit { distance = tmin, point = ray.origin + ray.direction * tmin, collider = c };
			}
			return hit;
		}
	}
}
