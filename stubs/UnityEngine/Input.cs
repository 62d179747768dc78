// Stands in for Unity's engine: UnityEngine.Input (touches, mouse, keys), fed only by Player.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 rawPosition { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Input
	{
		internal static readonly List<Touch> s_Touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		internal static bool s_MouseHeld, s_MouseDown, s_MouseUp;
		static Vector3 s_MousePosition;

		public static bool multiTouchEnabled { get; set; }
		public static bool touchSupported { get { return true; } }
		public static bool mousePresent { get { return false; } }

		public static int touchCount { get { return s_Touches.Count; } }
		public static Touch[] touches { get { return s_Touches.ToArray(); } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }

		public static Vector3 mousePosition { get { return s_MousePosition; } internal set { s_MousePosition = value; } }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }

		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool anyKeyDown { get { return s_KeysDown.Count > 0 || s_MouseDown; } }
		public static bool anyKey { get { return s_KeysDown.Count > 0 || s_MouseHeld; } }

		internal static void _Reset()
		{
			s_Touches.Clear();
			s_KeysDown.Clear();
			s_MouseHeld = s_MouseDown = s_MouseUp = false;
			s_MousePosition = new Vector3(0f, 0f, 0f);
			multiTouchEnabled = true;
		}
	}
}
