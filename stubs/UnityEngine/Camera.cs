// Stands in for Unity's engine: UnityEngine.Camera and UnityEngine.Screen (640x1136 portrait,
// orthographic, half a screen high: one world unit is one pixel).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
	}

	public class Camera : Behaviour
	{
		static Camera s_Main;

		/// <summary>The scene's camera, made when first asked for (and again once its object is gone).</summary>
		public static Camera main
		{
			get
			{
				if (!s_Main) s_Main = new GameObject("Main Camera").AddComponent<Camera>();
				return s_Main;
			}
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			var p = transform.InverseTransformPoint(position);
			return new Vector3(p.x + Screen.width / 2f, p.y + Screen.height / 2f, p.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return transform.TransformPoint(new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z));
		}

		public Ray ScreenPointToRay(Vector3 position) { return new Ray(); }
	}
}
