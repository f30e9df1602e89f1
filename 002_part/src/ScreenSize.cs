/*
 * Derives screen scale and display area from the device resolution; these statics stay zero until
 * init runs.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class ScreenSize
{
	public static double screenSize;
	
	public static double stageWidth;
	public static double stageHeight;
	
	public static double displayWidth;
	public static double displayHeight;
	
	public static double scale;
	public static double ppm;		// pixels per metre
	public static double dpi;
	
	public static Rect screenExtents;
	public static Vector2 stageCentre = new Vector2();
	
	//__________________________________________
	
	public static double nativeWidth 			= 1140; // 20 pixels for left/right edges
	public static double nativeHeight			= 768;

	public static double coreWidth				= 960;
	public static double coreHeight				= 640;

	
	//__________________________________________
	
	public static void init(float width, float height)
	{
		// The larger side is always treated as the width.
		stageWidth					= Mathf.Max(width, height);
		stageHeight					= Mathf.Min(width, height);
		
		// A fixed fallback of 326 is used when Screen.dpi reports 0.
		dpi                         = (Screen.dpi != 0) ? Screen.dpi : 326;
		
		// Diagonal in inches: 1136x640 at 326 dpi gives about 4.0.
		screenSize                  = Mathf.Sqrt(width*width + height*height)/dpi;

		// Scale fits the 960x640 core: 1136x640 gives min(1.18, 1) = 1.
		double minWidthScale	= stageWidth  / coreWidth;
		double minHeightScale	= stageHeight / coreHeight;
		scale                       = (minWidthScale > minHeightScale) ? minHeightScale : minWidthScale;
		// Above 5 inches, scale may drop to the larger native ratio: 2048x1536 gives 2.13 from the
		// core, then max(1.80, 2.0) = 2.0.
		if(screenSize > 5){
			double nativeWidthScale  = stageWidth  / nativeWidth;
			double nativeHeightScale = stageHeight / nativeHeight;
			double maxScale          = (nativeWidthScale <= nativeHeightScale) ? nativeHeightScale : nativeWidthScale;
			if(maxScale < scale){
				scale  					 = maxScale;
			}
		}
		
		double totalWidth        = nativeWidth  * scale;
		double totalHeight       = nativeHeight * scale;
		
		// The display is the native 1140x768 at that scale, capped by the stage size.
		displayWidth                 = (stageWidth  > totalWidth) ? totalWidth : stageWidth;
		displayHeight                = (stageHeight > totalHeight) ? totalHeight : stageHeight;
	}
}
