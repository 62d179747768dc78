// Stands in for Unity's engine: the player loop. This is the host API (CONTRACTS "Engine host API"):
// Boot, Step, Wait, Tap, Drag, Back, Type, Pause, Screen, HasQuit, Output, Errors, Verbose.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>Where Application.OpenURL and similar user-visible effects are printed.</summary>
		public static Action<string> Output = Console.WriteLine;
		/// <summary>Every Debug.LogError / LogException since Boot.</summary>
		public static readonly List<string> Errors = new List<string>();
		/// <summary>Debug.Log prints (to stderr) only when set.</summary>
		public static bool Verbose;
		/// <summary>Set by Application.Quit.</summary>
		public static bool HasQuit;

		internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		internal static bool s_LoadLevelPending;
		internal static bool s_InEndOfFrame;
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static Action s_FirstScene;
		/// <summary>Input to apply at the start of coming frames (index 0 = next frame).</summary>
		static readonly List<Action> s_InputQueue = new List<Action>();
		static GameObject s_PointerTarget;

		// ---------------------------------------------------------------- host API

		/// <summary>Resets the engine, points it at a data folder, seeds Random, and runs the first scene.</summary>
		public static void Boot(string dataDir, int? seed, Action firstScene)
		{
			// A fresh start: the old objects are gone without their scripts hearing of it.
			foreach (var go in GameObject.s_All.ToArray())
			{
				foreach (var c in go.m_Components) c.m_Destroyed = true;
				go.m_Destroyed = true;
			}
			GameObject.s_All.Clear();
			s_Behaviours.Clear();
			Coroutine.s_Running.Clear();
			s_DestroyQueue.Clear();
			s_InputQueue.Clear();
			s_PointerTarget = null;
			s_LoadLevelPending = false;
			s_InEndOfFrame = false;
			Input._Reset();
			TouchScreenKeyboard.s_Open = null;
			Time._Reset();
			Resources._Reset();
			Errors.Clear();
			HasQuit = false;
			Directory.CreateDirectory(dataDir);
			Application.persistentDataPath = Path.GetFullPath(dataDir);
			PlayerPrefs._Load();
			Random.InitState(seed ?? Environment.TickCount);
			s_FirstScene = firstScene;
			if (s_FirstScene != null) _Guard(s_FirstScene);
		}

		/// <summary>Runs frames (30 a second).</summary>
		public static void Step(int frames = 1)
		{
			for (int i = 0; i < frames && !HasQuit; i++) _Frame();
		}

		public static void Wait(float seconds) { Step((int)Math.Ceiling(seconds * 30f - 1e-3f)); }

		/// <summary>Touches an object ("/"-path from a root, or a unique name): Began next frame, Ended the
		/// frame after, plus a few frames to settle. False when no such active object.</summary>
		public static bool Tap(string path)
		{
			var go = _Resolve(path);
			if (go == null) return false;
			var target = _ColliderOwner(go);
			Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
			var pos = new Vector2(s.x, s.y);
			s_InputQueue.Clear();
			s_InputQueue.Add(() => _SetTouch(target, pos, TouchPhase.Began));
			s_InputQueue.Add(() => _SetTouch(target, pos, TouchPhase.Ended));
			s_InputQueue.Add(() => _ClearPointer());
			Step(6);
			return true;
		}

		/// <summary>Presses on an object and rubs back and forth over it (Moved each frame) for some seconds,
		/// then lifts. With toPath, the rubbing finger slides to that object in the first half and stays
		/// over it. Physics queries answer with the pressed object meanwhile. False when no such active object.</summary>
		public static bool Drag(string path, float seconds, string toPath = null)
		{
			var go = _Resolve(path);
			var to = toPath == null ? go : _Resolve(toPath);
			if (go == null || to == null) return false;
			var target = _ColliderOwner(go);
			Vector3 s = Camera.main.WorldToScreenPoint(go.transform.position);
			Vector3 e = Camera.main.WorldToScreenPoint(to.transform.position);
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 30f - 1e-3f));
			s_InputQueue.Clear();
			s_InputQueue.Add(() => _SetTouch(target, new Vector2(s.x, s.y), TouchPhase.Began));
			for (int i = 1; i <= frames; i++)
			{
				Vector3 c = Vector3.Lerp(s, e, 2f * i / frames);
				var pos = new Vector2(c.x + 40f * (float)Math.Sin(i * Math.PI / 5.0), c.y);
				s_InputQueue.Add(() => _SetTouch(target, pos, TouchPhase.Moved));
			}
			s_InputQueue.Add(() => _SetTouch(target, new Vector2(e.x, e.y), TouchPhase.Ended));
			s_InputQueue.Add(() => _ClearPointer());
			Step(frames + 6);
			return true;
		}

		/// <summary>The device back key: Input.GetKeyDown(KeyCode.Escape) for one frame.</summary>
		public static void Back()
		{
			s_InputQueue.Clear();
			s_InputQueue.Add(() => Input.s_KeysDown.Add(KeyCode.Escape));
			Step(4);
		}

		/// <summary>Types into the open on-screen keyboard and presses Done. False when none is open.</summary>
		public static bool Type(string text)
		{
			if (!TouchScreenKeyboard._Type(text)) return false;
			Step(3);
			return true;
		}

		/// <summary>The app goes to the background (true) or comes back (false): OnApplicationPause to
		/// every active script, then a frame.</summary>
		public static void Pause(bool paused)
		{
			foreach (var mb in s_Behaviours.ToArray())
				if (mb.m_OnEnableCalled && !mb.m_Destroyed) mb._SendMessage("OnApplicationPause", paused);
			Step(1);
		}

		/// <summary>The active objects, one a line, indented by depth, with their text and [button].</summary>
		public static string Screen()
		{
			var sb = new StringBuilder();
			foreach (var go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null) _Describe(go, 0, sb);
			return sb.ToString();
		}

		// ---------------------------------------------------------------- frame loop

		static void _Frame()
		{
			WWW[] pending;
			lock (WWW.s_Pending) pending = WWW.s_Pending.ToArray();
			foreach (var w in pending) w._Wait();
			Time._Advance();
			// input for this frame
			Input.s_KeysDown.Clear();
			if (s_InputQueue.Count > 0)
			{
				var a = s_InputQueue[0];
				s_InputQueue.RemoveAt(0);
				a();
			}
			else if (Input.s_Touches.Count > 0 && s_PointerTarget == null) Input.s_Touches.Clear();
			// Start, Update
			foreach (var mb in s_Behaviours.ToArray())
				if (!mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed) mb._CallStart();
			foreach (var mb in s_Behaviours.ToArray())
				if (mb.m_Started && mb.m_OnEnableCalled && !mb.m_Destroyed) mb._SendMessage("Update");
			Coroutine._Tick(false);
			s_InEndOfFrame = true;
			Coroutine._Tick(true);
			s_InEndOfFrame = false;
			// deferred Destroy
			while (s_DestroyQueue.Count > 0)
			{
				var o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				if (o) o._DestroyNow();
			}
			if (s_LoadLevelPending) _LoadLevel();
		}

		static void _LoadLevel()
		{
			s_LoadLevelPending = false;
			foreach (var go in GameObject.s_All.ToArray())
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad) go._DestroyNow();
			if (s_FirstScene != null) _Guard(s_FirstScene);
		}

		static void _Guard(Action a)
		{
			try { a(); }
			catch (Exception e) { _Exception(e); }
		}

		// ---------------------------------------------------------------- engine side

		internal static void _QueueDestroy(Object obj) { s_DestroyQueue.Add(obj); }

		internal static void _Error(string message) { Debug.LogError(message); }
		internal static void _Exception(Exception e) { Debug.LogException(e); }

		/// <summary>The object a tap in progress is over (physics queries answer with it).</summary>
		internal static GameObject _PointerTarget()
		{
			return s_PointerTarget != null && s_PointerTarget.activeInHierarchy ? s_PointerTarget : null;
		}

		static void _SetTouch(GameObject target, Vector2 pos, TouchPhase phase)
		{
			s_PointerTarget = target;
			var old = Input.s_Touches.Count > 0 && phase != TouchPhase.Began ? Input.s_Touches[0].position : pos;
			Input.s_Touches.Clear();
			Input.s_Touches.Add(new Touch { position = pos, deltaPosition = new Vector2(pos.x - old.x, pos.y - old.y), phase = phase });
		}

		static void _ClearPointer()
		{
			s_PointerTarget = null;
			Input.s_Touches.Clear();
		}

		/// <summary>A tap on a label lands on the nearest object above it that has a collider or a UIButton.</summary>
		static GameObject _ColliderOwner(GameObject go)
		{
			for (var t = go.transform; t != null; t = t.parent)
			{
				foreach (var c in t.gameObject.m_Components)
					if (!c.m_Destroyed && (c is Collider || c.GetType().Name == "UIButton")) return t.gameObject;
			}
			return go;
		}

		/// <summary>"a/b/c" from a root (or from any object named a if no root matches), or a unique name.</summary>
		static GameObject _Resolve(string path)
		{
			string[] parts = path.Trim('/').Split('/');
			var matches = new List<GameObject>();
			foreach (var go in GameObject.s_All)
				if (!go.m_Destroyed && go.activeInHierarchy && go.name == parts[0] && go.transform.parent == null) matches.Add(go);
			if (matches.Count == 0)
				foreach (var go in GameObject.s_All)
					if (!go.m_Destroyed && go.activeInHierarchy && go.name == parts[0]) matches.Add(go);
			var found = new List<GameObject>();
			foreach (var m in matches)
			{
				var t = m.transform;
				for (int i = 1; i < parts.Length && t != null; i++)
				{
					Transform next = null;
					foreach (var c in t.m_Children)
						if (c.gameObject.name == parts[i] && c.gameObject.m_Active) { next = c; break; }
					t = next;
				}
				if (t != null) found.Add(t.gameObject);
			}
			if (found.Count == 1) return found[0];
			if (found.Count > 1) Console.Error.WriteLine("Tap: \"" + path + "\" matches " + found.Count + " objects; using the last one");
			return found.Count > 0 ? found[found.Count - 1] : null;
		}

		static void _Describe(GameObject go, int depth, StringBuilder sb)
		{
			if (!go.m_Active) return;
			sb.Append(' ', depth * 2).Append(go.name);
			bool button = false;
			foreach (var c in go.m_Components)
			{
				if (c.m_Destroyed) continue;
				string text = c is TextMesh ? ((TextMesh)c).text : c is TMPro.TextMeshPro ? ((TMPro.TextMeshPro)c).text : null;
				if (c is TextMesh || c is TMPro.TextMeshPro)
					sb.Append(" \"").Append((text ?? string.Empty).Replace("\n", "\\n")).Append('"');
				if (c.GetType().Name == "UIButton") button = true;
			}
			if (button) sb.Append(" [button]");
			sb.Append('\n');
			foreach (var child in go.transform.m_Children.ToArray())
				_Describe(child.gameObject, depth + 1, sb);
		}
	}
}
