// Stand-in for Unity's physics, kept plain: a rigidbody moves by its velocity each fixed step; one that
// comes within a collider's size of another object's collider gets OnCollisionEnter; Physics.Raycast
// hits the nearest collider along the ray. Colliders are treated as spheres of their largest size.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		/// <summary>
		/// Sets the rotation at once, where Unity applies MoveRotation during the next physics
		/// step.
		/// </summary>
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual float Radius { get { return 0.5f; } }
		internal float WorldRadius
		{
			get { Vector3 s = transform.lossyScale; return Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}
		internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
	}
	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override float Radius { get { return 0.5f * Math.Max(size.x, Math.Max(size.y, size.z)); } }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		static List<Collider> Colliders()
		{
			var list = new List<Collider>();
			foreach (GameObject go in Scene.All())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Collider col && col.Live) list.Add(col);
			return list;
		}

		internal static void Step(float dt)
		{
			var bodies = new List<Rigidbody>();
			foreach (GameObject go in Scene.All())
				if (go.activeInHierarchy)
					foreach (Component c in go.components) if (c is Rigidbody rb && !rb.destroyed) bodies.Add(rb);
			// Only velocity moves a body in this stub; Unity also pulls rigidbodies down by
			// gravity unless it is turned off.
			foreach (Rigidbody rb in bodies) rb.transform.position += rb.velocity * dt;

			List<Collider> colliders = Colliders();
			touching.RemoveWhere(p => !p.Item1.Live || !p.Item2.Live);
			foreach (Rigidbody rb in bodies)
			{
				if (!rb.gameObject.activeInHierarchy) continue;
				foreach (Collider own in rb.gameObject.components.OfType<Collider>().Where(c => c.Live).ToList())
					foreach (Collider other in colliders)
					{
						if (other.gameObject == rb.gameObject || !own.Live || !other.Live) continue;
						var pair = (own, other);
						bool contact = Vector3.Distance(own.transform.position, other.transform.position) <= own.WorldRadius + other.WorldRadius;
						if (!contact) { touching.Remove(pair); continue; }
						if (!touching.Add(pair)) continue;
						Send(own.gameObject, other);
						Send(other.gameObject, own);
					}
			}
		}

		static void Send(GameObject to, Collider other)
		{
			if (!to.activeInHierarchy) return;
			var collision = new Collision { gameObject = other.gameObject, collider = other };
			foreach (Component c in to.components.ToArray())
				if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) Engine.Message(mb, "OnCollisionEnter", collision);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				Vector3 oc = c.transform.position - ray.origin;
				float along = Vector3.Dot(oc, ray.direction);
				float r = c.WorldRadius;
				float d2 = oc.sqrMagnitude - along * along;
				if (d2 > r * r) continue;
				float dist = along - (float)Math.Sqrt(r * r - d2);
				if (dist < 0 || dist > maxDistance || dist >= best) continue;
				best = dist;
				hitInfo = new RaycastHit { collider = c, point = ray.GetPoint(dist) };
			}
			return hitInfo.collider != null;
		}
	}
}
