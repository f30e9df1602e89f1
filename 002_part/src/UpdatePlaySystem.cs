using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The umpire of a point: each frame it reads what the ball did (the bounce, net, net-cord and
/// out-of-bounds messages that BallPhysicsSystem sends to the match's PointState) together with
/// who struck it last, judges the serve (in the box, fault, let, no swing) and the rally (out,
/// into the net, double bounce, winner), and after a one-second delay raises the outcome as a
/// MatchEvents flag (pointWonServer, pointWonReceiver, serveOut, serveNetCord, serveNoSwing) for
/// ScoreKeeperSystem or the practice systems. It also swaps toHit and lastHitBy on each hit.
/// Tennis, Practice and Tutorial add it to their "systems" object; BallMachinePlaySystem is its
/// ball-machine counterpart without the judging.
/// </summary>
[Serializable]
public class UpdatePlaySystem : MonoBehaviour
{
	/// <summary>
	/// Codes held in PointState.pointCompleteState while a judged point runs down; 0 means no
	/// point is waiting to complete. The same codes as BallMachinePlaySystem, whose
	/// updateCompleteState turns them into the flags.
	/// </summary>
	public const int processServeLost = 1;
	public const int processServeNetCord = 2;
	public const int processServeNoSwing = 3;
	public const int pointWonServer = 4;
	public const int pointWonReceiver = 5;

	/// <summary>
	/// Seconds between the judgement and the MatchEvents flag; the won/lost animation starts
	/// half a second before the end.
	/// </summary>
	public static double pointCompleteDelay = 1;

	private MessageBus messageBus;
	private Engine engine;
	private MatchNode node;
	public List<MatchNode> nodeList;
	/// <summary>
	/// Per node: the strokes since the toss of the current point (0 while the ball is only
	/// tossed, 1 for the serve, more in the rally).
	/// </summary>
	private List<int> shots;

	public UpdatePlaySystem() : base()
	{
		this.nodeList = new List<MatchNode>();
		this.shots = new List<int>();
	}

	public virtual void init(MessageBus _messageBus, Engine gameEngine)
	{
		this.messageBus = _messageBus;
		this.engine = gameEngine;
	}

	public virtual void Start()
	{
		Match[] matchList = (engine.entityParent as Component).GetComponentsInChildren<Match>();
		for (int i = 0; i < matchList.Length; i++)
		{
			Match match = matchList[i];
			PointState point = match.GetComponent(typeof(PointState)) as PointState;
			Participants participants = match.GetComponent(typeof(Participants)) as Participants;
			MatchEvents events = match.GetComponent(typeof(MatchEvents)) as MatchEvents;
			MatchConfigComponent config = match.GetComponent(typeof(MatchConfigComponent)) as MatchConfigComponent;
			Pause pause = match.GetComponent(typeof(Pause)) as Pause;
			Audio audio = match.GetComponent(typeof(Audio)) as Audio;
			GameState gameState = match.GetComponent(typeof(GameState)) as GameState;

			if (point && participants && events && config && pause && audio && gameState)
			{
				nodeList.Add(new MatchNode(match, point, participants, events, audio, config.matchConfig, pause, gameState));
				shots.Add(0);
			}
		}
	}

	public virtual void Update()
	{
		double time = Time.deltaTime;
		for (int i = 0; i < nodeList.Count; i++)
		{
			this.node = nodeList[i];
			// Event flags last one frame; they are cleared before anything this frame can set them,
			// so the systems that run after this one in the frame, and those that run before it in
			// the next frame, both see them once.
			BallMachinePlaySystem.resetEvents(this.node);
			updateMatch(this.node, i);
			// The countdown stops while paused, so the outcome is held back until play resumes. The
			// flags and their countdown are the same as the ball machine's.
			if (this.node.point.pointCompleteState != 0 && !this.node.pause.paused) BallMachinePlaySystem.updateCompleteState(this.node, time);
		}
	}

	/// <summary>
	/// Judges this frame's ball messages. The bounce, net and out-of-bounds flags of PointState are
	/// consumed here: they are cleared once read, whether or not they decided anything.
	/// </summary>
	private void updateMatch(MatchNode node, int index)
	{
		PointState point = node.point;
		Ball ball = node.participants.ball.state;

		// Before the toss is released, and while a decided point runs down, the ball is not in
		// play and nothing is judged; a new point starts counting strokes again.
		if (!ball.inPlay || point.pointCompleteState != 0)
		{
			if (point.pointCompleteState == 0) shots[index] = 0;
			clearBallMessages(point);
			return;
		}

		// Once the player due to hit has struck the ball, the roles swap so the other side is next
		// to hit. HitSystem raises Player.hitBall for one frame only.
		if (node.participants.toHit.state.hitBall)
		{
			PlayerEntityWrapper swap = node.participants.toHit;
			node.participants.toHit = node.participants.lastHitBy;
			node.participants.lastHitBy = swap;
			shots[index] = shots[index] + 1;
		}

		int strokes = shots[index];
		if (strokes == 0) judgeToss(node);
		else if (strokes == 1 && node.participants.lastHitBy == node.participants.server) judgeServe(node);
		else judgeRally(node);

		clearBallMessages(point);
	}

	/// <summary>
	/// The ball has been tossed but not struck: if it lands, the server either never swung (the
	/// toss is taken again) or swung and missed (a fault).
	/// </summary>
	private void judgeToss(MatchNode node)
	{
		if (!node.point.bounce) return;
		if (node.point.playerSwungAtBall)
		{
			this.messageBus.serveLost.dispatch();
			this.messageBus.notifyMessage.dispatch("overlayFault");
			serveLost(node);
		}
		else serveNoSwing(node);
	}

	/// <summary>
	/// The serve must land first in the service box diagonally opposite the server. A serve that
	/// clipped the net cord and still landed in the box is a let; a good serve the receiver never
	/// touches, bouncing twice or reaching the back wall, is an ace.
	/// </summary>
	private void judgeServe(MatchNode node)
	{
		PointState point = node.point;
		PlayerEntityWrapper server = node.participants.server;
		if (point.hitNetAndOver) point.serveHitNetAndOver = true;

		if (point.bounce)
		{
			if (point.bounceCount <= 1)
			{
				if (inServiceBox(point.bounceLocation, server.state))
				{
					if (point.serveHitNetAndOver)
					{
						this.messageBus.notifyMessage.dispatch("overlayNet");
						serveNetCord(node);
					}
				}
				else
				{
					this.messageBus.notifyMessage.dispatch(isLongServe(point.bounceLocation, server.state) ? "overlayFaultLong" : "overlayFault");
					serveLost(node);
				}
			}
			else
			{
				point.winner = true;
				pointWon(node, server);
			}
		}
		else if (point.outOfBounds)
		{
			if (node.participants.ball.state.bounces == 0)
			{
				this.messageBus.notifyMessage.dispatch("overlayFault");
				serveLost(node);
			}
			else
			{
				point.winner = true;
				pointWon(node, server);
			}
		}
	}

	/// <summary>
	/// After the serve, each stroke must cross the net and land first inside the singles court
	/// on the other side. Landing on the striker's own side (the net) or outside the lines loses
	/// the point for the striker; a second bounce, or the back wall after a good bounce, wins it.
	/// </summary>
	private void judgeRally(MatchNode node)
	{
		PointState point = node.point;
		PlayerEntityWrapper striker = node.participants.lastHitBy;
		PlayerEntityWrapper opponent = node.participants.toHit;

		if (point.bounce)
		{
			if (point.bounceCount <= 1)
			{
				if (!onSide(point.bounceLocation, opponent.state))
				{
					pointLost(node, striker);
				}
				else if (!inCourt(point.bounceLocation))
				{
					this.messageBus.notifyMessage.dispatch("overlayOut");
					pointLost(node, striker);
				}
			}
			else
			{
				point.winner = true;
				pointWon(node, striker);
			}
		}
		else if (point.outOfBounds)
		{
			if (node.participants.ball.state.bounces == 0)
			{
				this.messageBus.notifyMessage.dispatch("overlayOut");
				pointLost(node, striker);
			}
			else
			{
				point.winner = true;
				pointWon(node, striker);
			}
		}
	}

	private void clearBallMessages(PointState point)
	{
		point.bounce = false;
		point.hitNet = false;
		point.hitNetAndOver = false;
		point.outOfBounds = false;
	}

	/// <summary>
	/// A player's half is the one whose y has the sign of the player's court side.
	/// </summary>
	public static bool onSide(Point3d location, Player player)
	{
		return location.y * player.courtSide > 0;
	}

	/// <summary>
	/// Inside the singles lines; a ball touching a line (within its diameter) is in.
	/// </summary>
	public static bool inCourt(Point3d location)
	{
		return Math.Abs(location.x) <= GameSize.ballCourtWidthHalf && Math.Abs(location.y) <= GameSize.ballCourtLengthHalf;
	}

	/// <summary>
	/// The service box the server must hit: on the receiver's half, between the net and the
	/// service line, and on the side of the centre line opposite the server, who stands at
	/// x = serveStand.x * courtSide * serviceSide.
	/// </summary>
	public static bool inServiceBox(Point3d location, Player server)
	{
		double depth = -location.y * server.courtSide;
		double across = -location.x * server.courtSide * server.serviceSide;
		return depth > 0 && depth <= GameSize.ballServiceBoxLength && across >= -GameSize.ballRadius && across <= GameSize.ballCourtWidthHalf;
	}

	/// <summary>
	/// A fault past the service line; the umpire's call for it comes with the line machine's beep.
	/// </summary>
	private static bool isLongServe(Point3d location, Player server)
	{
		return -location.y * server.courtSide > GameSize.ballServiceBoxLength;
	}

	private void delay(MatchNode node, int _event)
	{
		// Takes the ball out of play at once, so nothing more is judged during the delay.
		node.participants.ball.state.inPlay = false;

		node.point.pointCompleteState = _event;
		node.point.pointCompleteCountdown = UpdatePlaySystem.pointCompleteDelay;
		// Every outcome, a serve fault, let or re-toss too, finishes the point for both players half a
		// second before its flag, so neither plays on at the dead ball into the next serve; only a
		// winner gets the won/lost animation.
		node.point.pointCompleteAnimated = false;
		if (crowd(node))
			if (_event == UpdatePlaySystem.pointWonServer || _event == UpdatePlaySystem.pointWonReceiver)
				node.audio.play(Sound.Instance().PointOver);
	}

	private static bool crowd(MatchNode node)
	{
		return node.config != null && node.config.venue != null && node.config.venue.crowd;
	}

	private void pointLost(MatchNode node, PlayerEntityWrapper player)
	{
		this.messageBus.stopPoint.dispatch();
		// A player losing gives the point to the other side: a non-server losing means the server
		// won.
		this.delay(node, player != node.participants.server ? UpdatePlaySystem.pointWonServer : UpdatePlaySystem.pointWonReceiver);
	}

	private void pointWon(MatchNode node, PlayerEntityWrapper player)
	{
		this.messageBus.stopPoint.dispatch();
		this.delay(node, player != node.participants.server ? UpdatePlaySystem.pointWonReceiver : UpdatePlaySystem.pointWonServer);
	}

	private void serveLost(MatchNode node)
	{
		// The crowd groans only on a second-serve fault.
		if (crowd(node) && node.participants.server.state.secondServe)
			node.audio.play(Sound.Instance().Ohhh);
		this.messageBus.stopPoint.dispatch();
		this.delay(node, UpdatePlaySystem.processServeLost);
	}

	private void serveNetCord(MatchNode node)
	{
		this.messageBus.stopPoint.dispatch();
		this.delay(node, UpdatePlaySystem.processServeNetCord);
	}

	private void serveNoSwing(MatchNode node)
	{
		this.messageBus.stopPoint.dispatch();
		this.delay(node, UpdatePlaySystem.processServeNoSwing);
	}
}
