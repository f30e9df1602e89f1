// Stand-in for the Unity engine's UnityEngine.Object: names, null-equality of destroyed objects, Destroy, Instantiate, Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceId;
		internal int instanceId = ++nextInstanceId;
		internal bool destroyed;
		string objectName = "";

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public override int GetHashCode()
		{
			return instanceId;
		}

		public override bool Equals(object o)
		{
			if (o != null && !(o is Object))
				return false;
			return this == (Object)o;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		// A copy with a fresh identity; the engine state of the copy is reset by the caller.
		internal Object CloneShallow()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceId = ++nextInstanceId;
			copy.destroyed = false;
			return copy;
		}

		// Done at the end of the frame; the object still compares unequal to null until then.
		public static void Destroy(Object obj)
		{
			if (!IsNull(obj) && !Lifecycle.pendingDestroy.Exists(x => ReferenceEquals(x, obj)))
				Lifecycle.pendingDestroy.Add(obj);
		}

		public static void DestroyObject(Object obj)
		{
			Destroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				go.DestroyGameObject();
				return;
			}
			Component c = obj as Component;
			if (c != null && c.gameObject != null)
			{
				// Destroying a Transform does nothing in this stub and logs nothing, while Unity
				// refuses it with an error that says to destroy the GameObject instead.
				if (!(c is Transform))
					c.gameObject.RemoveComponent(c);
				return;
			}
			obj.destroyed = true;
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target))
				return;
			GameObject go = target as GameObject;
			if (go == null && target is Component)
				go = ((Component)target).gameObject;
			if (go != null)
				go.transform.root.gameObject.keepOnLoad = true;
		}

		public static Object Instantiate(Object original)
		{
			return Cloner.Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Cloner.Clone(original, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Clone(original, null, null);
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type, true);
			if (found.Length > 0)
				return found[0];
			// When nothing is found while a level comes up, this stub makes a placeholder scene
			// component, while Unity returns null.
			return Levels.bringingUp ? Placeholders.SceneComponent(type) : null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjectsOfType(type, false);
		}

		// Only live, active scene objects are found (not placeholder prefabs, not assets).
		// The array's runtime type is T[], so callers may cast it as the engine allows.
		static Object[] FindObjectsOfType(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.sceneObjects)
			{
				if (go.destroyed || !go.activeInHierarchy)
					continue;
				if (type.IsAssignableFrom(typeof(GameObject)))
					found.Add(go);
				else
					foreach (Component c in go.components)
						if (!c.destroyed && type.IsInstanceOfType(c))
							found.Add(c);
				if (firstOnly && found.Count > 0)
					break;
			}
			Type elementType = typeof(Object).IsAssignableFrom(type) ? type : typeof(Object);
			Object[] result = (Object[])Array.CreateInstance(elementType, found.Count);
			for (int i = 0; i < found.Count; i++)
				result[i] = found[i];
			return result;
		}
	}
}
