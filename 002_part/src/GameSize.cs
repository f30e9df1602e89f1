/*
 * Court, net, ball and bounds sizes in metres, plus court limits widened by the ball's diameter.
 */
using UnityEngine;
using System;

[Serializable]
public class GameSize
{
	//sizes in metres
	
	public static Rect nearBounds					= new Rect(-25, -65, 50, 61);
	/// <summary>
	/// Rects are x, y, width, height: nearBounds spans y -65 to -4 and farBounds y 2 to 63.
	/// </summary>
	public static Rect farBounds					= new Rect(-25, 2, 50, 61);
	public static Rect nearBounceBounds				= new Rect(-17, -43, 34, 43);
	public static Rect farBounceBounds				= new Rect(-17,   0, 34, 43);
	
	public static double playerScaleFactor					= 39.192f;
	
	/* ball */
	public static double ballRadius					= 0.11f;
	
	
	/* net */
	
	public static double netHeightCentre				= 3;
    public static double netHeightEdge					= 3.5f;
	
	
	/* court */

	public static double courtWidthHalf					= 13.5f;
	public static double courtLengthHalf                = 39;
	
	
	/* service box */
	
	public static double serviceBoxLength				= 21;
	
	
	/* court boundaries including ball radius */
	
	public static double ballCourtWidthHalf				= courtWidthHalf    + 2 * ballRadius;
	/// <summary>
	/// Static initializers run in textual order, so these sums see the values above: 13.72, 39.22
	/// and 21.22.
	/// </summary>
	public static double ballCourtLengthHalf			= courtLengthHalf   + 2 * ballRadius;
	public static double ballServiceBoxLength			= serviceBoxLength  + 2 * ballRadius;
	
	
	public static double fullCourtLengthHalf			= 72;
	public static double fullCourtWidthHalf				= 30;
	
	public static double speedConverter					= 0.5634861f; // px/sec  -->  m/s

}
