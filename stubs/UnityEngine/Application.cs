// Stands in for Unity's engine: UnityEngine.Application (data path, URLs, quit, level reload).
using System;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		/// <summary>Set by Player.Boot (the host's data folder).</summary>
		public static string persistentDataPath { get; internal set; }
		public static string temporaryCachePath { get { return persistentDataPath; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static string version { get { return "1.0"; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static int loadedLevel { get { return 0; } }

		/// <summary>Opens a browser on a device; here it prints "open URL: ..." through Player.Output.</summary>
		public static void OpenURL(string url) { Player.Output("open URL: " + url); }

		public static void Quit() { Player.HasQuit = true; }

		/// <summary>Reloads the (only) scene at the end of the frame.</summary>
		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(int index) { Player.s_LoadLevelPending = true; }
	}
}
