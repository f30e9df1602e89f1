// Stand-in for 2D Toolkit's tk2dCameraAnchor: keeps the camera the object is anchored to; nothing is moved.
using UnityEngine;

public class tk2dCameraAnchor : MonoBehaviour
{
	Camera anchorCamera;

	public Camera AnchorCamera
	{
		get { return anchorCamera; }
		set { anchorCamera = value; }
	}
}
