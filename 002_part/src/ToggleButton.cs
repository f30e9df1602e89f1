/*
 * Creates a new named GameObject with a tk2dUIToggleControl wired to the given on-state and
 * off-state objects and starting state; setOn and setOff just set IsOn.
 */
using System;
using UnityEngine;

[Serializable]
public class ToggleButton {

	public GameObject go;
	public tk2dUIToggleControl toogle;

	public ToggleButton( string name, GameObject onStateGO, GameObject offStateGO, bool isOn )
	{
		go = new GameObject( name );

		toogle = go.AddComponent<tk2dUIToggleControl>();

		toogle.onStateGO = onStateGO;
		toogle.offStateGO = offStateGO;

		toogle.IsOn = isOn;
	}

	public virtual void setOn()
	{
		toogle.IsOn = true;
	}

	public virtual void setOff()
	{
		toogle.IsOn = false;
	}

	
}
