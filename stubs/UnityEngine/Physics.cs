// Stand-in for the Unity engine's physics: colliders with bounds, rigidbodies that keep velocity
// and forces, and Physics.SphereCastAll over the enabled colliders. There is no simulation: the
// host moves bodies and reports collisions (OnCollisionEnter with a Collision) itself.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force, Impulse, VelocityChange, Acceleration }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		/// <summary>
		/// Scales the radius by lossyScale.x alone, where Unity uses the largest absolute scale
		/// component.
		/// </summary>
		public override Bounds bounds => new Bounds(transform.position, Vector3.one * (radius * 2 * transform.lossyScale.x));
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;

		/// <summary>The box around the mesh's vertices in world space.</summary>
		public override Bounds bounds
		{
			get
			{
				if (sharedMesh == null || sharedMesh.vertices.Length == 0) return base.bounds;
				var points = sharedMesh.vertices.Select(v => transform.TransformPoint(v)).ToArray();
				var min = new Vector3(points.Min(p => p.x), points.Min(p => p.y), points.Min(p => p.z));
				var max = new Vector3(points.Max(p => p.x), points.Max(p => p.y), points.Max(p => p.z));
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (isKinematic) return;
			// Acceleration is handled like Force here, divided by mass, while Unity's Acceleration
			// ignores mass. The velocity also changes at once, not at the next physics step.
			velocity += mode == ForceMode.Impulse ? force / mass : mode == ForceMode.VelocityChange ? force : force / mass * Time.fixedDeltaTime;
		}

		public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) => AddForce(transform.rotation * force, mode);

		public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// The mode is ignored and the torque is divided by mass, with no time step and no
			// inertia tensor, unlike Unity.
			if (!isKinematic) angularVelocity += transform.rotation * torque / mass;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider.attachedRigidbody != null ? collider.attachedRigidbody.transform : collider.transform;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Rigidbody rigidbody => collider.attachedRigidbody;
	}

	public static class Physics
	{
		/// <summary>
		/// Every enabled collider in an active object whose bounds come within radius of the ray
		/// from origin along direction.
		/// </summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance = float.PositiveInfinity)
		{
			var dir = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var g in Engine.Objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				foreach (var c in g.GetComponents<Collider>())
				{
					if (!c.enabled) continue;
					var b = c.bounds;
					float t = dir.sqrMagnitude == 0 ? 0 : Vector3.Dot(b.center - origin, dir);
					if (t < 0 || t > maxDistance) continue;
					var closest = origin + dir * t;
					var d = closest - b.center;
					var outside = new Vector3(Mathf.Max(0, Mathf.Abs(d.x) - b.extents.x), Mathf.Max(0, Mathf.Abs(d.y) - b.extents.y), Mathf.Max(0, Mathf.Abs(d.z) - b.extents.z));
					if (outside.magnitude <= radius) hits.Add(new RaycastHit { collider = c, point = closest, distance = t });
				}
			}
			return hits.ToArray();
		}
	}
}
