// The console host: does what the Unity player does for the game. It creates the first scene's
// Main object, runs frames, and between them carries out the commands read from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	const string USAGE = "commands: screen | tap PATH | drag PATH [to PATH] SECONDS | back | type TEXT | wait SECONDS | quit";
	const float FRAMES_AFTER_COMMAND = 0.5f;

	static int Main(string[] args)
	{
		string dataDir = "save";
		int? seed = null;
		string checkUrl = null;
		string newsUrl = null;

		for (int i = 0; i < args.Length; ++i)
		{
			// The flag's value is the next argument, or null when the flag comes last; unknown
			// flags fail before the null check runs.
			string value = i + 1 < args.Length ? args[i + 1] : null;
			switch (args[i])
			{
				case "--data": dataDir = value; break;
				// int.Parse throws on a seed that is not a whole number, so the host stops there.
				case "--seed": seed = value == null ? (int?)null : int.Parse(value, CultureInfo.InvariantCulture); break;
				case "--check-url": checkUrl = value; break;
				case "--news-url": newsUrl = value; break;
				default:
					Console.Error.WriteLine("usage: play [--data DIR] [--seed N] [--check-url URL] [--news-url URL]");
					return 2;
			}
			if (value == null)
			{
				Console.Error.WriteLine("missing value for " + args[i]);
				return 2;
			}
			// Skips the value just used.
			++i;
		}

		// Boot gets the data folder as a full path and a callback that builds Main; the URLs
		// replace Main's own only when they were given.
		Player.Boot(Path.GetFullPath(dataDir), seed, () =>
		{
			var m = new GameObject("Main").AddComponent<global::Main>();
			if (checkUrl != null) m.InternetCheckURL = checkUrl;
			if (newsUrl != null) m.NewsURL = newsUrl;
		});
		Player.Wait(1f);

		string line;
		// Reading stops on quit, at the end of input, or once the player reports HasQuit.
		while (!Player.HasQuit && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0) continue;

			int space = line.IndexOf(' ');
			string command = space < 0 ? line : line.Substring(0, space);
			// With "tap  A/B ", the trim leaves command "tap" and arg "A/B".
			string arg = space < 0 ? string.Empty : line.Substring(space + 1).Trim();

			switch (command)
			{
				case "screen":
					Console.Write(Player.Screen());
					break;
				case "tap":
					if (!Player.Tap(arg)) Console.WriteLine("no object " + arg);
					break;
				case "back":
					Player.Back();
					break;
				case "drag":
					// Drag takes the seconds from the last word and splits the rest once on " to
					// ": "drag A/B to C/D 1.5" gives the paths "A/B" and "C/D" and 1.5 seconds,
					// while "drag A/B 2" has no target, so null is passed.
					int cut = arg.LastIndexOf(' ');
					float dragSeconds;
					if (cut < 0 || !float.TryParse(arg.Substring(cut + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out dragSeconds))
					{
						Console.WriteLine(USAGE);
						// continue skips the half-second wait that follows a handled command.
						continue;
					}
					string[] paths = arg.Substring(0, cut).Split(new[] { " to " }, 2, StringSplitOptions.None);
					if (!Player.Drag(paths[0], dragSeconds, paths.Length > 1 ? paths[1] : null)) Console.WriteLine("no object " + arg.Substring(0, cut));
					break;
				case "type":
					if (!Player.Type(arg)) Console.WriteLine("no keyboard open");
					break;
				case "wait":
					float seconds;
					if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
					{
						Console.WriteLine(USAGE);
						continue;
					}
					Player.Wait(seconds);
					break;
				case "quit":
					return 0;
				default:
					Console.WriteLine(USAGE);
					continue;
			}
			// Lets each command's effects play out before the next line is read.
			Player.Wait(FRAMES_AFTER_COMMAND);
		}
		return 0;
	}
}
