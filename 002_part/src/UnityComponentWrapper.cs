/*
 * Holds one untyped object whose getter is marked DuckTyped, so Boo-style callers resolve its
 * members at run time.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public partial class UnityComponentWrapper : MonoBehaviour {
	private object _component;

	public virtual object component {
		[DuckTyped]
		get {
			return _component;
		}
		set {
			_component = value;
		}
	}
}
