// Stands in for UnityEngine.Debug: the engine's log. Log prints to stderr only when Player.Verbose;
// LogError/LogException always print to stderr and are kept in Player.Errors.
using System;

namespace UnityEngine
{
	/// <summary>Engine log.</summary>
	public static class Debug
	{
		public static void Log(object message)
		{
			if (Player.Verbose) Console.Error.WriteLine(message ?? "Null");
		}

		public static void LogError(object message)
		{
			_Error("Error: " + (message ?? "Null"));
		}

		public static void LogException(Exception exception)
		{
			_Error("Exception: " + exception);
		}

		private static void _Error(string text)
		{
			Console.Error.WriteLine(text);
			Player.Errors.Add(text);
		}
	}
}
