/*
 * Copies the whole current screen into one shared RGB24 texture. The texture is created on first
 * use and resized when the screen size changes, and the same texture is returned on every call.
 */
using System;
using UnityEngine;

[Serializable]
public class ScreenCaptureService
{
    [NonSerialized]
    private static Texture2D texture2D;

    public static Texture2D Capture()
    {
        return ScreenCaptureService.Capture(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0);
    }

    private static Texture2D Capture(Rect source, int destX, int destY)
    {
        int num = destX + Mathf.RoundToInt(source.width);
        int num2 = destY + Mathf.RoundToInt(source.height);
        // Every caller receives this one instance, so a later capture overwrites the pixels of a
        // texture already handed out. Size is offset plus rounded rect size, e.g. 0 + 1920 by 0 +
        // 1080.
        if (ScreenCaptureService.texture2D == null)
        {
            ScreenCaptureService.texture2D = new Texture2D(num, num2, TextureFormat.RGB24, false);
        }
        else if (ScreenCaptureService.texture2D.width != num || ScreenCaptureService.texture2D.height != num2)
        {
            ScreenCaptureService.texture2D.Resize(num, num2);
        }
        ScreenCaptureService.texture2D.ReadPixels(source, destX, destY, false);
        ScreenCaptureService.texture2D.Apply();
        return ScreenCaptureService.texture2D;
    }
}
