// Stand-in for 2D Toolkit's tk2dCamera: resolution, zoom and screen extents worked out from the Screen size; nothing is rendered.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class tk2dCamera : MonoBehaviour
{
	tk2dCameraSettings settings = new tk2dCameraSettings();
	float zoom = 1f;

	public tk2dCameraSettings CameraSettings
	{
		get { return settings; }
	}

	// The resolution the camera renders at: the screen's.
	public Vector2 TargetResolution
	{
		get { return new Vector2(Screen.width, Screen.height); }
	}

	public float ZoomFactor
	{
		get { return zoom; }
		set { zoom = value; }
	}

	public Camera ScreenCamera
	{
		get { return GetComponent<Camera>(); }
	}

	// The screen in world units around the camera: pixels / pixels per meter / zoom, centred on the camera.
	public Rect ScreenExtents
	{
		get
		{
			Vector2 res = TargetResolution;
			float w = res.x / settings.orthographicPixelsPerMeter / zoom;
			float h = res.y / settings.orthographicPixelsPerMeter / zoom;
			return new Rect(-w / 2f, -h / 2f, w, h);
		}
	}

	// ScreenExtents is always worked out when read, so there is nothing to update.
	public void UpdateCameraMatrix()
	{
	}
}
