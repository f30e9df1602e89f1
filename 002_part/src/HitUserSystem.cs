/*
 * Player-controlled timing of tosses and swings for one object, using the same action codes as the
 * computer player. Tosses and swings wait on the UserControl instead of timers and drawn offsets,
 * so setControl must be called before the first unpaused Update. Each Update clears the one-frame
 * toss and swing events and advances nextAction. It then re-arms nextAction from player events,
 * telling the control to reset or that the ball is hittable. On a hit it takes the control's swipe
 * as the shot direction.
 */
using System;
using UnityEngine;


	[System.Serializable]
	public class HitUserSystem : MonoBehaviour
	{
		private UserControl control;

		/// <summary>
		/// Same values as the action codes in HitAiSystem, stored in HitUser.nextAction.
		/// </summary>
		[System.NonSerialized]
		private const int none=0;
		[System.NonSerialized]
		private const int tossBall=1;
		[System.NonSerialized]
		private const int swingAtServe=2;
		[System.NonSerialized]
		private const int swingRacquet=3;

		private HitUserNode node;

		private bool updateSwipeDirection;
		private Vector2 lastSwipeDirection;
		private bool dropShot;

		public HitUserSystem(){}

		public  virtual void  Start ()
		{
			node=new HitUserNode();

			node.hit=gameObject.GetComponent<HitUser> ();
			node.hitting=gameObject.GetComponent<Hitting>();
			node.events=gameObject.GetComponent<PlayerEvents>();
			node.skills=gameObject.GetComponent<PlayerConfigComponent>().playerConfig;
			node.player=gameObject.GetComponent<Player>();
			node.position=gameObject.GetComponent<Position>();
			node.pause=gameObject.GetComponent<Pause>();
		}

		/**
	 * UserControl triggers the hit ball routine
	 */
		public virtual void  setControl(UserControl control){this.control=control;}



		public virtual void  Update ()
		{
			double time;

			time=double.NaN;
			float frameRateTime=UnityEngine.Time.deltaTime*STCommon.frameRateMulitipler;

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
					// The toss happens when the control reports it, with no countdown.
					if(control.tossBall())
					{
						node.events.tossBall=true;
						node.hit.nextAction=none;
					}
				}

				if(node.hit.nextAction==swingAtServe)
				{
					if(control.isHit())
					{
						node.hitting.hitTimingY=node.player.ball.positionInFive.point.y;
						node.events.swingRacquet=true;
						node.hit.nextAction=(int)time;
					}
				}

				// A rally swing starts once the control reports a hit: hitting is marked and the
				// ball's y recorded. The swing itself fires later, when isSwing passes.
				if(node.hit.nextAction==swingRacquet && !node.hitting.hitting)
				{
					if(control.isHit())
					{
						node.hitting.hitTimingY=node.player.ball.positionInFive.point.y;
						node.hitting.hitting=true;
					}
				}
				if(node.hit.nextAction==swingRacquet  && node.hitting.hitting && isSwing(node,frameRateTime))
				{
					try{node.position.gameObject.GetComponent<Running>().isRunning=false;}
					catch(Exception e){}
					node.events.swingRacquet=true;
					node.hitting.hitting=false;
					node.hit.nextAction=none;

				}


				// Serve start and hit both reset the control; a release or run target tells it the
				// ball can be hit.
				if(node.events.startServe)
				{
					node.hit.nextAction=tossBall;
					control.reset();
				}

				if(node.events.releaseBall)
				{
					node.hit.nextAction=swingAtServe;
					control.ballIsHittable();
				}

				if(node.events.setRunTargetHitting)
				{
					node.hit.nextAction=swingRacquet;
					control.ballIsHittable();
				}

				if(node.events.hitBall){getSwipeDirection(node);control.reset();}
			}

		}

		/// <summary>
		/// No swing at the opponent's serve before its bounce. Otherwise it swings when the ball is
		/// within 1 unit in front along y, plus half a frame of ball travel.
		/// </summary>
		private bool  isSwing(HitUserNode node, double time)
		{
			bool serving=node.player.opponent.state.isServing;
			int bounces=node.player.ball.state.bounces;
			if(serving && bounces==0)
			{
				return false;
			}

			double y=((node.position.point.y-node.player.ball.positionInFive.point.y)*node.player.courtSide);
			double vy=node.player.ball.state.velocity.y*time*node.player.courtSide*0.5f;
			return (y<1+vy)?true:false;
		}

		/**
	 * Calculates the direction from the input swipe data
	 */
		private void  getSwipeDirection(HitUserNode node)
		{
			updateSwipeDirection=true;
			Vector2 swipe=control.swipeDirection();

			lastSwipeDirection=swipe;
			node.hitting.swipeDirection.x=swipe.x;
			node.hitting.swipeDirection.y=swipe.y;
			// A drop shot needs a non-serve swipe whose y is more than half its x in size and
			// points toward positive y times courtSide. Example: swipe (0.8, 0.5) qualifies when
			// courtSide is 1.
			node.hitting.dropShot=(!node.player.isServing && Mathf.Abs(swipe.y)>Mathf.Abs(swipe.x)*0.5f  &&  swipe.y*node.player.courtSide>0 );
			dropShot=node.hitting.dropShot;
		}
	}
