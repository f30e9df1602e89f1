/*
 * Holds the numbers for one planned shot: the sweet spot relative to the player, the height bands
 * the ball may be struck in, the player's start and the ball target. InitShotPlan fills the sweet
 * spot and bands, and playerStartPoint uses the offset it stores.
 */
using System;
using UnityEngine;


[Serializable]
public class ShotPlan
{
	public Vector3d sweetSpot;
	public double minHeight;
	public double maxHeight;
	public double absMinHeight;
	public double absMaxHeight;
	public string waitLabel;
	public Vector3d sweetSpotOffset;
	public Point3d playerStart;
	public double playerTime;
	public double minTime;
	public double maxTime;
	public Point3d ballTarget;
	public double ballTime;
	public double ballHeight;
	public double timeDifference;
	public double heightFromSweetSpot;
	public bool heightInMaxRange;

	public ShotPlan()
	{
		sweetSpot=new Vector3d();
		sweetSpotOffset=new Vector3d();
		playerStart=new Point3d();
		ballTarget=new Point3d();
	}
	
	public virtual void InitShotPlan( Point3d sweetSpot, double optimalReach, double maximumReach, string waitLabel )
	{
		this.sweetSpot.reset( sweetSpot.x, sweetSpot.y, sweetSpot.z );
		sweetSpotOffset.reset( sweetSpot.x, sweetSpot.y, 0 );
		double sweetSpotHeight=sweetSpot.z;
		// The optimal band is the sweet-spot height plus or minus optimalReach, so height 1.0 and
		// reach 0.3 give 0.7 to 1.3; the abs band uses maximumReach.
		minHeight=sweetSpotHeight-optimalReach;
		maxHeight=sweetSpotHeight+optimalReach;
		absMinHeight=sweetSpotHeight-maximumReach;
		absMaxHeight=sweetSpotHeight+maximumReach;
		this.waitLabel=waitLabel;
	}
	
	public virtual void playerStartPoint( Point3d point, int courtside, int handed )
	{
		// The x offset is flipped by courtside and handed, y only by courtside, and height is
		// zeroed; offset x 0.5 with both at -1 subtracts 0.5 from point.x.
		playerStart.reset( point.x-sweetSpotOffset.x*courtside*handed, point.y-sweetSpotOffset.y*courtside, 0 );
	}
	
	/// <summary>
	/// True only for the prepareSmash wait label.
	/// </summary>
	public virtual bool isSmash
	{
		get
		{
			return waitLabel=="prepareSmash";
		}
	}
}
