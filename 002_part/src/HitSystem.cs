/*
 * Turns a swing into a ball velocity for every Hitting entity that has the needed components; init
 * must run before Start. When a node's hitBall event is set, Update runs a fixed chain.
 * prepareProperties finds the ball relative to the player and the stroke. calculateMaxPower checks
 * reach and sets speed and the perfect and flaming flags. calculateAccuracy turns timing into an
 * accuracy level, calculateHitTarget picks the target, and calculateTrajectory solves a gravity
 * arc and dispatches the hit. The steps hand results over through instance fields, so their order
 * matters. The outcome then arms a Reaction that raises the after-hit or after-miss event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class HitSystem : MonoBehaviour
{

	#region Part 1 - initializing and hitting ball using the state machine
	/// <summary>
	/// Stroke codes written to stroke by prepareProperties and read by the later steps.
	/// </summary>
	protected int forehand=1;
	protected int backhand=2;
	protected int smash=3;
	protected int serve=4;
	protected int secondServe=5;

	/// <summary>
	/// Scratch values shared by the steps of one hit attempt; each attempt overwrites them.
	/// </summary>
	private Point3d ballPosition=new Point3d();
	private Vector3d vectorToBall=new Vector3d();
	private Point3d ballRelativePosition=new Point3d();
	private Vector3d vectorToTarget=new Vector3d();
	private Vector3d hVectorToTarget=new Vector3d();
	private Vector3d hDirectionToTarget=new Vector3d();
	private Vector3d hVectorToNet=new Vector3d();
	private Point3d passNetPosition=new Point3d();

	/// <summary>
	/// Set by calculateMaxPower, cleared again for drop shots or when no arc reaches the target,
	/// and sent with the hitBall message.
	/// </summary>
	protected bool flaming;
	protected bool perfect;

	protected  double maxSpeed;
	protected  int stroke;
	protected  int hitAccuracy;

	private MessageBus messageBus;
	public GameObject match;

	public List<StateTransitionNode> nodeList;
	protected Engine engine;
	public System.Random random;
	protected string eventAfterHitBall;
	protected string eventAfterMissBall;

	/// <summary>
	/// The two event names are raised by the Reaction after follow-through time: one after a hit,
	/// one after a miss.
	/// </summary>
	public virtual void  init(string eventAfterHitBall, string eventAfterMissBall, MessageBus _messageBus, Engine engine)
	{
		this.eventAfterHitBall=eventAfterHitBall;
		this.eventAfterMissBall=eventAfterMissBall;
		this.messageBus=_messageBus;
		this.engine=engine;
	}

	// Also sets whether hits are flaming; targets are not moved here, so isAutoUpdateTarget is for
	// subclasses that move them.
	public virtual void  init(string eventAfterHitBall, string eventAfterMissBall, MessageBus _messageBus, Engine engine, bool flaming, bool isAutoUpdateTarget)
	{
		this.flaming=flaming;
		init(eventAfterHitBall, eventAfterMissBall, _messageBus, engine);
	}

	// Hooks for systems that place the targets: back to the first one, and on to the next.
	public virtual void  reset() {}

	public virtual void  moveToNextTarget() {}

	public  virtual void  Start ()
	{
		
		random=new System.Random();

		nodeList=new List<StateTransitionNode>();

		Hitting[] nodes=this.engine.entityParent.GetComponentsInChildren<Hitting>();
		for(var i=0;i<nodes.Length;i++)
		{
			Hitting node=nodes[i];
			PlayerEvents events=node.GetComponent<PlayerEvents>();
			Player player=node.GetComponent<Player>();
			PlayerConfigComponent skills=node.GetComponent<PlayerConfigComponent>();
			RacquetComponent racquet=node.GetComponent<RacquetComponent>();
			Position position=node.GetComponent<Position>();
			PlayerAnimation animation=node.GetComponent<PlayerAnimation>();
			Pause pause=node.GetComponent<Pause>();
			Hitting hitting=node;
			Audio audio=node.GetComponent<Audio>();
			if(events!=null && player!=null && skills!=null && racquet!=null && position!=null && animation!=null && pause!=null && audio!=null)
			{
				nodeList.Add(new StateTransitionNode(events,player,skills.playerConfig,racquet.racquet,position,animation,pause,hitting,audio));
			}

		}
	}



	public virtual void  Update ()
	{

		StateTransitionNode node=null;
		for (int i=0; i<nodeList.Count; i++) {
			node=nodeList[i];
			if(node.pause.paused){return;}
			//Reset the hit ball flag, so this is only on for one frame
			node.player.hitBall=false;

			if(node.events.hitBall){
				attemptHitBall(node);}
		}
	}

	private void  attemptHitBall(StateTransitionNode node)
	{
		Reaction reaction=null;

		if(hitBall(node))
		{
			node.player.hitBall=true;
			node.player.ball.state.bounces=0;
			node.audio.play(Sound.Instance().Hit);
			if(node.player.isServing)
			{
				// Serve speed is the launch speed times speedConverter.
				node.player.serveSpeed=node.player.ball.state.velocity.length*GameSize.speedConverter;
			}

			Reaction followThrough=node.position.gameObject.GetComponent<Reaction>();
			// A follow-through reaction that is still active has its pending event cleared before
			// it is reused for this hit.
			if(followThrough!=null && followThrough.enabled)
			{
				node.events.setEventStatus(followThrough.eventName,false);
			}

			reaction=followThrough;
			reaction.timeRemaining=node.skills.followThroughTime;
			reaction.eventName=eventAfterHitBall;
			reaction.isReacting=true;
		}
		else if(!String.IsNullOrEmpty(eventAfterMissBall))
		{
			reaction=node.position.gameObject.GetComponent<Reaction>();
			reaction.timeRemaining=node.skills.followThroughTime;
			reaction.eventName=eventAfterMissBall;
			reaction.isReacting=true;
		}
	}

	private bool  hitBall(StateTransitionNode node)
	{

		//Do no hit ball if ball is Out of Bounds
		bool retVal=false;
		if(!node.events.outOfBounds)
		{
			prepareProperties(node.player,node.position.point,node.animation,node.hitting);

			// A ball out of reach dispatches missBall and counts as a miss.
			if(!calculateMaxPower(node.skills,node.racquet,node.hitting,node.player))
			{
				messageBus.missBall.dispatch();

				return false;
			}
			calculateAccuracy(node.skills,node.racquet,node.hitting);
			calculateHitTarget(node.player,node.hitting);
			retVal= calculateTrajectory(node.player,node.position.point,node.hitting);
		}
		return retVal;
	}

	private void  prepareProperties(Player player, Point3d position, PlayerAnimation animation, Hitting hitting)
	{
		ballPosition.assign(player.ball.position);
		// The distance to the ball uses the ball's y at the moment the swing began, hitTimingY.
		// The real position is restored after.
		ballPosition.y=hitting.hitTimingY; //Bounce of the ball at same y-position as racquet
		position.vectorTo(ballPosition,vectorToBall);//Calculate the distance to ball.

		ballPosition.assign(player.ball.position);
		// Axes are flipped so x and y follow the player's facing, and x is mirrored for
		// left-handers. This puts the ball in the frame in which the sweet spots are given.
		vectorToBall.x=vectorToBall.x*-player.courtSide;
		vectorToBall.y=vectorToBall.y*-player.courtSide;
		if(player.leftHanded){vectorToBall.x=-vectorToBall.x;}
		ballRelativePosition.reset(vectorToBall.x,vectorToBall.y,vectorToBall.z);
		maxSpeed=0;

		if(player.isServing)
		{
			stroke=(!player.secondServe)?serve:secondServe;
		}
		else
		{
			// If the label matches none of the three strokes, stroke keeps its value from the
			// previous hit.
			object currentLabel=(animation!=null)?(object)animation.currentLabel:null;

			if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(currentLabel, "smash"))
			{
				stroke=smash;
			}
			else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(currentLabel, "forehand"))
			{
				stroke=forehand;
			}
			else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(currentLabel, "backhand"))
			{
				stroke=backhand;
			}
		}
	}



	protected  virtual bool  calculateMaxPower(PlayerConfig skills, Racquet racquet, Hitting hitting, Player player)
	{
		// Reach is compared in squared horizontal distance, since y is zeroed before lengthSquared
		// is taken.
		double maxSq=racquet.maximumReach*racquet.maximumReach;
		double optimalSq=0;
		Point3d sweetSpot=null;
		double mulitplier=1;

		int currentStroke=stroke;
		if(currentStroke==secondServe)
		{
			// With the 0.75 start and later factors all at most 1, a second serve can never be
			// perfect or flaming.
			mulitplier=0.75f;
			// Each stroke's top speed loses a random 0 to 10.
			maxSpeed=skills.serveSpeed*racquet.powerFactor-random.NextDouble()*10;
			sweetSpot=GameConfig.serveSweetSpot;
			optimalSq=racquet.serveOptimalReach*racquet.serveOptimalReach;
			hitting.dropShot=false;
		}
		else if(currentStroke==serve)
		{
			maxSpeed=skills.serveSpeed*racquet.powerFactor-random.NextDouble()*10;
			sweetSpot=GameConfig.serveSweetSpot;
			optimalSq=racquet.serveOptimalReach*racquet.serveOptimalReach;
			hitting.dropShot=false;
		}
		else if(currentStroke==smash)//SMASH
		{
			maxSpeed=skills.smashSpeed*racquet.powerFactor-random.NextDouble()*10;
			sweetSpot=GameConfig.smashSweetSpot;
			optimalSq=racquet.optimalReach*racquet.optimalReach;
			hitting.dropShot=false;
		}
		else if(currentStroke==forehand)//FOREHAND
		{
			maxSpeed=skills.forehandSpeed*racquet.powerFactor-random.NextDouble()*10;
			sweetSpot=GameConfig.forehandSweetSpot;
			optimalSq=racquet.optimalReach*racquet.optimalReach;
		}
		else if(currentStroke==backhand)//BACKHAND
		{
			maxSpeed=skills.backhandSpeed*racquet.powerFactor-random.NextDouble()*10;
			sweetSpot=GameConfig.backhandSweetSpot;
			optimalSq=racquet.optimalReach*racquet.optimalReach;
		}

		Vector3d relativeBallPosition=sweetSpot.vectorTo(ballRelativePosition);
		if(stroke==serve || stroke==secondServe){

			// For serves the offset comes from how far below the sweet spot the ball is in z, with
			// the sign flipped when the ball is falling. Other strokes use the y offset over the
			// maximum window.
			double pt=((relativeBallPosition.z<=0)?relativeBallPosition.z:0);
			if(!(player.ball.state.velocity.z>=0)){pt=-pt;}
			hitting.hitTimingOffset=pt/racquet.maximumReach;
		}
		else{hitting.hitTimingOffset=-relativeBallPosition.y/racquet.maximumWindow;}

		double infrontY=relativeBallPosition.y;

		relativeBallPosition.y=0;
		double distanceSq=relativeBallPosition.lengthSquared;

		// Within optimalWindow of the sweet spot's y the factor is 1, and it falls linearly to 0
		// at maximumWindow. Example: sweet y 0, windows 0.5 and 1, ball y 0.75 gives (1-0.75)/0.5
		// = 0.5, so the speed factor is 0.8.
		double optimalMaxY=sweetSpot.y+racquet.maximumWindow;
		double optimalMinY=sweetSpot.y-racquet.maximumWindow;
		double optimalMaxYCentre=sweetSpot.y+racquet.optimalWindow;
		double optimalMinYCentre=sweetSpot.y-racquet.optimalWindow;
		double positionMultiplier=0;

		int inRange=0;
		// A ball below optimalMinY is out of range. One above optimalMaxY still passes with
		// positionMultiplier 0.
		if((infrontY>=optimalMinY))
		{
			if(!(infrontY<=optimalMaxY))
			{
				positionMultiplier=0;
			}
			else if((infrontY>optimalMaxYCentre))
			{
				positionMultiplier=(optimalMaxY-infrontY)/(optimalMaxY-optimalMaxYCentre);
			}
			else if((infrontY<optimalMinYCentre))
			{
				positionMultiplier=(optimalMinY-infrontY)/(optimalMinY-optimalMinYCentre);
			}
			else
			{
				positionMultiplier=1;
			}
			if((distanceSq<=maxSq))
			{
				if(positionMultiplier != 1)
				{
					mulitplier*=(positionMultiplier*0.4f+0.6f);
				}
				// Between optimal and maximum reach the speed factor falls linearly from 1 to 0.8.
				if(distanceSq>optimalSq)
				{
					mulitplier*=((maxSq-distanceSq)/(maxSq-optimalSq)*0.2f+0.8f);
				}
				// Perfect and flaming need both factors to be exactly 1; a perfect hit also zeroes
				// the timing offset.
				perfect=(flaming=mulitplier==1);
				maxSpeed*=mulitplier;
				if(flaming){hitting.hitTimingOffset=0;}
				// Drop shots are capped at dropShotSpeed, never flame, and get backspin 0.7
				// instead of 1.
				if(hitting.dropShot && !(maxSpeed<=GameConfig.dropShotSpeed))
				{
					maxSpeed=GameConfig.dropShotSpeed;
				}
				if(hitting.dropShot)
				{
					flaming=false;
					player.ball.state.backSpin=0.7f;
				}
				else
				{
					player.ball.state.backSpin=1;
				}
				inRange=1;
			}
		}

		return (inRange!=0)?true:false;
	}

	protected virtual void  calculateAccuracy(PlayerConfig skills, Racquet racquet, Hitting hitting)
	{
		// at is 1-|offset|, floored at 0, then divided by maxOffset, so it can exceed 1. Example:
		// windows 1 and 0.5 give maxOffset 0.5. An offset of 0.6 gives 0.8, and with accuracy
		// times factor 5, hitAccuracy is ceil(4*0.8)+1 = 5.
		double at=1-STUtils.Abs(hitting.hitTimingOffset);
		if(!(at>=0)){at=0;}
		double maxOffset = 0;
		if(stroke==serve || stroke==secondServe){
			maxOffset=(racquet.maximumReach-racquet.serveOptimalReach)/racquet.maximumReach;
		}
		else {
			maxOffset=(racquet.maximumWindow-racquet.optimalWindow)/racquet.maximumWindow;
		}
		at/=maxOffset;
		hitAccuracy=(int)(Mathf.Ceil((float)((skills.accuracy*racquet.accuracyFactor-1)*at))+1);
	}


	protected virtual void  calculateHitTarget(Player player, Hitting hitting)
	{
		if(perfect)
		{
			SetPerfectHitTarget.setPerfectHitTarget(player,hitAccuracy,hitting.swipeDirection,hitting);
		}
		else
		{
			SetHitTarget.setHitTarget(player,hitAccuracy,hitting.swipeDirection,hitting);
		}
	}


	private bool calculateTrajectory(Player player, Point3d position, Hitting hitting)
	{
		Point3d target=hitting.target;

		// z0 is minus the ball's height, so a landing at z 0 is a drop of z0.
		ballPosition.vectorTo(target,vectorToTarget);
		hVectorToTarget.assign(vectorToTarget);
		hVectorToTarget.z=0;

		double length=hVectorToTarget.length;
		double z0=-ballPosition.z;

		hDirectionToTarget.assign(hVectorToTarget).divideBy(length);
		// By similar triangles the net (y = 0) lies this far along the horizontal path. Example:
		// ball y 10, target y -10, length 20 gives 10.
		double distanceToNetX = length*(ballPosition.y-0)/(ballPosition.y-target.y);
		hVectorToNet.assign(hDirectionToTarget).scaleBy(distanceToNetX);
	
		passNetPosition.assign(ballPosition).incrementBy(hVectorToNet);

		
		// Net height rises linearly from the centre value to the edge value as |x| goes from 0 to
		// courtWidthHalf.
		double netHeight=GameSize.netHeightCentre+(GameSize.netHeightEdge-GameSize.netHeightCentre)*STUtils.Abs(passNetPosition.x)/GameSize.courtWidthHalf;

		double weightedRandom=getWeightedRandom(hitAccuracy);

		if(perfect)
		{
			// Perfect hits fold the random value to |w-0.5|*2 and use the perfect minimum
			// clearance over the net.
			weightedRandom=STUtils.Abs(weightedRandom-0.5f)*2;
			if(player.isServing)
			{
				if(player.secondServe)
				{
					passNetPosition.z=netHeight+weightedRandom*(GameConfig.secondServeHeightOverNetMax-GameConfig.perfectServeHeightOverNetMin)+GameConfig.perfectServeHeightOverNetMin;
				}
				else
				{
					passNetPosition.z=netHeight+weightedRandom*(GameConfig.serveHeightOverNetMax-GameConfig.perfectServeHeightOverNetMin)+GameConfig.perfectServeHeightOverNetMin;
				}
			}
			else
			{
				passNetPosition.z=netHeight+weightedRandom*(GameConfig.shotHeightOverNetMax-GameConfig.perfectShotHeightOverNetMin)+GameConfig.perfectShotHeightOverNetMin;
			}
		}
		else
		{
			if(player.isServing)
			{
				if (player.secondServe)
				{
					passNetPosition.z=netHeight+weightedRandom*(GameConfig.secondServeHeightOverNetMax-GameConfig.secondServeHeightOverNetMin)+GameConfig.secondServeHeightOverNetMin;
				}
				else
				{
					passNetPosition.z=netHeight+weightedRandom*(GameConfig.serveHeightOverNetMax-GameConfig.serveHeightOverNetMin)+GameConfig.serveHeightOverNetMin;
				}
			}
			else
			{
				passNetPosition.z=netHeight+weightedRandom*(GameConfig.shotHeightOverNetMax-GameConfig.shotHeightOverNetMin)+GameConfig.shotHeightOverNetMin;
			}
		}

		// multiplier is the share of the flight spent before the net. vz02 is the squared flight
		// time T² of the arc that starts at the ball, crosses the net at the chosen height and
		// lands at z 0. That gives horizontal speed length/T and vertical speed (z0+gT²/2)/T.
		double multiplier=distanceToNetX/length;

		double vz02=2*(passNetPosition.z-ballPosition.z+ballPosition.z*multiplier)/(GameConfig.gravity*multiplier*(1-multiplier));

		double vxy=0;
		double vz=0;
		Vector3d velocity = null;
		// When vz02 is not positive no such arc exists, and velocity stays null.
		if((vz02>0))
		{
			double sqrt=Mathf.Sqrt((float)vz02);
			vxy=length/sqrt;
			vz=(z0+GameConfig.gravity*sqrt*sqrt*0.5f)/sqrt;
			velocity=hDirectionToTarget.clone().scaleBy(vxy);
			velocity.z=vz;
		}

		double maxSpeedSq=maxSpeed*maxSpeed;
		if(velocity==null || !(velocity.lengthSquared<=maxSpeedSq))
		{
			// det is the discriminant of the launch angle for reaching the target at maxSpeed. A
			// negative value means no angle reaches it.
			double det=maxSpeedSq*maxSpeedSq-GameConfig.gravity*(GameConfig.gravity*length*length+2*z0*maxSpeedSq);

			if(det<0)
			{
				flaming=false;
				// The shot goes out at maxSpeed, and target becomes where the ball meets z 0, at
				// time (vz+sqrt(vz²+2g·z))/g.
				if(velocity!=null){velocity.normalize().scaleBy(maxSpeed);}
				else{velocity=hDirectionToTarget.clone().normalize().scaleBy(maxSpeed);}
				double time=(velocity.z+Mathf.Sqrt((float)(velocity.z*velocity.z + 2*GameConfig.gravity*ballPosition.z)))/GameConfig.gravity;
				ballPosition.add(velocity.multiply(time),target);
			}
			else
			{
				double sqrt=Mathf.Sqrt((float)det);

				// The flatter of the two angles is tried first. If it does not clear net height
				// plus ball radius at the net, the steeper one is used, unless its peak z+vz²/2g
				// exceeds maxAllowedShotHeight.
				double a=Mathf.Atan((float)((maxSpeedSq-sqrt)/(GameConfig.gravity*length)));
				vxy=maxSpeed*Mathf.Cos((float)a);
				vz=maxSpeed*Mathf.Sin((float)a);

				double tn=distanceToNetX/vxy;
				double atn=ballPosition.z+vz*tn-GameConfig.gravity*tn*tn*0.5f;
				if(!(atn>=netHeight+GameSize.ballRadius))
				{


					a=Mathf.Atan((float)((maxSpeedSq+sqrt)/(GameConfig.gravity*length)));
					double vz2=maxSpeed*Mathf.Sin((float)a);
					double maxHeight=ballPosition.z+vz2*vz2*0.5f/GameConfig.gravity;

					if(!(maxHeight>GameConfig.maxAllowedShotHeight))
					{
						vz=vz2; 
						vxy=maxSpeed*Mathf.Cos((float)a);
					}
				}


				velocity=hDirectionToTarget.clone().scaleBy(vxy);
				velocity.z=vz;
			}
		}
		// Listeners get the final flaming flag before the velocity is written to the ball.
		messageBus.hitBall.dispatch(flaming); 
		player.ball.state.velocity.assign(velocity);

	return true;}

	/// <summary>
	/// Overridable source of the accuracy-weighted random value used for net clearance.
	/// </summary>
	protected virtual double getWeightedRandom(int weight){return WeightedRandom.Get(weight);}

	#endregion
}
