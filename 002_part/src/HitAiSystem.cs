/*
 * Times the computer player's toss and swings for the one object this component sits on. Start
 * gathers that object's components into a node. Each unpaused Update clears the one-frame toss and
 * swing events, then advances an action code held in HitAi. Player events re-arm that code: a
 * serve start arms a random 1 to 3 second toss delay, a ball release arms a serve swing, and a run
 * target arms a rally swing. Swings fire when the ball's positionInFive reaches a randomly drawn
 * offset, and on a hit a swipe direction is chosen for the hitting code.
 */
using System;
using UnityEngine;


[System.Serializable]
public class HitAiSystem : MonoBehaviour
{
	private Vector2 swipePoint;

	/// <summary>
	/// Action codes stored in HitAi.nextAction; HitUserSystem uses the same four values.
	/// </summary>
	[System.NonSerialized]
	private static int none=0;
	[System.NonSerialized]
	private static int tossBall=1;
	[System.NonSerialized]
	private static int swingAtServe=2;
	[System.NonSerialized]
	private static int swingRacquet=3;

	private HitAiNode node;

	public System.Random random;

	public HitAiSystem(){swipePoint=Vector2.zero;}

	public virtual void  Start ()
	{
		node=new HitAiNode();
		node.hit=gameObject.GetComponent<HitAi>();
		node.hitting=gameObject.GetComponent<Hitting>();
		node.events=gameObject.GetComponent<PlayerEvents>();
		node.skills=gameObject.GetComponent<PlayerConfigComponent>().playerConfig;
		node.racquet=gameObject.GetComponent<RacquetComponent>().racquet;
		node.player=gameObject.GetComponent<Player>();
		node.position=gameObject.GetComponent<Position>();
		node.pause=gameObject.GetComponent<Pause>();

		random=new System.Random();
	}

	public virtual void  Update ()
	{
		float time=UnityEngine.Time.deltaTime*STCommon.frameRateMulitipler;

		if(node.pause.paused){return;}

		node.events.tossBall=false;
		node.events.swingRacquet=false;

		//If the match or point is over, reset to none
		if(node.events.pointWon || node.events.pointLost || node.events.pointFinished || node.events.matchWon || node.events.matchLost)
		{
			node.hit.nextAction=none;
		}
		else
		{
			//If the toss ball has a time duration start counting it down
			if(node.hit.nextAction==tossBall)
			{
				node.hit.timeRemaining=node.hit.timeRemaining-time;
				if(node.hit.timeRemaining<=0)
				{
					node.events.tossBall=true;
					node.hit.nextAction=none;
				}
			}

			// A NaN offset means none has been drawn for this swing. releaseBall and
			// setRunTargetHitting reset it to NaN, so one offset is drawn per armed swing.
			if(node.hit.nextAction==swingAtServe && Double.IsNaN(node.hit.hitOffset))
			{
				setServeZOffset(node);
			}

			//Wait until the ball is close before swiping
			if(node.hit.nextAction==swingAtServe && !node.hitting.hitting && isServe(node,time))
			{
				node.hitting.hitTimingY=node.player.ball.positionInFive.point.y;
				node.events.swingRacquet=true;
				node.hit.nextAction=none;
			}

			if(node.hit.nextAction==swingRacquet && Double.IsNaN(node.hit.hitOffset))
			{
				setHitYOffset(node);
			}

			// Rally swings take two stages: isHit marks hitting and records the ball's y, and a
			// later frame fires the swing once isSwing passes.
			if(node.hit.nextAction==swingRacquet && !node.hitting.hitting && isHit(node,time))
			{
				node.hitting.hitTimingY=node.player.ball.positionInFive.point.y;
				node.hitting.hitting=true;
			}

			if(node.hit.nextAction==swingRacquet && node.hitting.hitting && isSwing(node,time))
			{
				try{node.position.gameObject.GetComponent<Running>().isRunning=false;}
				catch(Exception e){/*Do nothing in case running running not present*/}
				node.events.swingRacquet=true;
				node.hitting.hitting=false;
				node.hit.nextAction=none;

			}
			

			if(node.events.startServe)
			{
				// NextDouble is in [0,1), so the toss waits between 1 and just under 3 seconds.
				node.hit.timeRemaining=1+random.NextDouble()*2;
				node.hit.nextAction=tossBall;
			}

			if(node.events.releaseBall)
			{
				node.hit.nextAction=swingAtServe;
				node.hit.hitOffset=Double.NaN;
			}

			if(node.events.setRunTargetHitting)
			{
				node.hit.nextAction=swingRacquet;
				node.hit.hitOffset=Double.NaN;
			}

			//Decide on a random swipe direction
			if(node.events.hitBall){getSwipeDirection(node);}
		}
	}
	
	private void  setServeZOffset(HitAiNode node)
	{
		// If Get returns 0.5 the accuracy term is 0 and the contact height is
		// aiServeMaximumHeight; a return of 0 or 1 gives a term of 1 and aiServeMinimumHeight.
		double randomAccuracy=Mathf.Abs(WeightedRandom.Get(node.skills.timingAccuracy)-0.5f)*2;
		double range=GameConfig.aiServeMaximumHeight-GameConfig.aiServeMinimumHeight;
		node.hit.hitOffset=GameConfig.aiServeMaximumHeight-range*randomAccuracy;
	}

