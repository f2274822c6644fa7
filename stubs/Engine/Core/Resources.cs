// Stand-in for Unity's Resources: text assets from data files, prefabs from view files, blank placeholders for art.
using System;
using System.Collections.Generic;
using System.IO;
using UnityStandIn;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(Type, string), Object> cache = new Dictionary<(Type, string), Object>();

		internal static void ClearCache() { cache.Clear(); ViewLoader.ClearCache(); }

		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			path = (path ?? "").Replace('\\', '/').Trim('/');
			if (cache.TryGetValue((type, path), out Object hit) && !(hit is null) && !hit.destroyed) return hit;
			Object result = Make(path, type);
			if (!(result is null)) cache[(type, path)] = result;
			return result;
		}

		static Object Make(string path, Type type)
		{
			string file = Path.Combine(EngineLoop.ResourcesPath, path);
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				if (type == typeof(GameObject)) return ViewLoader.LoadTemplate(path);
				var template = (GameObject)Load(path, typeof(GameObject));
				return template is null ? null : template.GetComponentRaw(type);
			}
			if (typeof(TextAsset).IsAssignableFrom(type) || type == typeof(Object))
			{
				foreach (string ext in new[] { ".json", ".txt", ".bytes" })
					if (File.Exists(file + ext))
						return new TextAsset(File.ReadAllText(file + ext)) { name = Last(path) };
				if (type != typeof(Object)) return null;
				return ViewLoader.LoadTemplate(path);
			}
			// Unity returns null when no asset exists at the path, but here any other concrete
			// type gets a new blank instance named after the last part of the path.
			if (type.IsAbstract) return null;
			try
			{
				var asset = (Object)Activator.CreateInstance(type, true);
				asset.name = Last(path);
				return asset;
			}
			catch (MissingMethodException) { return null; }
		}

		static string Last(string path) { int i = path.LastIndexOf('/'); return i < 0 ? path : path.Substring(i + 1); }

		public static void UnloadUnusedAssets() { }
	}
}
