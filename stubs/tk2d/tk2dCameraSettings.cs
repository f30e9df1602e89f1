// Stand-in for 2D Toolkit's tk2dCameraSettings: the camera's orthographic pixels per meter.
using System;

[Serializable]
public class tk2dCameraSettings
{
	// The camera prefab's value is not known; 20 is the game's own 2x sprite scale.
	public float orthographicPixelsPerMeter = 20f;
}
