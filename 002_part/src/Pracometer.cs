/*
 * Holds a needle slider, early and late text meshes, and an update flag that hitOrMiss raises.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Pracometer : MonoBehaviour {	
	public PositionSlider needle;
	public bool update;
	public tk2dTextMesh late;
	public tk2dTextMesh early;

	public virtual void hitOrMiss() {
		update = true;
	}
}
