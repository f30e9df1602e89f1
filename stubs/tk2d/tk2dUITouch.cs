// Stand-in for 2D Toolkit's tk2dUITouch: the screen position of the touch that pressed a UI item.
using UnityEngine;

public struct tk2dUITouch
{
	public Vector2 position;
}
