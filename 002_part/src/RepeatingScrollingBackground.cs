/*
 * Scrolls a repeating background texture in step with a tk2d scrollable area by turning the
 * content position into a material texture offset.
 */
using System;

using UnityEngine;

[Serializable]
public class RepeatingScrollingBackground : MonoBehaviour
{
  public tk2dUIScrollableArea scroller;

  public virtual void Awake()
  {
    scroller.OnScroll += onScroll;
  }

  private void onScroll(tk2dUIScrollableArea scroller)
  {
    if (scroller.isXAxis)  scroll(-scroller.contentContainer.transform.localPosition.x, 0);
    else scroll(0, scroller.contentContainer.transform.localPosition.y);
  }

  private void scroll(float xUnits, float yUnits)
  {
    // Dividing by the screen size in world units means that scrolling by one full native screen
    // shifts the offset by 1.0, which is one texture repeat.
    float u = xUnits / (float)(ScreenSize.nativeWidth / ScreenSize.ppm);
    float v = yUnits / (float)(ScreenSize.nativeHeight / ScreenSize.ppm);
    gameObject.renderer.sharedMaterial.mainTextureOffset = new Vector2
    (
      u,
      v
    );
  }
}
