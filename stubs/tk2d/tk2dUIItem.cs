// Stand-in for 2D Toolkit's tk2dUIItem: a pressable UI item; no UI manager raycasts, so a press or click is the caller invoking the delegates.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	// Plain delegate fields, not events: the game assigns OnClick with Delegate.Combine as well as +=.
	public Action OnClick;
	public Action OnDown;
	public Action OnUp;
	public Action OnRelease;

	public bool isHoverEnabled;

	tk2dUITouch touch;

	// The touch that pressed the item; settable so that a host simulating a press can say where it was.
	public tk2dUITouch Touch
	{
		get { return touch; }
		set { touch = value; }
	}
}
