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
			child.madeFrame = parent.madeFrame;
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

		// The latest instance of a placeholder prefab and the frame it was made in: until that frame ends, the named
		// objects the game looks up are that prefab's content.
		static GameObject lastInstance;
		static int lastInstanceFrame;

		internal static void Instantiated(GameObject instance)
		{
			lastInstance = instance;
			lastInstanceFrame = Time.frameCount;
		}

		// A name or "a/b/c" path looked up in the frame a placeholder prefab was instantiated: the path's chain under that
		// instance (parts it already holds are kept), else null.
		internal static GameObject PrefabContent(string path)
		{
			if (lastInstance == null || lastInstanceFrame != Time.frameCount)
				return null;
			GameObject go = lastInstance;
			foreach (string part in path.Split('/'))
			{
				Transform found = go.transform.Find(part);
				go = found != null ? found.gameObject : Child(go, part);
			}
			return go;
		}

		// A part that exactly one other scene object holds, or a class the game builds itself (see MadeByFactory, a
		// subclass's factory counts): it is that object's own or the game's, which an instance of a prefab doesn't hold
		// once the frame it was made in is over.
		static Dictionary<Type, bool> builtByGame = new Dictionary<Type, bool>();

		internal static bool AnotherObjectsPart(GameObject go, Type type)
		{
			if (type.Assembly == typeof(Placeholders).Assembly)
				return false;
			bool made;
			if (!builtByGame.TryGetValue(type, out made))
			{
				foreach (Type t in type.Assembly.GetTypes())
					made |= type.IsAssignableFrom(t) && MadeByFactory(t);
				builtByGame[type] = made;
			}
			if (made)
				return true;
			Component only = null;
			foreach (GameObject other in GameObject.sceneObjects)
			{
				Component c = other != go ? other.FindComponent(type) : null;
				if (c != null && only != null)
					return false;
				only = only ?? c;
			}
			return only != null;
		}

		// A component of the game's own a level's components look up by type while the level comes up: the level's
		// own, on a placeholder object named after the type. A class keeping a static instance of itself (a singleton)
		// is not scene content: it makes its own object when none is found.
		internal static Component SceneComponent(Type type)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.Assembly == typeof(Placeholders).Assembly)
				return null;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == type)
					return null;
			return SceneObject(type.Name).GetComponent(type);
		}

		// A blank prefab: a placeholder GameObject outside the scene (FindObjectOfType and GameObject.Find don't see it).
		internal static GameObject Prefab(string name)
		{
			GameObject go = new GameObject(name, false);
			go.placeholder = true;
			Type plugin;
			if (pluginPrefabs.TryGetValue(name, out plugin))
				go.AddComponent(plugin);
			string[] controllers;
			if (gamePrefabs.TryGetValue(name, out controllers))
				foreach (string controller in controllers)
				{
					Type type = Lifecycle.FindType(controller, typeof(MonoBehaviour));
					if (type == null || type.IsAbstract)
						continue;
					// The class and the components it requires come with their fields filled.
					int before = go.components.Count;
					go.AddComponent(type, false);
					foreach (Component c in go.components.GetRange(before, go.components.Count - before))
						FillFields(c);
				}
			return go;
		}

		// The game's prefabs whose controller or systems the game never adds itself (it only instantiates the prefab):
		// prefab name -> component classes, brought up with their fields filled, as the levels table does for levels.
		// The match entities' prefabs carry the systems that run on them: the ball's prediction of where it will be
		// (read by the strokes), the bounce marker's display, and each player's reaction countdown; the match carries the
		// Audio its systems' nodes need (the practice creator adds one more for timing drills only); the ball machine
		// carries the events and hitting state its systems read (the players get theirs from EntityCreator).
		static System.Collections.Generic.Dictionary<string, string[]> gamePrefabs = new System.Collections.Generic.Dictionary<string, string[]>
		{
			{ "AboutPopup", new[] { "AboutUsMenu" } },
			{ "Ball", new[] { "PositionInFiveSystem" } },
			{ "BallMachine", new[] { "PlayerEvents", "Hitting" } },
			{ "BounceIndicator", new[] { "BounceDisplaySystem" } },
			{ "Match", new[] { "Audio" } },
			{ "Player", new[] { "ReactionSystem" } },
		};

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
		// child named after the field (with the component type added, its own fields filled the same way, as a
		// prefab's parts come wired); null serialized arrays get their parts (see Parts, mostly none), as the engine never
		// leaves them null. The new children's behaviours wake now; the caller wakes c itself afterwards, as the engine
		// fills fields before Awake.
		internal static void FillFields(Component c)
		{
			FillFields(c, 0);
		}

		// A level's own component: its fields of a component the game builds itself stay null (see MadeByFactory).
		internal static void FillLevelFields(Component c)
		{
			FillFields(c, -1);
		}

		// depth bounds the filling of parts within parts (a class holding a field of its own type); a level's own
		// component comes in at -1.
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
					if (ft.IsArray)
					{
						if (f.GetValue(c) == null)
							f.SetValue(c, Parts(owner, f.Name, ft.GetElementType(), added));
						continue;
					}
					bool isObject = ft == typeof(GameObject) || ft == typeof(Transform);
					bool isComponent = typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(Transform);
					if (!isObject && !isComponent)
					{
						if (f.GetValue(c) == null && IsSerializedClass(ft))
							f.SetValue(c, NewSerialized(ft, 1));
						continue;
					}
					if (depth < 0 && isComponent && MadeByFactory(ft))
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
						if (part != null && depth < 4)
							FillFields(part, depth + 1);
						foreach (Component p in child.components)
							if (!(p is Transform))
								added.Add(p);
					}
				}
			foreach (Component p in added)
				Lifecycle.Added(p);
		}

		// An array field's parts: none, except on an instance of a placeholder prefab named with a count (the game's
		// "Components/PracticeHudScore2" holds two balls), which holds that many blank parts named after the field.
		static Array Parts(GameObject owner, string field, Type element, List<Component> added)
		{
			System.Text.RegularExpressions.Match count = System.Text.RegularExpressions.Regex.Match(owner.name, @"(\d+)(\(Clone\))?$");
			bool part = element == typeof(GameObject) || typeof(Component).IsAssignableFrom(element) && !element.IsAbstract && element != typeof(Transform);
			Array parts = Array.CreateInstance(element, owner.madeFrame >= 0 && count.Success && part ? int.Parse(count.Groups[1].Value) : 0);
			for (int i = 0; i < parts.Length; i++)
			{
				GameObject child = Child(owner, field + i);
				Component c = element == typeof(GameObject) ? null : child.AddComponent(element, false);
				parts.SetValue(element == typeof(GameObject) ? (object)child : c, i);
				if (c != null)
					added.Add(c);
			}
			return parts;
		}

		// A plain [Serializable] class of the game or a library (not an engine object, string, array, generic or system type):
		// the serializer gives such a field a new instance rather than null.
		static bool IsSerializedClass(Type t)
		{
			return t.IsClass && t.IsSerializable && !t.IsAbstract && !t.IsArray && !t.IsGenericType && t != typeof(string)
				&& !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly
				&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
		}

		// A new instance whose own null serialized class fields are filled the same way, down to the serializer's depth limit.
		static object NewSerialized(Type t, int depth)
		{
			object o;
			try
			{
				o = Activator.CreateInstance(t, true);
			}
			catch (TargetInvocationException)
			{
				return null;
			}
			if (depth < 7)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerialized(f) && f.GetValue(o) == null && IsSerializedClass(f.FieldType))
						f.SetValue(o, NewSerialized(f.FieldType, depth + 1));
			return o;
		}

		// A component the game builds itself at run time (its class has a static create... method returning it, from a
		// prefab) is not part of a level's scene: such a field of the level's component stays null until the game creates it.
		static bool MadeByFactory(Type type)
		{
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
				if (m.Name.StartsWith("create", StringComparison.OrdinalIgnoreCase) && m.ReturnType == type)
					return true;
			return false;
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
