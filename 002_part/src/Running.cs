/*
 * Holds a run target and a running flag. The target is created in the constructor, so it is not
 * null at start.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Running: MonoBehaviour {
	public Point3d target;
	public bool isRunning;

	public Running() {
		target = new Point3d();
	}
}
