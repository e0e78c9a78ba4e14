// Stands in for Unity's engine: colliders, Physics.Raycast against enabled Box and Sphere colliders,
// plain Rigidbody integration (velocity, gravity, forces) and trigger enter/exit by bounds overlap.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool isTrigger;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal) { distance = 0; normal = Vector3.zero; return false; }
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			if (!Intersect(ray, out float d, out Vector3 n) || d > distance) return false;
			hitInfo = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = this };
			return true;
		}
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			// slab test in the collider's local space (the affine map keeps the ray parameter)
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 min = center - size * 0.5f, max = center + size * 0.5f;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0; float sign = -1;
			distance = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < min[i] || o[i] > max[i]) return false; continue; }
				float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float t = t1; t1 = t2; t2 = t; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0) return false;
			distance = Math.Max(tmin, 0);
			Vector3 ln = Vector3.zero; ln[axis] = sign;
			normal = transform.TransformDirection(ln).normalized;
			return true;
		}
	}

	public sealed class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * WorldRadius * 2);
		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(center), oc = ray.origin - c;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			distance = 0; normal = Vector3.zero;
			if (disc < 0) return false;
			float sq = Mathf.Sqrt(disc), t = -b - sq;
			if (t < 0) t = -b + sq;
			if (t < 0) return false;
			distance = q <= 0 ? 0 : t;
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	public sealed class MeshCollider : Collider
	{
		public bool convex;
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { if (m_Mesh == null) m_Mesh = GetComponent<MeshFilter>()?.sharedMesh; return m_Mesh; } set { m_Mesh = value; } }
		public override Bounds bounds
		{
			get
			{
				Mesh m = sharedMesh;
				if (m == null) return base.bounds;
				Bounds b = new Bounds(transform.TransformPoint(m.bounds.center), Vector3.zero);
				for (int i = 0; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(m.bounds.center + Vector3.Scale(m.bounds.extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
				return b;
			}
		}
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, useConeFriction;
		public float mass = 1f, drag, angularDrag = 0.05f;
		[NonSerialized] Vector3 force, torque;
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

		public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
		public void AddForce(Vector3 f, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: force += f / mass; break;
				case ForceMode.Acceleration: force += f; break;
				case ForceMode.Impulse: velocity += f / mass; break;
				default: velocity += f; break;
			}
		}
		public void AddTorque(Vector3 t) => AddTorque(t, ForceMode.Force);
		public void AddTorque(Vector3 t, ForceMode mode)
		{
			switch (mode)
			{
				case ForceMode.Force: torque += t / mass; break;
				case ForceMode.Acceleration: torque += t; break;
				case ForceMode.Impulse: angularVelocity += t / mass; break;
				default: angularVelocity += t; break;
			}
		}

		internal void Step(float dt)
		{
			velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			velocity *= Mathf.Clamp01(1f - drag * dt);
			angularVelocity *= Mathf.Clamp01(1f - angularDrag * dt);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Colliders() => EngineLoop.objects.ToArray().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.comps.OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToArray());

		static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.go.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
			return hits.OrderBy(h => h.distance).ToArray();
		}
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit[] all = RaycastAll(ray, distance, layerMask);
			hitInfo = all.Length > 0 ? all[0] : new RaycastHit();
			return all.Length > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, distance, layerMask);
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) => Raycast(new Ray(origin, direction), out _, distance, layerMask);

		internal static void Step(float dt)
		{
			var bodies = EngineLoop.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody>().ToArray()).ToList();
			foreach (Rigidbody rb in bodies) if (!rb.destroyed) rb.Step(dt);
			// triggers: a collider with a rigidbody overlapping a trigger collider
			var now = new HashSet<(Collider, Collider)>();
			Collider[] triggers = Colliders().Where(c => c.isTrigger).ToArray();
			if (triggers.Length > 0)
				foreach (Rigidbody rb in bodies)
					foreach (Collider c in rb.go.comps.OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToArray())
						foreach (Collider t in triggers)
							if (t.go != c.go && Overlap(c.bounds, t.bounds)) now.Add((c, t));
			foreach (var p in now) if (!touching.Contains(p)) Send(p, "OnTriggerEnter");
			foreach (var p in touching) if (!now.Contains(p) && !p.Item1.destroyed && !p.Item2.destroyed) Send(p, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}
		static void Send((Collider body, Collider trigger) p, string message)
		{
			if (p.trigger.go.activeInHierarchy) p.trigger.go.SendMessage(message, p.body, SendMessageOptions.DontRequireReceiver);
			if (p.body.go.activeInHierarchy) p.body.go.SendMessage(message, p.trigger, SendMessageOptions.DontRequireReceiver);
		}
		static bool Overlap(Bounds a, Bounds b)
		{
			Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
			return amin.x <= bmax.x && amax.x >= bmin.x && amin.y <= bmax.y && amax.y >= bmin.y && amin.z <= bmax.z && amax.z >= bmin.z;
		}
		internal static void Reset() => touching.Clear();
	}
}
