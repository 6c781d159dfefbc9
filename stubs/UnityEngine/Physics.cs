// Stand-in for the engine's colliders and ray casts: BoxCollider gives world bounds
// (axis-aligned), and Physics.RaycastAll returns every active, enabled collider whose bounds the ray passes.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get { return new Bounds(transform.TransformPoint(center), Physics.Span(transform.rotation, Vector3.Scale(size, transform.lossyScale))); }
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity); }

		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			var hits = new List<RaycastHit>();
			foreach (var c in Engine.components.ToArray())
			{
				if (!(c is Collider col) || !col.enabled || !col.go.InScene || !col.go.active) continue;
				if (col.bounds.IntersectRay(ray, out float d) && d <= distance)
					hits.Add(new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col });
			}
			return hits.ToArray();
		}

		/// The axis-aligned size of a box of that size turned by rotation.
		internal static Vector3 Span(Quaternion rotation, Vector3 size)
		{
			Vector3 a = rotation * new Vector3(size.x, 0, 0), b = rotation * new Vector3(0, size.y, 0), c = rotation * new Vector3(0, 0, size.z);
			return new Vector3(Mathf.Abs(a.x) + Mathf.Abs(b.x) + Mathf.Abs(c.x), Mathf.Abs(a.y) + Mathf.Abs(b.y) + Mathf.Abs(c.y), Mathf.Abs(a.z) + Mathf.Abs(b.z) + Mathf.Abs(c.z));
		}
	}
}
