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

	// The touch pressing the item, read from Input as 2D Toolkit's UI manager does: the first touch, else the mouse.
	public tk2dUITouch Touch
	{
		get
		{
			tk2dUITouch touch = new tk2dUITouch();
			Touch[] touches = Input.touches;
			if (touches != null && touches.Length > 0)
				touch.position = touches[0].position;
			else
				touch.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			return touch;
		}
	}
}
