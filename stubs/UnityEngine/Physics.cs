// Stands in for Unity's engine: colliders, Physics.Raycast against enabled Box and Sphere colliders and
// plain Rigidbody integration (velocity, gravity, forces). No collider is a trigger: no trigger messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0 }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		// the world bounds of a local box, through its eight corners
		internal Bounds WorldBounds(Vector3 center, Vector3 extents)
		{
			Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(extents, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
			return b;
		}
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
		public override Bounds bounds => WorldBounds(center, size * 0.5f);
		/// <summary>
		/// When the ray starts inside the box, tmin is negative and the hit is reported at distance
		/// 0; Unity's raycasts do not detect colliders that contain the origin.
		/// </summary>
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
			// An origin inside the sphere gives a hit at distance 0; Unity's raycasts skip such
			// colliders.
			distance = q <= 0 ? 0 : t;
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}

	/// <summary>
	/// This class keeps the base Intersect, which always reports a miss, so raycasts never hit a
	/// MeshCollider here; Unity tests rays against its mesh.
	/// </summary>
	public sealed class MeshCollider : Collider
	{
		public bool convex;
		[SerializeField] Mesh m_Mesh;
		public Mesh sharedMesh { get { if (m_Mesh == null) m_Mesh = GetComponent<MeshFilter>()?.sharedMesh; return m_Mesh; } }
		public override Bounds bounds { get { Mesh m = sharedMesh; return m == null ? base.bounds : WorldBounds(m.bounds.center, m.bounds.extents); } }
	}

	public sealed class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public bool useGravity = true, useConeFriction;
		[NonSerialized] Vector3 force, torque;

		// mass 1, no drag, Unity's default angular drag (0.05)
		public void AddForce(Vector3 f) => force += f;
		/// <summary>
		/// The mode is ignored, and the torque changes angular velocity as if the inertia were one
		/// on every axis; Unity scales the torque by the body's inertia tensor.
		/// </summary>
		public void AddTorque(Vector3 t, ForceMode mode) => torque += t;

		internal void Step(float dt)
		{
			velocity += (force + (useGravity ? Physics.gravity : Vector3.zero)) * dt;
			angularVelocity += torque * dt;
			force = torque = Vector3.zero;
			angularVelocity *= Mathf.Clamp01(1f - 0.05f * dt);
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}

	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4, DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static IEnumerable<Collider> Colliders() => EngineLoop.objects.ToArray().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.comps.OfType<Collider>().Where(c => c.enabled && !c.destroyed).ToArray());

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask = DefaultRaycastLayers)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Colliders())
				if ((layerMask & (1 << c.go.layer)) != 0 && c.Raycast(ray, out RaycastHit h, distance)) hits.Add(h);
			hitInfo = hits.OrderBy(h => h.distance).FirstOrDefault();
			return hits.Count > 0;
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask = DefaultRaycastLayers)
			=> Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);

		internal static void Step(float dt)
		{
			var bodies = EngineLoop.objects.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<Rigidbody>().ToArray()).ToList();
			foreach (Rigidbody rb in bodies) if (!rb.destroyed) rb.Step(dt);
		}
	}
}
