// Stands in for Unity's engine: UnityEngine.Resources. There are no asset files: every path loads a blank
// asset of the asked type (cached per path and type). A GameObject is a blank prefab named after the
// path's last part, whose missing children and engine components appear on demand; other assets
// (sprites, SVG assets) get the whole path as name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

		/// <summary>Untyped load: a prefab.</summary>
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		static Object Load(string path, Type systemTypeInstance)
		{
			if (path == null) return null;
			string key = systemTypeInstance.FullName + ":" + path;
			Object asset;
			if (s_Cache.TryGetValue(key, out asset) && asset) return asset;
			if (systemTypeInstance == typeof(GameObject))
			{
				int slash = path.LastIndexOf('/');
				var go = new GameObject(slash < 0 ? path : path.Substring(slash + 1), true);
				go.m_Blank = true;
				asset = go;
			}
			else
			{
				asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
				asset.name = path;
			}
			s_Cache[key] = asset;
			return asset;
		}

		internal static void _Reset() { s_Cache.Clear(); }
	}
}
