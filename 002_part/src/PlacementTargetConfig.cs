/*
 * Maps each placement target to a court rectangle built from GameSize's ball-widened limits.
 * region returns that rectangle, or an all-zero Rect for a target not listed.
 */
using UnityEngine;
using Boo.Lang;

public static class PlacementTargetConfig
{
	/// <summary>
	/// A negative width puts the rectangle to the left of its x: netLeftRegion runs from x -13.61
	/// to 0.11 and from y 0.11 to 11.11.
	/// </summary>
	private static Rect netLeftRegion     = new Rect((float)GameSize.ballRadius, (float)GameSize.ballRadius,  (float)(-GameSize.ballCourtWidthHalf),  11);
	private static Rect netRightRegion    = new Rect((float)(-GameSize.ballRadius), (float)GameSize.ballRadius, (float)GameSize.ballCourtWidthHalf , 11);
	/// <summary>
	/// Far regions start past the service box at y 21.22 and are 18 deep, reaching 39.22.
	/// </summary>
	private static Rect farLeftRegion     = new Rect((float)GameSize.ballRadius, (float)GameSize.ballServiceBoxLength, (float)(-GameSize.ballCourtWidthHalf), (float)(GameSize.ballCourtLengthHalf-GameSize.ballServiceBoxLength));
	private static Rect farRightRegion    = new Rect((float)(-GameSize.ballRadius), (float)GameSize.ballServiceBoxLength,  (float)GameSize.ballCourtWidthHalf,  (float)(GameSize.ballCourtLengthHalf-GameSize.ballServiceBoxLength));
	private static Rect nearLeftRegion    = new Rect((float)GameSize.ballRadius, (float)GameSize.ballRadius, (float)(-GameSize.ballCourtWidthHalf), (float)GameSize.ballServiceBoxLength);
	private static Rect nearRightRegion   = new Rect((float)(-GameSize.ballRadius), (float)GameSize.ballRadius, (float)GameSize.ballCourtWidthHalf, (float)GameSize.ballServiceBoxLength);
	/// <summary>
	/// Side regions cover the outer half of each side: sideLeft spans x -13.72 to -6.86 and
	/// sideRight 6.86 to 13.72, both from y 0.11 to 39.33.
	/// </summary>
	private static Rect sideLeftRegion    = new Rect((float)(-GameSize.ballCourtWidthHalf/2), (float)GameSize.ballRadius, (float)(-GameSize.ballCourtWidthHalf/2), (float)GameSize.ballCourtLengthHalf);
	private static Rect sideRightRegion   = new Rect((float)(GameSize.ballCourtWidthHalf/2), (float)GameSize.ballRadius,  (float)(GameSize.ballCourtWidthHalf/2), (float)GameSize.ballCourtLengthHalf);

	public static Rect region(PlacementTarget target)
	{
		Rect region = default(Rect);
		switch(target)
		{
			case PlacementTarget.netLeft:
				region = netLeftRegion;
				break;
			case PlacementTarget.netRight:
				region = netRightRegion;
				break;
			case PlacementTarget.farLeft:
				region = farLeftRegion;
				break;
			case PlacementTarget.farRight:
				region = farRightRegion;
				break;
			case PlacementTarget.nearLeft:
				region = nearLeftRegion;
				break;
			case PlacementTarget.nearRight:
				region = nearRightRegion;
				break;
			case PlacementTarget.sideLeft:
				region = sideLeftRegion;
				break;
			case PlacementTarget.sideRight:
				region = sideRightRegion;
				break;
		}
		return region;
	}
}
