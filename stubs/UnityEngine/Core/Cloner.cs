// Stand-in for the Unity engine's Instantiate: copies a GameObject tree with shallow copies of its components.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject;
			Component component = original as Component;
			if (go == null && component == null)
			{
				Object copy = original.CloneShallow();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			GameObject source = go ?? component.gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(source, null, map, made);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			foreach (Object copy in map.Values)
				if (copy is Component && !(copy is Transform))
					Remap((Component)copy, map);
			foreach (GameObject g in made)
				g.EnterScene();
			if (source.placeholder)
				Placeholders.Instantiated(root);
			foreach (GameObject g in made)
				foreach (Component c in g.components.ToArray())
					Lifecycle.Added(c);
			return go != null ? root : map[component];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(src.name, false);
			made.Add(go);
			go.activeSelfFlag = src.activeSelfFlag;
			go.placeholder = src.placeholder;
			if (src.placeholder)
				go.madeFrame = Time.frameCount;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyLocalFrom(src.transform);
			if (parent != null)
			{
				go.transform.parentTransform = parent;
				parent.children.Add(go.transform);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				Component copy = (Component)c.CloneShallow();
				copy.ResetForCopy(go);
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children)
				if (!child.destroyed)
					CopyTree(child.gameObject, go.transform, map, made);
			return go;
		}

		// Fields of the copy that point into the original tree point into the copied tree instead.
		static void Remap(Component copy, Dictionary<Object, Object> map)
		{
			for (Type t = copy.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					// Only fields typed as an Object or as object are remapped, so arrays and
					// lists of objects keep their entries pointing into the original tree; Unity's
					// Instantiate also remaps references held in serialized arrays and lists.
					if (!typeof(Object).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(object))
						continue;
					Object value = f.GetValue(copy) as Object;
					Object replacement;
					if (!ReferenceEquals(value, null) && map.TryGetValue(value, out replacement) && f.FieldType.IsInstanceOfType(replacement))
						f.SetValue(copy, replacement);
				}
		}
	}
}
