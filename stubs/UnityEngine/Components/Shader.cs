// Stand-in for the Unity engine's Shader: Shader.Find hands out one named shader object per name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();

		Shader()
		{
		}

		// Every name is "found": there are no shader files in the stand-in, only their names.
		public static Shader Find(string name)
		{
			if (name == null)
				return null;
			Shader shader;
			if (!found.TryGetValue(name, out shader) || !shader)
			{
				shader = new Shader();
				shader.name = name;
				found[name] = shader;
			}
			return shader;
		}
	}
}