	private void  setHitYOffset(HitAiNode node)
	{
		double randomAccuracy=Mathf.Abs(WeightedRandom.Get(node.skills.timingAccuracy)-0.5f)*2;
		double range=GameConfig.forehandSweetSpot.y+node.racquet.maximumWindow-GameConfig.aiMinimumWindow;
		// A term of 0 gives aiMinimumWindow, and a term of 1 gives forehandSweetSpot.y plus the
		// racquet's maximum window.
		node.hit.hitOffset=range*randomAccuracy+GameConfig.aiMinimumWindow;
	}

	private bool  isServe(HitAiNode node, double time)
	{
		double vz=node.player.ball.positionInFive.velocity.z;
		double offset=vz*time*0.5f;
		// True when the ball is not rising (vz at or below 0), or when it is rising and already
		// above hitOffset minus half a frame of its z travel.
		return (!((node.player.ball.positionInFive.velocity.z>0) && !(node.player.ball.positionInFive.point.z>node.hit.hitOffset-offset)))?true:false;

	}

	private bool  isHit(HitAiNode node, double time)
	{
		Point3d position=node.position.point;
		Point3d balltr=node.player.ball.positionInFive.point;
		// ty is how far the ball is in front of the player along the player's facing, since
		// courtSide flips the sign per end.
		double ty=(position.y-balltr.y)*node.player.courtSide;
		// No swing if the ball is further behind than ballBehindYou, or if its velocity points
		// away from this player's direction.
		if(ty< AIConfig.ballBehindYou || (!(node.player.ball.state.velocity.y*node.player.courtSide>=0)))
		{ return false;}
		double vy=node.player.ball.positionInFive.velocity.y*time*node.player.courtSide*0.5f;
		// Example: hitOffset 2 and a half-frame travel term of 0.1 make ty of 2.1 or less return
		// true.
		return  (ty>node.hit.hitOffset+vy)?false:true;
	}

	private bool isSwing(HitAiNode node, double time)
	{
		bool serving=node.player.opponent.state.isServing;
		int bounces=node.player.ball.state.bounces;
		// Never swings at the opponent's serve before it has bounced.
		if(serving && bounces==0)
		{
			return false;
		}

		double y=(node.position.point.y-node.player.ball.positionInFive.point.y)*node.player.courtSide;
		double vy=node.player.ball.state.velocity.y*time*node.player.courtSide*0.5f;
		// Swings once the ball is within 1 unit in front along y, widened by half a frame of ball
		// travel.
		return (y<1+vy)?true:false;
	}

	private void  getSwipeDirection(HitAiNode node)
	{
		double direction;direction=0;
		bool dropShot=false;
		// shotPlacement acts as the chance of an aimed shot; otherwise the direction is uniform
		// over the full circle.
		if(random.NextDouble()<node.skills.shotPlacement)
		{
			double offsetRandom=0;
			// Example: accuracy 5 and accuracyFactor 1 give (5+1)/2 = 3 as the weight, and
			// offsetRandom is then 2*(Get(3)-0.5).
			int range=(int)((node.skills.accuracy*node.racquet.accuracyFactor+1)/2);
			offsetRandom=2*(WeightedRandom.Get(range)-0.5f);
			if(node.player.isServing)
			{
				// Serve aim is about 0.05 of a half turn off the courtSide axis, mirrored with 1-d
				// half the time. With courtSide 1 that gives -0.05π or 1.05π before the random
				// offset.
				direction=0.05f*-node.player.courtSide;
				if(random.NextDouble()<0.5f)
				{
					direction=1-direction;
				}
				direction+=offsetRandom*0.5f;
				dropShot=false;
				direction*=Mathf.PI;
			}
			else
			{
				direction=0.25f*-node.player.courtSide;
				// Rally aim starts at ±0.25 of a half turn. The side flips half the time, or 8% of
				// the time when the player is within 3 units of the baseline.
				if(node.position.point.y*node.player.courtSide<GameSize.courtLengthHalf-3)
				{
					if(random.NextDouble()<0.5f)
					{
						direction=-direction;
					}
				}
				else
				{
					if(random.NextDouble()<0.08f)
					{
						direction=-direction;
					}
				}
				// 1-d mirrors the aim across the y axis when the opponent stands at positive x.
				if(node.player.opponent.position.x>0)
				{
					direction=1-direction;
				}
				direction+=offsetRandom*0.25f;
				dropShot=true;
				direction*=Mathf.PI;
			}
		}
		else
		{
			direction=2*Mathf.PI*random.NextDouble();
			node.hitting.dropShot=false;
		}



		swipePoint.x=Mathf.Cos((float)direction);
		swipePoint.y=Mathf.Sin((float)direction);

		node.hitting.swipeDirection.x=swipePoint.x;
		node.hitting.swipeDirection.y=swipePoint.y;

		// A drop shot needs an aimed, non-serve swing whose swipe is mostly along y and points
		// toward positive y times courtSide.
		node.hitting.dropShot=(dropShot && !node.player.isServing && Mathf.Abs(swipePoint.y)>Mathf.Abs(swipePoint.x) &&  swipePoint.y*node.player.courtSide>0 );
	}
}
