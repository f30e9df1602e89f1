/*
 * Exposes one static Matrix3d built from sixteen literal values and static x and y doubles, all
 * publicly writable.
 */
using System;
using UnityEngine;

[Serializable]
public partial class CameraSetup {

	public static Matrix3d transform = new Matrix3d(4900, 0, 0, 0, 0, -1364.5968f, -4706.153f, -2865.673f, 0, 0.9604394f, -0.27848914f, 289.28128f, 0, 0.9604394f, -0.27848914f, 289.28128f);
	public static double x = 512;
	public static double y = 384;
}
