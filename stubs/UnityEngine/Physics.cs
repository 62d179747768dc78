// Stands in for Unity's engine: UnityEngine.Physics / Physics2D, rays, hits and colliders.
// There is no geometry: while a Player tap or drag is in progress every query hits the tapped object's
// collider (added on demand), wherever it is; otherwise nothing is hit.
namespace UnityEngine
{
	public struct Ray
	{
		public Vector3 origin { get; set; }
		public Vector3 direction { get; set; }

		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }

		public Vector3 GetPoint(float distance)
		{
			return new Vector3(origin.x + direction.x * distance, origin.y + direction.y * distance, origin.z + direction.z * distance);
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Vector3 normal { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public float distance { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }
		public bool OverlapPoint(Vector2 point) { return Physics2D.OverlapPoint(point) == this; }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = new Vector2(1f, 1f);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = -5;

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			var c = _Hit();
			if (c == null) return false;
			var p = c.transform.position;
			hitInfo = new RaycastHit { collider = c, point = p, normal = new Vector3(0f, 0f, -1f), distance = p.z - ray.origin.z };
			return true;
		}

		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Raycast(new Ray(origin, direction), out hitInfo, maxDistance); }

		public static RaycastHit[] RaycastAll(Ray ray)
		{
			RaycastHit h;
			return Raycast(ray, out h) ? new[] { h } : new RaycastHit[0];
		}

		static Collider _Hit()
		{
			var go = Player._PointerTarget();
			if (go == null) return null;
			var c = go.GetComponent<Collider>();
			if (c == null) c = go.AddComponent<BoxCollider>();
			return c.enabled ? c : null;
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity, -5); }
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) { return Raycast(origin, direction, distance, -5); }

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
		{
			var c = _Hit();
			if (c == null) return new RaycastHit2D();
			return new RaycastHit2D { collider = c, point = origin };
		}

		public static Collider2D OverlapPoint(Vector2 point) { return _Hit(); }
		public static Collider2D OverlapPoint(Vector2 point, int layerMask) { return _Hit(); }

		static Collider2D _Hit()
		{
			var go = Player._PointerTarget();
			if (go == null) return null;
			var c = go.GetComponent<Collider2D>();
			if (c == null) c = go.AddComponent<BoxCollider2D>();
			return c.enabled ? c : null;
		}
	}
}
