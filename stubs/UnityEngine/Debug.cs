// Stands in for UnityEngine.Debug: the engine's log. Log/LogWarning print to stderr only when
// Player.Verbose; LogError/LogException always print to stderr and are kept in Player.Errors.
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

		public static void LogFormat(string format, params object[] args)
		{
			Log(string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			if (Player.Verbose) Console.Error.WriteLine("Warning: " + (message ?? "Null"));
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			LogWarning(string.Format(format, args));
		}

		public static void LogError(object message)
		{
			_Error("Error: " + (message ?? "Null"));
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			LogError(string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			_Error("Exception: " + exception);
		}

		public static void Assert(bool condition)
		{
			if (!condition) LogError("Assertion failed");
		}

		public static void Assert(bool condition, object message)
		{
			if (!condition) LogError("Assertion failed: " + message);
		}

		private static void _Error(string text)
		{
			Console.Error.WriteLine(text);
			Player.Errors.Add(text);
		}
	}
}
