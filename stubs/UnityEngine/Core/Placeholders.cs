// Stand-in for the Unity engine's scene and prefab content: blank placeholder objects built by generic rules (no scene or prefab files exist).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Placeholders
	{
		// A placeholder child named part, created on demand below a placeholder object.
		internal static GameObject Child(GameObject parent, string part)
		{
			GameObject child = new GameObject(part, false);
			child.placeholder = true;
			child.transform.parentTransform = parent.transform;
			parent.transform.children.Add(child.transform);
			if (parent.inScene)
				child.EnterScene();
			return child;
		}

		// A named object a level's components look up while the level comes up: a placeholder in the scene, with the
		// children of an "a/b/c" path.
		internal static GameObject SceneObject(string path)
		{
			string[] parts = path.Split('/');
			GameObject go = new GameObject(parts[0]);
			go.placeholder = true;
			for (int i = 1; i < parts.Length; i++)
				go = Child(go, parts[i]);
			return go;
		}

		// A blank prefab: a placeholder GameObject outside the scene (FindObjectOfType and GameObject.Find don't see it).
		internal static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.placeholder = true;
			Type plugin;
			if (pluginPrefabs.TryGetValue(name, out plugin))
				go.AddComponent(plugin);
			return go;
		}

		// Outside plug-ins' prefabs that the game loads by name carry the plug-in's stand-in component.
		static System.Collections.Generic.Dictionary<string, Type> pluginPrefabs = new System.Collections.Generic.Dictionary<string, Type>
		{
			{ "Facebook", typeof(FacebookBridge) },
		};

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized)
				return false;
			if (f.IsPublic)
				return true;
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name == "SerializeField")
					return true;
			return false;
		}

		// Serialized GameObject/Transform/Component fields of the game's own classes that are still null get a blank
		// child named after the field (with the component type added, its own fields filled in turn). As the engine's
		// serializer does, a null serialized array or list becomes empty and a null field of a [Serializable] plain
		// class gets a new instance. The new children's behaviours wake now; the caller wakes c itself afterwards, as
		// the engine fills fields before Awake.
		internal static void FillFields(Component c)
		{
			FillFields(c, 0);
		}

		static void FillFields(Component c, int depth)
		{
			GameObject owner = c.gameObject;
			List<Component> added = new List<Component>();
			Assembly engine = typeof(Placeholders).Assembly;
			for (Type t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!IsSerialized(f))
						continue;
					Type ft = f.FieldType;
					if (f.GetValue(c) == null && SerializedValue(ft, out object value))
					{
						f.SetValue(c, value);
						continue;
					}
					bool isObject = ft == typeof(GameObject) || ft == typeof(Transform);
					bool isComponent = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Transform);
					if (!isObject && !isComponent)
						continue;
					if ((Object)f.GetValue(c) != null)
						continue;
					GameObject child = Child(owner, f.Name);
					if (ft == typeof(GameObject))
						f.SetValue(c, child);
					else if (ft == typeof(Transform))
						f.SetValue(c, child.transform);
					else
					{
						Component part = child.AddComponent(ft, false);
						f.SetValue(c, part);
						if (depth < 3)
							FillFields(part, depth + 1);
						foreach (Component p in child.components)
							if (!(p is Transform))
								added.Add(p);
					}
				}
			foreach (Component p in added)
				Lifecycle.Added(p);
		}

		// What the engine's serializer gives a serialized field that holds no object: an empty array or list, or a new
		// instance of a [Serializable] plain class (not an engine object, string, delegate, collection or system type).
		static bool SerializedValue(Type ft, out object value)
		{
			value = null;
			if (ft.IsArray && ft.GetArrayRank() == 1)
				value = Array.CreateInstance(ft.GetElementType(), 0);
			else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
				value = Activator.CreateInstance(ft);
			else if (ft.IsClass && !ft.IsAbstract && ft != typeof(string) && !typeof(Object).IsAssignableFrom(ft) && !typeof(Delegate).IsAssignableFrom(ft)
				&& !typeof(System.Collections.IEnumerable).IsAssignableFrom(ft) && ft.Assembly != typeof(object).Assembly && ft.IsSerializable && ft.GetConstructor(Type.EmptyTypes) != null)
			{
				try
				{
					value = Activator.CreateInstance(ft);
				}
				catch (TargetInvocationException e)
				{
					Lifecycle.LogException(e.InnerException ?? e);
				}
			}
			return value != null;
		}

		// Adds the engine parts a primitive has (mesh filter, renderer), by name, when those types exist.
		internal static void AddPrimitiveParts(GameObject go)
		{
			foreach (string part in new[] { "MeshFilter", "MeshRenderer" })
			{
				Type t = Lifecycle.FindType("UnityEngine." + part, typeof(Component));
				if (t != null && !t.IsAbstract)
					go.AddComponent(t);
			}
		}

		// A blank asset of the type (Texture2D, AudioClip, Material, Font ...): its parameterless constructor,
		// else its shortest constructor with default arguments.
		internal static Object Blank(Type type, string name)
		{
			if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type))
				return null;
			Object o = null;
			try
			{
				o = (Object)Activator.CreateInstance(type, true);
			}
			catch (MissingMethodException)
			{
				ConstructorInfo best = null;
				foreach (ConstructorInfo ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (best == null || ctor.GetParameters().Length < best.GetParameters().Length)
						best = ctor;
				if (best == null)
					return null;
				ParameterInfo[] ps = best.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
					args[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
				o = (Object)best.Invoke(args);
			}
			catch (TargetInvocationException e)
			{
				Lifecycle.LogException(e.InnerException ?? e);
				return null;
			}
			o.name = name;
			return o;
		}
	}
}
