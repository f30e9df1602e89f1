// Stand-in for the Unity engine's Resources and TextAsset: real text assets from Host.ResourcesPath, blank placeholders otherwise.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		internal byte[] data = new byte[0];

	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static readonly string[] textExtensions = { ".txt", ".json", ".bytes" };

		internal static void Reset()
		{
			loaded.Clear();
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		// A text file path+.txt/.json/.bytes under Host.ResourcesPath is a TextAsset; otherwise a blank placeholder:
		// a placeholder prefab for GameObject (and untyped loads), the prefab's component for a component type,
		// a blank asset for other types. The same path and type give the same object until Host.Reset.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance ?? typeof(Object);
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type.IsAssignableFrom(typeof(TextAsset)))
			{
				string file = TextFile(path);
				if (file != null)
					return Cached("text|" + path, () => new TextAsset { name = name, data = File.ReadAllBytes(file) });
			}
			if (type == typeof(Object) || type == typeof(GameObject))
				return Cached("prefab|" + path, () => Placeholders.Prefab(name));
			if (typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = (GameObject)Cached("prefab|" + path, () => Placeholders.Prefab(name));
				return prefab.GetComponent(type);
			}
			return Cached(type.FullName + "|" + path, () => Placeholders.Blank(type, name));
		}

		static string TextFile(string path)
		{
			if (string.IsNullOrEmpty(Host.ResourcesPath))
				return null;
			foreach (string ext in textExtensions)
			{
				string file = Path.Combine(Host.ResourcesPath, path + ext);
				if (File.Exists(file))
					return file;
			}
			return null;
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (!loaded.TryGetValue(key, out o) || o == null)
			{
				o = make();
				loaded[key] = o;
			}
			return o;
		}

		public static void UnloadAsset(Object assetToUnload)
		{
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			return AsyncOperation.Done();
		}
	}
}
