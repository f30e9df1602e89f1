/*
 * Holds game-wide tuning values as mutable statics shared by the whole game. These cover gravity,
 * per-surface ball bounce and friction, shot and serve target ranges, heights over the net, player
 * stands, sweet spots, and AI and timing figures. init sets the receiver's stand for a match from
 * its game mode.
 */
using UnityEngine;
using System;
[Serializable]
public class GameConfig
{
	public static double gravity                           = 60;
    
    /* ball */
    
    public static double hardBallBounciness                = 0.7f;
    /// <summary>
    /// Values written with an f suffix are rounded to float before being stored as double, so 0.8f
    /// holds about 0.800000012 rather than exactly 0.8.
    /// </summary>
    public static double hardBallFriction                  = 0.8f;
    public static double clayBallBounciness                = 0.75f;
    public static double clayBallFriction                  = 0.6f;
    public static double grassBallBounciness               = 0.65f;
    public static double grassBallFriction                 = 1;
    
    public static double ballTossSpeed                     = 22;
    
    public static double wallBounciness                    = 0.2f;

	public static Vector3d netBounce						= new Vector3d(0.1f, -0.2f,  0.2f);			// vx,  vy,  vz
	public static Vector3d netOverBounce					= new Vector3d(0.8f,  0.3f, -0.7f);			// vx, -vz, -vy
    
	
    
    /* target */
    
    public static double shotTargetDepthMin                = 5;
    public static double shotTargetDepthMax                = 43;
    
    public static double shotTargetWidthMax                = 17;
    
    /* perfect shot */
    
    public static double perfectShotTargetDepthMin         = 5;
	public static double perfectShotTargetDepthMax			= 39;
    
    public static double perfectShotTargetWidthMax         = 13.5f;
    
    public static double serveTargetDepthMin               = 19;
	public static double serveTargetDepthMax				= 21.7f;
    
    public static double serveTargetWidthMin               = -1;
	public static double serveTargetWidthMax				= 14.5f;

	public static double secondServeTargetDepthMin               = 15;
	public static double secondServeTargetDepthMax				= 21.5f;
    
	public static double secondServeTargetWidthMin               = -0.5f;
	public static double secondServeTargetWidthMax				= 14;
	
    /* perfect shot */
    
    public static double perfectServeTargetDepthMin        = 18;
	public static double perfectServeTargetDepthMax			= 21;
    
    /// <summary>
    /// With no initializer this is 0.
    /// </summary>
    public static double perfectServeTargetWidthMin;
    public static double perfectServeTargetWidthMax        = 13.5f;
    
    /* height of target above net */
    
    public static double shotHeightOverNetMin              = -0.8f;
    public static double shotHeightOverNetMax              = 2;
    
    public static double serveHeightOverNetMin             = -0.5f;
	public static double serveHeightOverNetMax				= 1;

	public static double secondServeHeightOverNetMin          = -0.2f;
	public static double secondServeHeightOverNetMax			= 1.5f;
    
	
    public static double maxAllowedShotHeight	            = 15;
	
    public static double perfectShotHeightOverNetMin       = 0.2f;
    public static double perfectServeHeightOverNetMin      = 0.2f;
    
    /* player standing position */
    
    public static Vector2 serveStand						= new Vector2(1,    (float)(GameSize.courtLengthHalf+0.5)  );
    /// <summary>
    /// Stands are built from GameSize.courtLengthHalf, which is 39. So serveStand is (1, 39.5),
    /// receiveStand starts at (10.5, 48) and receiveSecondStand is (9.25, 42).
    /// </summary>
    public static Vector2 receiveStand						= new Vector2(10.5f, (float)(GameSize.courtLengthHalf+9));
    public static Vector2 receiveSecondStand				= new Vector2(9.25f, (float)(GameSize.courtLengthHalf+3));
    public static Point3d ballMachineStand					= new Point3d(0, GameSize.courtLengthHalf+0.5, 0);

	
	/// sweet spot
	public static Point3d forehandSweetSpot           = new Point3d(3, 1, 3); // x, height, z
	public static Point3d backhandSweetSpot           = new Point3d(-3, 1, 3); // x, height, z
	public static Point3d smashSweetSpot              = new Point3d(0.5f, 1, 9); // x, height, z
	public static Point3d serveSweetSpot              = new Point3d(0.5f, 1, 9); // x, height, z
    

	public static double aiMinimumWindow						= 2.5f;
	public static double aiServeMinimumHeight					= 8.2f;
	public static double aiServeMaximumHeight					= 9;

	/// <summary>
	/// 2f/15 divides in float, giving about 0.1333.
	/// </summary>
	public static double hitTimeOffset							= 2f/15;
	public static double tossTimeOffset						= 0.2f;
	public static double racquetSwingTime						= 0.14166667f;

	public static double dropShotSpeed							= 100;
	
	public static double bounceDisplayDuration					= 1.0;

	//gameModes

	public static void init(MatchConfig matchConfig)
	{
		// Timing modes other than level 2, and placement modes, put the receiver at (0, 39.5);
		// every other mode restores (10.5, 48). Both branches assign receiveStand, so a previous
		// match's value never carries over, but init must run for each match.
		if((GameModes.isTiming(matchConfig.id) && !GameModes.isLevel2(matchConfig.id)) || GameModes.isPlacement(matchConfig.id))
		{
			// receiveStand is a field, not a property, so its x and y can be set in place on the
			// struct.
			receiveStand.x			= 0;
			receiveStand.y			= (float)(GameSize.courtLengthHalf+0.5);
		}
		else
		{
			receiveStand.x			= 10.5f;
			receiveStand.y			= (float)(GameSize.courtLengthHalf+9);
		}
	}
}
