// Stands in for Unity's engine: UnityEngine.Application (data path, URLs, quit, level reload).
using System;

namespace UnityEngine
{
	public static class Application
	{
		/// <summary>Set by Player.Boot (the host's data folder).</summary>
		public static string persistentDataPath { get; internal set; }

		/// <summary>Opens a browser on a device; here it prints "open URL: ..." through Player.Output.</summary>
		public static void OpenURL(string url) { Player.Output("open URL: " + url); }

		public static void Quit() { Player.HasQuit = true; }

		/// <summary>Reloads the (only) scene at the end of the frame.</summary>
		[Obsolete("Use SceneManager.LoadScene")]
		public static void LoadLevel(int index) { Player.s_LoadLevelPending = true; }
	}
}
