/*
 * Keeps the shared ScreenSize values and the tk2d camera zoom in step with the camera's target
 * resolution. OnEnable sets ScreenSize from that resolution, applies its scale as the zoom,
 * updates the camera matrix before copying ScreenExtents, and picks the 4x or 2x sprite platform.
 * LateUpdate repeats the setup only in the editor outside play mode, without the matrix update or
 * the extents copy. Awake must run first to fetch the camera.
 */
using System;
using UnityEngine;

[System.Serializable]
[RequireComponent(typeof(tk2dCamera))]
[ExecuteInEditMode]
public class CameraScaleSettings : MonoBehaviour
{
    private tk2dCamera cam;

    public CameraScaleSettings()
    {
    }

    public virtual void Awake()
    {
        cam = gameObject.GetComponent<tk2dCamera>();
    }

    public virtual void OnEnable()
    {
        ScreenSize.init(cam.TargetResolution.x, cam.TargetResolution.y);
        ScreenSize.ppm = cam.CameraSettings.orthographicPixelsPerMeter;
        cam.ZoomFactor = (float)ScreenSize.scale;
        cam.UpdateCameraMatrix();
        ScreenSize.screenExtents = cam.ScreenExtents;
        if(ScreenSize.scale >= 2)
        {
            tk2dSystem.CurrentPlatform = "4x";
        }
        else
        {
            tk2dSystem.CurrentPlatform = "2x";
        }
    }

    public virtual void LateUpdate()
    {
        if(Application.isEditor && !Application.isPlaying)
        {
            ScreenSize.init(cam.TargetResolution.x, cam.TargetResolution.y);
            ScreenSize.ppm = cam.CameraSettings.orthographicPixelsPerMeter;
            cam.ZoomFactor = (float)ScreenSize.scale;
            // A scale of 2 or above picks 4x assets; for example, a scale of 1.5 picks 2x.
            if(ScreenSize.scale >= 2)
            {
                tk2dSystem.CurrentPlatform = "4x";
            }
            else
            {
                tk2dSystem.CurrentPlatform = "2x";
            }
        }
    }
}
