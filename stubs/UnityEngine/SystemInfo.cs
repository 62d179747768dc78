// Stands in for UnityEngine.SystemInfo: facts about the device. The device id is made once per data
// folder (a GUID kept in a file in Application.persistentDataPath), so it is stable for that "device".
using System;
using System.IO;

namespace UnityEngine
{
	/// <summary>Device information.</summary>
	public static class SystemInfo
	{
		private const string DeviceIdFile = "device_id";

		/// <summary>A unique id of this device, the same on every run with the same data folder.</summary>
		public static string deviceUniqueIdentifier
		{
			get
			{
				string dir = Application.persistentDataPath ?? ".";
				string path = Path.Combine(dir, DeviceIdFile);
				if (File.Exists(path))
				{
					string id = File.ReadAllText(path).Trim();
					if (id.Length > 0) return id;
				}
				string newId = Guid.NewGuid().ToString("N");
				Directory.CreateDirectory(dir);
				File.WriteAllText(path, newId);
				return newId;
			}
		}
	}
}
