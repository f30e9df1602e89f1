// Stand-in for the Unity engine's AssetBundle and Caching: every bundle is empty, its loads give blank placeholders.
using System;

namespace UnityEngine
{
	public class AssetBundle : Object
	{
		public Object Load(string name, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
				return Placeholders.Prefab(name);
			return Placeholders.Blank(type, name);
		}

		public Object[] LoadAll(Type type)
		{
			return (Object[])Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), 0);
		}

		public bool Contains(string name)
		{
			return false;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }

		public static bool IsVersionCached(string url, int version)
		{
			return false;
		}
	}
}
