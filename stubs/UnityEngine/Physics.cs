// Stands in for Unity's engine: UnityEngine.Physics, rays, hits and colliders.
// There is no geometry: while a Player tap or drag is in progress every raycast hits the tapped
// object's collider (added on demand), wherever it is; otherwise nothing is hit.
namespace UnityEngine
{
	/// <summary>A ray carries nothing here: raycasts do not look at it.</summary>
	public struct Ray
	{
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			var go = Player._PointerTarget();
			if (go == null) return false;
			hitInfo.collider = go.GetComponent<Collider>() ?? go.AddComponent<Collider>();
			return true;
		}
	}
}
