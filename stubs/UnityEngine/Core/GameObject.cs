// Stand-in for the Unity engine's GameObject: a named, activatable holder of components in a Transform hierarchy.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		// Every GameObject in the scene (not placeholder prefabs), in creation order.
		internal static List<GameObject> sceneObjects = new List<GameObject>();

		internal List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool activeSelfFlag = true;
		internal bool inScene;
		internal bool keepOnLoad;
		// Placeholders (blank prefabs from Resources and their copies) add a missing component on GetComponent.
		internal bool placeholder;
		// The frame an instance of a placeholder prefab (or a part of one) was made in, else -1.
		internal int madeFrame = -1;
		string tagValue = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool inScene)
		{
			base.name = name;
			m_transform = (Transform)CreateComponent(typeof(Transform));
			components.Add(m_transform);
			if (inScene)
				EnterScene();
		}

		internal void EnterScene()
		{
			if (inScene)
				return;
			inScene = true;
			sceneObjects.Add(this);
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return tagValue; }
			// Any string is accepted as a tag here, whereas Unity throws a UnityException for a
			// tag that is not defined in the tag manager.
			set { tagValue = value; }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public bool activeSelf
		{
			get { return activeSelfFlag; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.parentTransform)
					if (!t.owner.activeSelfFlag)
						return false;
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value)
				return;
			activeSelfFlag = value;
			Lifecycle.HierarchyChanged(this);
		}

		// ---- components ----

		internal Component CreateComponent(Type type)
		{
			GameObject previous = Component.constructing;
			Component.constructing = this;
			try
			{
				Component c;
				if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					c = (Component)Activator.CreateInstance(type, true);
				else
				{
					// A class with only constructors that take arguments: the engine runs none of its own,
					// only the nearest base's parameterless one.
					c = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
					Type b = type.BaseType;
					while (b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
						b = b.BaseType;
					b.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null).Invoke(c, null);
				}
				c.owner = this;
				return c;
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
			finally
			{
				Component.constructing = previous;
			}
		}

		public Component AddComponent(Type componentType)
		{
			return AddComponent(componentType, true);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T), true);
		}

		// With awake false the component gets no Awake/OnEnable yet (Lifecycle.Wake does that later),
		// so that serialized fields can be filled first as the engine does.
		internal Component AddComponent(Type componentType, bool awake)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
			{
				Lifecycle.LogError("AddComponent: cannot add " + componentType);
				return null;
			}
			if (componentType == typeof(Transform))
				return m_transform;
			foreach (Type required in RequiredTypes(componentType))
				if (FindComponent(required) == null && !required.IsAbstract)
					AddComponent(required, awake);
			Component c = CreateComponent(componentType);
			components.Add(c);
			if (awake)
				Lifecycle.Added(c);
			return c;
		}

		static Dictionary<Type, List<Type>> requiredCache = new Dictionary<Type, List<Type>>();

		// The types named by [RequireComponent] on the type and its bases (attribute fields or properties of type Type).
		static List<Type> RequiredTypes(Type type)
		{
			List<Type> list;
			if (requiredCache.TryGetValue(type, out list))
				return list;
			list = new List<Type>();
			foreach (Attribute a in type.GetCustomAttributes(true))
			{
				if (a.GetType().Name != "RequireComponent")
					continue;
				foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(Type) && f.GetValue(a) != null && !list.Contains((Type)f.GetValue(a)))
						list.Add((Type)f.GetValue(a));
				foreach (PropertyInfo p in a.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0 && p.GetValue(a) != null && !list.Contains((Type)p.GetValue(a)))
						list.Add((Type)p.GetValue(a));
			}
			requiredCache[type] = list;
			return list;
		}

		internal Component FindComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					return c;
			return null;
		}

		// A placeholder gets the asked component added when it has none (concrete component types only). While it
		// wakes, the named objects it looks up are its blank prefab's content, as for a level's components.
		Component FindOrAddOnPlaceholder(Type type)
		{
			Component c = FindComponent(type);
			if (c == null && placeholder && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface
				&& (madeFrame < 0 || madeFrame == Time.frameCount || !Placeholders.AnotherObjectsPart(this, type)))
			{
				c = AddComponent(type, false);
				if (c != null)
				{
					bool bringingUp = Levels.bringingUp;
					Levels.bringingUp = true;
					try
					{
						Placeholders.FillFields(c);
						Lifecycle.Added(c);
					}
					finally
					{
						Levels.bringingUp = bringingUp;
					}
				}
			}
			return c;
		}

		/// <summary>
		/// Unity's GetComponent only looks and gives null when nothing matches; here a placeholder
		/// object can instead get the component created, filled and woken, as
		/// FindOrAddOnPlaceholder decides.
		/// </summary>
		public Component GetComponent(Type type)
		{
			return FindOrAddOnPlaceholder(type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)FindOrAddOnPlaceholder(typeof(T));
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed)
					for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
						if (t.Name == type || t.FullName == type)
							return c;
			if (placeholder)
			{
				Type t = Lifecycle.FindType(type, typeof(Component));
				if (t != null)
					return FindOrAddOnPlaceholder(t);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), list, false, false);
			return (T[])ToArray(typeof(T), list);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, true, false);
			if (list.Count > 0)
				return list[0];
			return placeholder ? FindOrAddOnPlaceholder(type) : null;
		}

		public T GetComponentInChildren<T>()
		{
			return (T)(object)GetComponentInChildren(typeof(T));
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(type, list, true, includeInactive);
			AddOnPlaceholderIfNone(type, list);
			return (Component[])ToArray(type, list);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			Collect(typeof(T), list, true, includeInactive);
			AddOnPlaceholderIfNone(typeof(T), list);
			return (T[])ToArray(typeof(T), list);
		}

		// As GetComponentInChildren: a placeholder whose hierarchy has none of the type gets one on itself.
		void AddOnPlaceholderIfNone(Type type, List<Component> list)
		{
			if (list.Count > 0 || !placeholder)
				return;
			Component c = FindOrAddOnPlaceholder(type);
			if (c != null)
				list.Add(c);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			List<Component> list = new List<Component>();
			for (Transform t = m_transform; t != null; t = t.parentTransform)
				if (includeInactive || t.owner.activeInHierarchy)
					t.owner.Collect(typeof(T), list, false, true);
			return (T[])ToArray(typeof(T), list);
		}

		// Depth first: this object's components, then each child's (only active objects unless includeInactive).
		void Collect(Type type, List<Component> list, bool children, bool includeInactive)
		{
			if (children && !includeInactive && !activeInHierarchy)
				return;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c))
					list.Add(c);
			if (children)
				foreach (Transform child in m_transform.children.ToArray())
					child.owner.Collect(type, list, true, includeInactive);
		}

		static Array ToArray(Type type, List<Component> list)
		{
			Array a = Array.CreateInstance(type, list.Count);
			for (int i = 0; i < list.Count; i++)
				a.SetValue(list[i], i);
			return a;
		}

		internal void RemoveComponent(Component c)
		{
			if (c.destroyed)
				return;
			Lifecycle.Destroying(c);
			c.destroyed = true;
			components.RemoveAll(x => ReferenceEquals(x, c));
		}

		// ---- messages ----

		public void SendMessage(string methodName)
		{
			Send(methodName, null, false);
		}

		public void SendMessage(string methodName, object value)
		{
			Send(methodName, value, true);
		}

		void Send(string methodName, object value, bool hasValue)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour))
					continue;
				MethodInfo m = Lifecycle.FindMessage(c.GetType(), methodName, hasValue);
				if (m == null)
					continue;
				received = true;
				Lifecycle.Invoke(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			}
			if (!received)
				Lifecycle.LogError("SendMessage " + methodName + " has no receiver on " + name);
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (name == null)
				return null;
			string path = name.TrimStart('/');
			int slash = path.IndexOf('/');
			foreach (GameObject go in sceneObjects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (name.StartsWith("/") && go.m_transform.parentTransform != null)
					continue;
				if (slash < 0)
				{
					if (go.name == path)
						return go;
				}
				else if (go.name == path.Substring(0, slash))
				{
					Transform found = go.m_transform.Find(path.Substring(slash + 1));
					if (found != null && found.gameObject.activeInHierarchy)
						return found.gameObject;
				}
			}
			// When no active object matches, Unity gives null, but this stub passes the path on to
			// Placeholders: SceneObject while a level is being brought up, PrefabContent
			// otherwise.
			return Levels.bringingUp ? Placeholders.SceneObject(path) : Placeholders.PrefabContent(path);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			// A tag that was never defined simply finds nothing here, while Unity throws a
			// UnityException for it.
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in sceneObjects)
				if (!go.destroyed && go.activeInHierarchy && go.tagValue == tag)
					list.Add(go);
			return list.ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			Placeholders.AddPrimitiveParts(go);
			return go;
		}

		// ---- destruction ----

		internal void DestroyGameObject()
		{
			if (destroyed)
				return;
			if (m_transform.parentTransform != null)
				m_transform.parentTransform.children.RemoveAll(x => ReferenceEquals(x, m_transform));
			m_transform.parentTransform = null;
			DestroyTree();
		}

		void DestroyTree()
		{
			foreach (Transform child in m_transform.children.ToArray())
				child.owner.DestroyTree();
			foreach (Component c in components.ToArray())
				if (!(c is Transform))
					Lifecycle.Destroying(c);
			foreach (Component c in components)
				c.destroyed = true;
			destroyed = true;
			sceneObjects.RemoveAll(x => ReferenceEquals(x, this));
		}
	}
}
