// The game's own helpers for building objects from prefabs, finding and adding components, parenting, and small maths on doubles.
using System;
using UnityEngine;

/// <summary>
/// Static helpers the views, systems and configs share.
/// </summary>
public static class STUtils
{
	/// <summary>
	/// Instantiates the prefab at resourcePath (under Resources) and returns its component of the
	/// given type, adding one when the prefab has none. A missing prefab is logged and stood in for
	/// by an empty object named after the path, so the caller still gets its component.
	/// </summary>
	public static Component createObject(string resourcePath, Type component)
	{
		UnityEngine.Object prefab = Resources.Load(resourcePath, typeof(GameObject));
		GameObject gameObject;
		if (prefab != null)
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(prefab);
		}
		else
		{
			Debug.LogError("STUtils.createObject: no prefab at " + resourcePath);
			gameObject = new GameObject(resourcePath.Substring(resourcePath.LastIndexOf('/') + 1));
		}
		return AddComponentIfNotAdded(gameObject, component);
	}

	/// <summary>
	/// Returns the object's component of the given type, adding it first when it is missing.
	/// </summary>
	public static Component AddComponentIfNotAdded(GameObject gameObject, Type component)
	{
		Component found = gameObject.GetComponent(component);
		if (found == null)
		{
			found = gameObject.AddComponent(component);
		}
		return found;
	}

	/// <summary>
	/// The component of the given type on the scene object called objectName, or null when there is
	/// no such object.
	/// </summary>
	public static Component FindComponentIfObjectNotNull(string objectName, Type component)
	{
		GameObject found = GameObject.Find(objectName);
		if (found == null)
		{
			return null;
		}
		return found.GetComponent(component);
	}

	/// <summary>
	/// The component of the given type on the child of parent at path (names joined by '/'), or null
	/// when the parent or the child is missing.
	/// </summary>
	public static Component FindComponentIfObjectNotNull(string path, Type component, GameObject parent)
	{
		if (parent == null)
		{
			return null;
		}
		Transform found = parent.transform.Find(path);
		if (found == null)
		{
			return null;
		}
		return found.GetComponent(component);
	}

	/// <summary>
	/// Makes child a child of parent. The child keeps its local position and scale, so it lands at
	/// the same place relative to its new parent (a prefab's own offset, or the parent's origin for
	/// a new object), and callers then adjust it in local coordinates.
	/// </summary>
	public static void AddChild(Transform parent, Transform child)
	{
		Vector3 localPosition = child.localPosition;
		Vector3 localScale = child.localScale;
		child.parent = parent;
		child.localPosition = localPosition;
		child.localScale = localScale;
	}

	public static void AddChild(GameObject parent, GameObject child)
	{
		AddChild(parent.transform, child.transform);
	}

	public static void AddChild(GameObject parent, Component child)
	{
		AddChild(parent.transform, child.transform);
	}

	public static void AddChild(Component parent, GameObject child)
	{
		AddChild(parent.transform, child.transform);
	}

	public static void AddChild(Component parent, Component child)
	{
		AddChild(parent.transform, child.transform);
	}

	public static double Abs(double value)
	{
		return Math.Abs(value);
	}

	public static double Min(double a, double b)
	{
		return Math.Min(a, b);
	}

	public static double Max(double a, double b)
	{
		return Math.Max(a, b);
	}

	/// <summary>
	/// Rounds to the nearest whole number; a value halfway between two goes to the even one, as
	/// the engine's Mathf.Round does.
	/// </summary>
	public static double Round(double value)
	{
		return Math.Round(value);
	}

	/// <summary>
	/// URL of a venue's asset bundle shipped inside the app: AppConfig.assetBundlePath followed by
	/// the id and the bundle extension, e.g. "park" gives ".../assetBundles/park.unity3d".
	/// </summary>
	public static string constructInGameBundleUrl(string id)
	{
		return AppConfig.assetBundlePath + id + ".unity3d";
	}
}
