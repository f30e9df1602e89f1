/*
 * Maps each Delivery value to a fixed court region. The regions are built with Unity's Rect(x, y,
 * width, height), and many widths and every height are negative. As a result x/y is not always the
 * minimum corner, and any reader must order the edges with min and max, as isPointInRegion does.
 */
using UnityEngine;

public static partial class BallDeliveryConfig {

	/// <summary>
	/// x -6, width 6 gives x from -6 to 0; y -9, height -12 gives y from -21 to -9.
	/// </summary>
	private static Rect shortNarrowLeftRegion = new Rect(-6f, -9f, 6f, -12f);
	/// <summary>
	/// Mirror of the left region: x 6, width -6 spans 0 to 6 with the same y span. Each Right
	/// region below mirrors its Left region in the same way.
	/// </summary>
	private static Rect shortNarrowRightRegion = new Rect(6f, -9f, -6f, -12f);
	private static Rect shortMediumLeftRegion = new Rect(-10f, -9f, 5f, -12f);
	private static Rect shortMediumRightRegion = new Rect(10f, -9f, -5f, -12f);
	private static Rect shortWideLeftRegion = new Rect(-13.5f, -9f, 5f, -12f);
	private static Rect shortWideRightRegion = new Rect(13.5f, -9f, -5f, -12f);
	/// <summary>
	/// Deep regions start at y -24 and extend 15 further negative, to -39.
	/// </summary>
	private static Rect deepNarrowLeftRegion = new Rect(-6f, -24f, 6f, -15f);
	private static Rect deepNarrowRightRegion = new Rect(6f, -24f, -6f, -15f);
	private static Rect deepMediumLeftRegion = new Rect(-10f, -24f, 5f, -15f);
	private static Rect deepMediumRightRegion = new Rect(10f, -24f, -5f, -15f);
	/// <summary>
	/// Long regions span y -29 to -24, which lies inside the deep regions' y range.
	/// </summary>
	private static Rect longNarrowLeftRegion = new Rect(-6f, -24f, 6f, -5f);
	private static Rect longNarrowRightRegion = new Rect(6f, -24f, -6f, -5f);
	private static Rect longMediumLeftRegion = new Rect(-10f, -24f, 5f, -5f);
	private static Rect longMediumRightRegion = new Rect(10f, -24f, -5f, -5f);
	/// <summary>
	/// Net regions span y -9 to -4, the band nearest zero.
	/// </summary>
	private static Rect netNarrowLeftRegion = new Rect(-6f, -4f, 6f, -5f);
	private static Rect netNarrowRightRegion = new Rect(6f, -4f, -6f, -5f);
	private static Rect netMediumLeftRegion = new Rect(-10f, -4f, 5f, -5f);
	private static Rect netMediumRightRegion = new Rect(10f, -4f, -5f, -5f);

	/// <summary>
	/// Returns a copy of the stored struct, so callers cannot change the stored regions.
	/// </summary>
	public static Rect region(Delivery delivery) {
		switch (delivery) {
		case Delivery.shortNarrowLeft:
			return shortNarrowLeftRegion;
		case Delivery.shortNarrowRight:
			return shortNarrowRightRegion;
		case Delivery.shortMediumLeft:
			return shortMediumLeftRegion;
		case Delivery.shortMediumRight:
			return shortMediumRightRegion;
		case Delivery.shortWideLeft:
			return shortWideLeftRegion;
		case Delivery.shortWideRight:
			return shortWideRightRegion;
		case Delivery.deepNarrowLeft:
			return deepNarrowLeftRegion;
		case Delivery.deepNarrowRight:
			return deepNarrowRightRegion;
		case Delivery.deepMediumLeft:
			return deepMediumLeftRegion;
		case Delivery.deepMediumRight:
			return deepMediumRightRegion;
		case Delivery.netNarrowLeft:
			return netNarrowLeftRegion;
		case Delivery.netNarrowRight:
			return netNarrowRightRegion;
		case Delivery.netMediumLeft:
			return netMediumLeftRegion;
		case Delivery.netMediumRight:
			return netMediumRightRegion;
		case Delivery.longNarrowLeft:
			return longNarrowLeftRegion;
		case Delivery.longNarrowRight:
			return longNarrowRightRegion;
		case Delivery.longMediumLeft:
			return longMediumLeftRegion;
		case Delivery.longMediumRight:
			return longMediumRightRegion;
		// Any Delivery not listed gets an all-zero Rect, which isPointInRegion-style checks would
		// match only at the exact point (0, 0).
		default:
			return new Rect();
		}
	}
}
