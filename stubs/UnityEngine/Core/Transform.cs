// Stand-in for the Unity engine's Transform: parent/children hierarchy, local and world position, rotation and scale.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		Vector3 m_localPosition = Vector3.zero;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal override void ResetForCopy(GameObject newOwner)
		{
			base.ResetForCopy(newOwner);
			parentTransform = null;
			children = new List<Transform>();
		}

		internal void CopyLocalFrom(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		// ---- hierarchy ----

		public Transform parent
		{
			get { return parentTransform; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentTransform))
				return;
			for (Transform t = newParent; t != null; t = t.parentTransform)
				if (ReferenceEquals(t, this))
					return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentTransform != null)
				parentTransform.children.RemoveAll(x => ReferenceEquals(x, this));
			parentTransform = newParent;
			if (newParent != null)
				newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				m_localScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			Lifecycle.HierarchyChanged(owner);
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentTransform != null)
					t = t.parentTransform;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, where
			// Unity throws its own "Transform child out of bounds" exception.
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.SetParent(null, true);
		}

		// A child by name, or by a path "a/b/c" below this transform (inactive children included, as the engine does).
		public Transform Find(string name)
		{
			if (name == null)
				return null;
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in current.children)
					if (!child.destroyed && child.owner.name == part)
					{
						next = child;
						break;
					}
				// Below a placeholder prefab, a missing name makes a placeholder child here
				// instead of giving null as Unity does, so every path below such an object
				// resolves.
				if (next == null && current.owner.placeholder)
					next = Placeholders.Child(current.owner, part).transform;
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; }
		}

		/// <summary>
		/// Internal here, though Unity makes localRotation public.
		/// </summary>
		internal Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; }
		}

		// ---- world values: parent's position + parent's rotation * (parent's scale * local) ----

		public Vector3 position
		{
			get
			{
				if (parentTransform == null)
					return m_localPosition;
				return parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, m_localPosition);
			}
			set
			{
				if (parentTransform == null)
				{
					m_localPosition = value;
					return;
				}
				Vector3 v = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				Vector3 s = parentTransform.lossyScale;
				m_localPosition = new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? m_localRotation : parentTransform.rotation * m_localRotation; }
			set { m_localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Internal here, though public in Unity; it is the per-axis product of the local scales
		/// and ignores rotation, so under a rotated parent with non-uniform scale it can differ
		/// from Unity's value.
		/// </summary>
		internal Vector3 lossyScale
		{
			get { return parentTransform == null ? m_localScale : Vector3.Scale(parentTransform.lossyScale, m_localScale); }
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}
	}
}
