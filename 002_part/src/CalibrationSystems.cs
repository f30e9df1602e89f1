/*
 * Runs the per-frame game systems for ball prediction, the timing meter and the practice drills.
 * PositionInFiveSystem projects the ball's flight over a short horizon, including one bounce.
 * PracometerSystem copies the player's hit-timing offset to a needle. The drill systems build node
 * lists in Start from entities under engine.entityParent. Each frame they read event and hit
 * flags, update score and attempt counters, announce changes through messageBus and restart or
 * finish points. Most of them clear their one-frame flags at the end of each node's pass, so those
 * flags must be set again by other code on every frame they should count.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;


[System.Serializable]
/* PositionInFiveSystem
<summary>
This system calculates the predicted position of an object 5 frames ahead of time
(Assuming that the object continues on its current trajectory).  This is used by
the hitting system to proactively launch the player's racquet toward where it will
be when the ball reaches it.
</summary>
*/
[RequireComponent(typeof(Pause))]
[RequireComponent(typeof(Position))]
[RequireComponent(typeof(Ball))]
[RequireComponent(typeof(PositionInFive))]
public class PositionInFiveSystem : MonoBehaviour
{
    /// <summary>
    /// Scratch vector reused as the destination for velocity sums, so Update allocates nothing per
    /// frame.
    /// </summary>
    private Vector3d temp;
    private Vector3d velocityAtBounce;
    private Point3d positionAtBounce;
    private Vector3d velocityAfterBounce;
    /// <summary>
    /// Although the name says five frames, the constructor fills this from
    /// GameConfig.racquetSwingTime, so the look-ahead is that many seconds.
    /// </summary>
    private double fiveFramesTime; // seconds

    private PositionInFiveNode node;

    public double time;
    public double timeToBounce;
    public Vector3d velocity;
    public Point3d position;
    public Vector3d velocityInFive;
    public Point3d positionInFive;
    public double timeAfterBounce;

    public PositionInFiveSystem()
    {
        temp = new Vector3d();
        velocityAtBounce = new Vector3d();
        positionAtBounce = new Point3d();
        velocityAfterBounce = new Vector3d();
        fiveFramesTime = GameConfig.racquetSwingTime;
        node = new PositionInFiveNode();
    }

	public void Start()
	{
        // The node caches the components that Update reads; RequireComponent on the class ensures
        // they exist on this object.
        node.position = gameObject.GetComponent<Position>();
        node.motion = gameObject.GetComponent<Ball>();
        node.positionInFive = gameObject.GetComponent<PositionInFive>();
        node.pause = gameObject.GetComponent<Pause>();
	}

	public void Update()
	{
        // Scaled frame time is stored in a public field, but the prediction below always uses
        // fiveFramesTime instead.
        time = Time.deltaTime * STCommon.frameRateMulitipler;

        //Check to see if we're paused
        if (node.pause.paused)
        {
            // While paused, the outputs keep whatever values the last unpaused frame left in them.
            return;
        }

        velocity = node.motion.velocity;
        position = node.position.point;
        positionInFive = node.positionInFive.point;
        velocityInFive = node.positionInFive.velocity;

        // Under constant gravity along -z, only the vertical velocity changes: vz_end = vz - g·t.
        velocityInFive.reset(velocity.x, velocity.y, velocity.z - GameConfig.gravity * fiveFramesTime);

        // The displacement is the average of the start and end velocities times the interval,
        // which is exact for constant acceleration, and positionInFive is passed as the
        // destination.
        position.add(velocity.add(velocityInFive, temp).scaleBy(fiveFramesTime/2), positionInFive);

        // If the projected height is still at or above the ground (z = 0), no bounce happens
        // inside the horizon and the straight projection stands.
        if (positionInFive.z >= 0)
        {
            return;
        }

        // Solves z + vz·t - g·t²/2 = 0 for the later root, t = (vz + √(vz² + 2gz)) / g. For
        // example, with vz = 0, z = 0.8 and g = 9.8 this gives √15.68 ≈ 3.96, so t ≈ 0.40 s. The
        // square root is taken in float precision.
        timeToBounce = (velocity.z + Mathf.Sqrt((float)(velocity.z*velocity.z + 2*GameConfig.gravity*position.z))) / GameConfig.gravity; 

        // A bounce at or after the horizon leaves the first projection as the answer.
        if (timeToBounce >= fiveFramesTime)
        {
            return;
        }

        // This is the velocity at ground contact, used both for the path to the bounce and as the
        // input to the bounce response.
        velocityAtBounce.reset(velocity.x, velocity.y, velocity.z - GameConfig.gravity * timeToBounce);

        // The contact point is found the same way as before: average velocity times timeToBounce,
        // added to the current position.
        position.add(velocity.add(velocityAtBounce, temp).scaleBy(timeToBounce / 2), positionAtBounce);

        // This is the part of the horizon left over after the bounce, used to fly the ball on from
        // the contact point.
        timeAfterBounce = fiveFramesTime - timeToBounce;
        
        // The bounce scales the horizontal speed by friction times backSpin. It makes the vertical
        // speed point upward via Abs and scales it by bounciness. For example, vz = -5 with
        // bounciness 0.7 becomes +3.5.
        velocityAfterBounce.reset(velocityAtBounce.x * node.motion.friction * node.motion.backSpin,
                                  velocityAtBounce.y * node.motion.friction * node.motion.backSpin,
                                  STUtils.Abs(velocityAtBounce.z) * node.motion.bounciness);
        
        velocityInFive.reset(velocityAfterBounce.x, velocityAfterBounce.y, velocityAfterBounce.z - GameConfig.gravity * timeAfterBounce);
        
        // Overwrites the straight-line result with the post-bounce projection from
        // positionAtBounce.
        positionAtBounce.add(velocityAfterBounce.add(velocityInFive, temp).scaleBy(timeAfterBounce / 2), positionInFive);
    }
}



/// <summary>
/// Moves the practice meter needle to show how early or late the player's last hit was.
/// </summary>
[System.Serializable]
public class PracometerSystem : MonoBehaviour
{
    private PracometerNode node;

    public PracometerSystem()
    {
        
    }

    public void Start()
    {
        node = new PracometerNode();
        // Depends on a scene object named "player" that carries a Hitting component.
        node.hitting = GameObject.Find("player").GetComponent<Hitting>();
        node.pracometer = gameObject.GetComponent<Pracometer>();
    }

    public void Update()
    {
        // The update flag acts as a one-shot request: it is cleared here, so the needle only moves
        // when other code sets the flag again.
        if(node.pracometer.update)
        {
            node.pracometer.update = false;
            // The timing offset is negated before display, so a positive offset moves the needle
            // to the negative side.
            node.pracometer.needle.currentValue = (float)-node.hitting.hitTimingOffset;
        }
	}
}


/// <summary>
/// Mirrors practice score and attempt counters onto the HUD displays of practice entities.
/// </summary>
[System.Serializable]
public class PracticeDisplaySystem : MonoBehaviour
{
	public List<PracticeDisplayNode> nodeList;
	private Engine engine;
	public PracticeDisplaySystem() {}

	/// <summary>
	/// init must run before Start, because Start reads engine.entityParent.
	/// </summary>
	public void init(Engine engine)
	{
		this.engine = engine;
	}
	
	public void Start()
	{
		nodeList = new List<PracticeDisplayNode>();
		UnityComponentWrapper[] nodes = engine.entityParent.GetComponentsInChildren<UnityComponentWrapper>();
		for (int i = 0; i < nodes.Length; i++)
		{
			UnityComponentWrapper part = nodes[i];
			STDisplay display = part.GetComponent<STDisplay>();
			Pause pause = part.GetComponent<Pause>();
			PracticeHud practiceHud = part.GetComponentInChildren<PracticeHud>();

			// An entity gets a node only if its wrapped component is a PracticeComponent with an
			// STDisplay and a PracticeHud in its children. The Pause component is stored without
			// being checked.
			if (part.component is PracticeComponent && display != null && practiceHud != null)
			{
				nodeList.Add(new PracticeDisplayNode((part.component as PracticeComponent), display, practiceHud, pause));
			}
		}
	}

	public void Update()
	{
		PracticeDisplayNode node = null;
		int count = nodeList.Count;

		for (int i = 0; i < count; i++)
		{
			node = nodeList[i];
			// Paused nodes skip the flag clearing at the bottom too, so their pending changes are
			// shown once the game is unpaused.
			if (node.pause.paused)
			{
				continue;
			}

			// If both flags are set in the same frame, the increment wins and the reset is dropped
			// when the flags are cleared below.
			if (node.practice.scoreIncremented)
			{
				node.display.incrementScore();
			}
			else if (node.practice.scoreReset)
			{
				node.display.resetScore();
			}

			if (node.practice.attemptDecremented)
			{
				// This is an exact type match. Any display that is not exactly PracticeHudScore is
				// cast to PracticeHudTimingScore, and the cast throws if it is neither.
				if (node.display.GetType() == typeof(PracticeHudScore))
				{
					PracticeHudScore serviceDisplay = (PracticeHudScore)(object)node.display;
					// "D2" pads to two digits, so 7 remaining attempts shows as "07".
					serviceDisplay.remainingAttempts.text = node.practice.remainingAttempts.ToString("D2");
				}
				else
				{
					PracticeHudTimingScore timingDisplay = (PracticeHudTimingScore)(object)node.display;
					timingDisplay.ballsCounter.text = node.practice.remainingAttempts.ToString("D2");
				}
			}

			// The flags are consumed here, so each one drives at most one display change per time
			// it is set.
			node.practice.scoreIncremented = false;
			node.practice.scoreReset = false;
			node.practice.attemptDecremented = false;
		}
	}
}


/// <summary>
/// Runs the placement drill: the user scores by bouncing the ball inside the current target
/// rectangle before the attempts run out.
/// </summary>
[System.Serializable]
public class PracticePlacementSystem : MonoBehaviour
{
	private MessageBus messageBus;
	private Messenger messenger;
	private Engine engine;
	public List<PracticePlacementNode> nodeList;

	public PracticePlacementSystem() {}

	public void init(MessageBus messageBus, Messenger messenger, Engine engine)
	{
		this.messageBus = messageBus;
		this.messenger = messenger;
		this.engine = engine;
	}
	
	public void Start()
	{
		nodeList = new List<PracticePlacementNode>();

		// Each MatchEvents entity under the engine is a candidate drill group.
		MatchEvents[] matchGroups = engine.entityParent.GetComponentsInChildren<MatchEvents>();

		for(int i = 0; i < matchGroups.Length; i++)
		{
			Participants participants = matchGroups[i].GetComponent<Participants>();
			UnityComponentWrapper[] components = matchGroups[i].GetComponents<UnityComponentWrapper>();
			Pause pause = matchGroups[i].GetComponent<Pause>();

			PracticePlacement practicePlacement = null;
			PlacementTargetComponent target = null;
			
			// The group is expected to carry at least two UnityComponentWrapper components, the
			// placement rules and the target, in either order. The first one decides which is
			// which.
			if(components[0].component is PracticePlacement)
			{
				practicePlacement = (components[0].component as PracticePlacement);
				target = (components[1].component as PlacementTargetComponent);
			}
			else
			{
				practicePlacement = (components[1].component as PracticePlacement);	
				target = (components[0].component as PlacementTargetComponent);
			}

			// The typeof check is always true; only the other three null tests can reject a group.
			if(practicePlacement != null && target != null && typeof(PracticePlacement) != null && participants != null)
			{
				PracticePlacementNode node = new PracticePlacementNode(practicePlacement, participants, matchGroups[i], target, pause);
				nodeList.Add(node);
			}
		}
	}

	public void Update()
	{
		PracticePlacementNode node = null;
		int count = nodeList.Count;
		for(int i = 0; i < count; i++)
		{
			node = nodeList[i];
			// A finished match is skipped for good. An ending match only runs its countdown and
			// gets no more scoring.
			if(node.pause.paused || node.placement.matchEnded)
			{
				continue;
			}

			if(node.placement.endMatch)
			{
				endMatch(node, Time.deltaTime);
				continue;
			}

			// Scoring runs before attempt counting, so a bounce and a machine hit in the same
			// frame are both handled against this frame's flags.
			updateQuadrantPlacement(node);
			updateRemainingAttempts(node);
			
			if((node.placement.remainingAttempts <= 0 || node.placement.requiredScore <= node.placement.currentScore) && !node.placement.endMatch)
			{
				// Because && binds tighter than ||, this reads as (bounced after a user hit) or
				// (ball has bounced more than once). The match waits for the final ball to be
				// settled before it ends.
				if(node.placement.ballBounced && node.participants.lastHitBy.config.userControlled || node.participants.ball.state.bounces > 1)
				{
					node.placement.endMatch = true;
				}
			}

			// Per-frame event flags are cleared so each bounce or hit is counted once.
			node.placement.ballBounced = false;
			node.placement.wasballHit = false;
		}
	}

	private void endMatch(PracticePlacementNode node, double time)
	{
		// These are set again on every countdown frame, which keeps the point stopped while the
		// end screen is delayed.
		node.participants.receiver.events.pointFinished = true;
		node.participants.server.events.pointFinished = true;
		node.participants.ball.state.inPlay = false;

		// Counts down by real frame time; for example, 2.0 s at 60 fps lasts about 120 frames.
		node.placement.showMatchEndAfterTime -= time;
		
		if(node.placement.showMatchEndAfterTime >= 0)
		{
			return;
		}
	
		// matchEnded makes Update skip this node from now on, so matchComplete is dispatched only
		// once per node.
		node.placement.matchEnded = true;
		messageBus.matchComplete.dispatch();
	}

	private void updateRemainingAttempts(PracticePlacementNode node)
	{
		// An attempt is used each time a non-user-controlled participant hits the ball, that is,
		// each time a new ball is delivered to the player.
		if(node.placement.wasballHit && !node.participants.lastHitBy.config.userControlled)
		{
			node.placement.wasAttemptDecremented = true;
			node.placement.remainingAttempts -= 1;
			messageBus.decrementPracticeAttempt.dispatch();
			if(node.placement.remainingAttempts <= 0)
			{
				disableServer(node);
			}
		}
	}

	private void updateQuadrantPlacement(PracticePlacementNode node)
	{
		// Only a bounce from a ball the user last hit, while the placement is in play, is judged.
		if(node.placement.ballBounced && node.placement.inPlay && node.participants.lastHitBy.config.userControlled)
		{
			if(isCorrectTarget(node))
			{
				node.placement.currentScore += 1;
				// A hit target advances both the target and the ball machine's delivery, so the
				// next ball is played to a new region.
				node.target.nextTarget();
				messageBus.incrementPracticeScore.dispatch();	
				node.participants.server.ballMachine.nextDelivery();
				if(node.placement.requiredScore <= node.placement.currentScore)
				{
					disableServer(node);
				}
			}
			else if(node.placement.isConsecutive)
			{
				// In consecutive mode a miss sends the score back to 0.
				node.placement.currentScore = 0;
				messageBus.resetPracticeScore.dispatch();
			}		
		}
	}

	private bool isCorrectTarget(PracticePlacementNode node)
	{
		Point3d location = node.placement.bounceLocation;
		// Only the court's x and y are tested; the bounce height is ignored.
		Rect region = PlacementTargetConfig.region(node.target.currentTarget);
		
		// Min and Max accept rectangles with negative width or height. For example, x = 2 with
		// xMax = -1 accepts x from -1 to 2, bounds included.
		return (location.x >= Mathf.Min(region.x, region.xMax) && location.x <= Mathf.Max(region.x, region.xMax) &&
				location.y >= Mathf.Min(region.y, region.yMax) && location.y <= Mathf.Max(region.y, region.yMax));
	}

	private bool playerHit(PracticePlacementNode node)
	{
		// True only when a hit happened this frame and the hitter is user-controlled.
		bool hit = node.placement.wasballHit;
		if(hit)
		{
			hit = node.participants.lastHitBy.config.userControlled;
		}
		return hit;
	}

	private void disableServer(PracticePlacementNode node)
	{
		// Finishing the server's point stops further deliveries without ending the match itself.
		node.participants.server.events.pointFinished = true;
	}
}


/// <summary>
/// Runs the rally timing drill: the score counts the user's hits in the current rally, the best
/// rally is kept, and each lost point uses an attempt.
/// </summary>
[System.Serializable]
public class PracticeRallySystem : MonoBehaviour
{
    private MessageBus messageBus;
    private Messenger messenger;
    private Engine engine;
    public List<PracticeTimingNode> nodeList;

    /// <summary>
    /// Looked up in Start on the "systems" object; it is reset when the score resets and re-enabled
    /// when the match ends.
    /// </summary>
    PlayerDeliverySystem playerDeliverySystem;

    /// <summary>
    /// This is the longest rally seen so far; it is reported as the final score in endMatch.
    /// </summary>
    private int bestScore;
    
    public PracticeRallySystem() {}

	public void init(MessageBus messageBus, Messenger messenger, Engine engine)
    {
        this.messageBus = messageBus;
        this.messenger = messenger;
        this.engine = engine;
        // bestScore is cleared here, so a drill restarted through init begins with no best rally.
        this.bestScore = 0;
    }
	
	public void Start()
    {
        playerDeliverySystem = GameObject.Find("systems").GetComponent<PlayerDeliverySystem>();
        playerDeliverySystem.enabled = true;
        nodeList = new List<PracticeTimingNode>();

        UnityComponentWrapper[] parts = engine.entityParent.GetComponentsInChildren<UnityComponentWrapper>();
        for (int i = 0; i < parts.Length; i++)
        {
            UnityComponentWrapper part = parts[i];
            Participants participants = part.GetComponent<Participants>();
            MatchEvents events = part.GetComponent<MatchEvents>();
            Audio audio = part.GetComponent<Audio>();
            Pause pause = part.GetComponent<Pause>();

			// A node needs a PracticeTiming component plus Participants, MatchEvents and Audio on
			// the same object. Pause is not checked.
			if (part.component is PracticeTiming && participants != null && events != null && audio != null)
            {
                nodeList.Add(new PracticeTimingNode((part.component as PracticeTiming), participants, events, audio, pause));
            }
        }
    }

	public void Update()
    {
        PracticeTimingNode node = null;
        int count = nodeList.Count;

        for (int i = 0; i < count; i++)
        {
            node = nodeList[i];
            if (node.pause.paused || node.timing.matchEnded)
            {
                continue;
            }
            if (node.timing.endMatch)
            {
                endMatch(node, Time.deltaTime);
                continue;
            }
            // Only the first matching event in this chain is processed each frame.
            if (node.events.pointWonServer)
            {
                pointWonServer(node);
            }
            else if (node.events.pointWonReceiver)
            {
                pointWonReceiver(node);
            }
            else if (node.events.serveOut)
            {
                processServeOut(node);
            }
            else if (node.events.serveNetCord || node.events.serveNoSwing)
            {
                processServeNetCord(node);
            }

            // This runs every frame, even after a point ends, so any frame with a user hit while
            // the ball is in play adds one.
            updateScore(node);

            if ((node.timing.remainingAttempts <= 0 || node.timing.requiredScore <= node.timing.currentScore) && !node.timing.endMatch)
            {
                // The match ends once the server's point is finished or the ball has bounced
                // twice, so the last rally can play out first.
                if (node.participants.server.events.pointFinished || node.participants.ball.state.bounces > 1)
                {
                    node.timing.endMatch = true;
                }
            }

            node.timing.wasballHit = false;
            node.timing.ballBounced = false;
        }
    }

    /// <summary>
    /// Before zeroing, the rally is compared with bestScore. For example, a rally of 5 after a best
    /// of 3 raises the best to 5.
    /// </summary>
    private void resetScore(PracticeTimingNode node)
    {
        if (node.timing.currentScore > bestScore)
            bestScore = node.timing.currentScore;

        node.timing.currentScore = 0;
        playerDeliverySystem.reset();
        messageBus.resetPracticeScore.dispatch();
        
    }

    private void disableServer(PracticeTimingNode node)
    {
        node.participants.server.events.pointFinished = true;
        // Marking the point as both finished and lost stops the server from starting another
        // rally.
        node.participants.server.events.pointLost = true;
    }

    private void updateRemainingAttempts(PracticeTimingNode node)
    {
        node.timing.wasAttemptDecremented = true;
        node.timing.remainingAttempts -= 1;
        messageBus.decrementPracticeAttempt.dispatch();
        // If attempts remain, the current rally is closed via resetScore; the last attempt keeps
        // its score for endMatch to compare.
        if (node.timing.remainingAttempts <= 0)
        {
            disableServer(node);
        }
        else
        {
            resetScore(node);
        }
    }

    private bool playerHit(PracticeTimingNode node)
    {
        bool hit = node.timing.wasballHit;
        if (hit)
        {
            hit = node.participants.lastHitBy.config.userControlled;
        }
        return hit;
    }

    private void updateScore(PracticeTimingNode node)
    {
        // The ball must still be in play, so a hit that ends the point does not count.
        if (node.participants.ball.state.inPlay && playerHit(node))
        {
            node.timing.currentScore += 1;
            messageBus.incrementPracticeScore.dispatch();
        }
    }

    private void processServeNetCord(PracticeTimingNode node)
    {
        // A net-cord or unswung serve restarts with the sides switched, as long as attempts
        // remain.
        if (node.timing.remainingAttempts > 0)
        {
            changeServiceSide(node);
            messageBus.preparePoint.dispatch();
            messageBus.startPoint.dispatch();
        }
    }

    private void processServeOut(PracticeTimingNode node)
    {
        // Setting the serve speed to zero clears the faulted serve before the point is restarted.
        node.participants.server.state.serveSpeed = 0;
        if (node.timing.remainingAttempts > 0)
        {
            changeServiceSide(node);
            messageBus.preparePoint.dispatch();
            messageBus.startPoint.dispatch();
        }
    }

    private void pointWonServer(PracticeTimingNode node)
    {
        updateRemainingAttempts(node);
        // This is a second resetScore after the one inside updateRemainingAttempts. By then the
        // score is already 0, so bestScore is not changed, but the reset message is dispatched
        // again.
        resetScore(node);
        processPointWon(node, node.participants.server, node.participants.receiver);
    }

    private void pointWonReceiver(PracticeTimingNode node)
    {
        // Logs whether the receiver is someone other than player1.
        Debug.Log("pointWonReceiver " + (node.participants.receiver != node.participants.player1).ToString());
        updateRemainingAttempts(node);
        processPointWon(node, node.participants.receiver, node.participants.server);
    }

    private void processPointWon(PracticeTimingNode node, PlayerEntityWrapper winner, PlayerEntityWrapper loser)
    {
        // The winner and loser parameters are not read; only the attempt count decides whether a
        // new point starts.
        if (node.timing.remainingAttempts > 0)
        {
            changeServiceSide(node);
            messageBus.preparePoint.dispatch();
            messageBus.startPoint.dispatch();
        }
    }

    private void endMatch(PracticeTimingNode node, double time)
    {
        Debug.Log("endMatch");
        // The larger of the best and current rally becomes the shown final score.
        if (bestScore > node.timing.currentScore)
            node.timing.currentScore = bestScore;
        node.participants.server.events.pointFinished = true;
        node.participants.ball.state.inPlay = false;

        // The same countdown as the placement drill, using showMatchEndAfterTime.
        node.timing.showMatchEndAfterTime -= time;

        if (node.timing.showMatchEndAfterTime >= 0)
        {
            return;
        }

        node.timing.matchEnded = true;
        // Delivery is enabled again so the next drill starts with a feeding ball machine.
        playerDeliverySystem.enabled = true;
        messageBus.matchComplete.dispatch();
    }
    private void changeServiceSide(PracticeTimingNode node)
    {
        // In this chained assignment both players take the negation of player1's side, so 1
        // becomes -1 and the two always agree afterwards.
        node.participants.player1.state.serviceSide =
        node.participants.player2.state.serviceSide = -node.participants.player1.state.serviceSide;
    }
}


/// <summary>
/// Runs the service-return drill: the machine serves and the user scores by winning the point as
/// receiver, in the current target or, with hitAny, anywhere. Each finished point uses an attempt.
/// </summary>
[System.Serializable]
public class PracticeServiceReturnSystem : MonoBehaviour
{
	private MessageBus messageBus;
	private Messenger messenger;
	private Engine engine;
	public List<PracticePlacementNode> nodeList;

    PlayerDeliverySystem playerDeliverySystem;
    public PracticeServiceReturnSystem() {}

	public void init(MessageBus messageBus, Messenger messenger, Engine engine)
	{
		this.messageBus = messageBus;
		this.messenger = messenger;
		this.engine = engine;
	}
	
	public void Start()
	{
        // Unlike the rally drill, delivery is not enabled here. reset, endMatch and the delivery
        // pause during a return control it.
        playerDeliverySystem = GameObject.Find("systems").GetComponent<PlayerDeliverySystem>();

		nodeList = new List<PracticePlacementNode>();

		MatchEvents[] matchGroups = engine.entityParent.GetComponentsInChildren<MatchEvents>();

		for(int i = 0; i < matchGroups.Length; i++)
		{
			Participants participants = matchGroups[i].GetComponent<Participants>();
			UnityComponentWrapper[] components = matchGroups[i].GetComponents<UnityComponentWrapper>();
			Pause pause = matchGroups[i].GetComponent<Pause>();

			PracticePlacement practicePlacement = null;
			PlacementTargetComponent target = null;
			
			if(components[0].component is PracticePlacement)
			{
				practicePlacement = (components[0].component as PracticePlacement);
				target = (components[1].component as PlacementTargetComponent);
			}
			else
			{
				practicePlacement = (components[1].component as PracticePlacement);	
				target = (components[0].component as PlacementTargetComponent);
			}

            if (practicePlacement != null && target != null && typeof(PracticePlacement) != null && participants != null)
            {
                // Setting the net-approach probability to zero keeps the server at the baseline,
                // so every return is played against a server who stays back.
                participants.server.config.netApproachProbability = 0.0f;
                PracticePlacementNode node = new PracticePlacementNode(practicePlacement, participants, matchGroups[i], target, pause);
				nodeList.Add(node);
			}
		}
	}

	public void Update()
	{
		PracticePlacementNode node = null;
		int count = nodeList.Count;
        for (int i = 0; i < count; i++)
		{
			node = nodeList[i];
			if(node.pause.paused || node.placement.matchEnded)
			{
				continue;
			}

			if(node.placement.endMatch)
			{
				endMatch(node, Time.deltaTime);
				continue;                
			}

            // Any point the server wins or any faulted serve simply restarts. Only a receiver win
            // goes through scoring.
            if (node.events.pointWonServer)
            {
                reset(node);
            }
            else if (node.events.pointWonReceiver)
            {
                updateScore(node);
            }
            else if (node.events.serveOut)
            {
                reset(node);
            }
            else if (node.events.serveNetCord || node.events.serveNoSwing)
            {
                reset(node);
            }

            // Runs after the event handlers, so reset sees remainingAttempts before this point has
            // been taken off.
            updateRemainingAttempts(node);
            
			if(node.placement.remainingAttempts <= 0 || node.placement.requiredScore <= node.placement.currentScore)
			{
				// Once the limit is reached, the server's point is finished again on every frame
				// until the match ends.
				disableServer(node);
				if(!node.placement.endMatch)
				{
					// Read as (bounced after a user hit) or (more than one bounce).
					if(node.placement.ballBounced && node.participants.lastHitBy.config.userControlled || node.participants.ball.state.bounces > 1)
					{
						node.placement.endMatch = true;
					}
				}
			}

			node.placement.ballBounced = false;
			node.placement.wasballHit = false;
		}
	}
    private void updateScore(PracticePlacementNode node)
    {
        // Only a point the receiver won with the last shot scores. Any other receiver win just
        // restarts.
        if (node.events.pointWonReceiver && node.participants.lastHitBy == node.participants.receiver)
        {
			bool ok = true;
            // In hitAny mode a receiver win scores with no location check; otherwise the bounce
            // must be inside the current target.
            if(!node.placement.hitAny)
            {
                ok = isCorrectTarget(node);
            }

			if (ok)
            {
                node.placement.currentScore += 1;
                messageBus.incrementPracticeScore.dispatch();
            }
            // Reaching the required score stops serving instead of starting a new point.
            if (node.placement.requiredScore <= node.placement.currentScore)
            {
                disableServer(node);
            }
            else
            { 
                reset(node);
            }
        }
		else
        {
            reset(node);
        }
    }

	private void endMatch(PracticePlacementNode node, double time)
	{
		node.participants.receiver.events.pointFinished = true;
		node.participants.server.events.pointFinished = true;
		node.participants.ball.state.inPlay = false;

        node.placement.showMatchEndAfterTime -= time;
		
		// Waits a full second beyond showMatchEndAfterTime. For example, 2.0 s takes about 3.0 s
		// before matchComplete.
		if(node.placement.showMatchEndAfterTime >= -1.0f)
		{
			return;
		}
        // Both players go back to side -1 and delivery is reset, leaving the drill ready for a
        // fresh start.
        node.participants.player1.state.serviceSide = node.participants.player2.state.serviceSide = -1;
        playerDeliverySystem.reset();
        playerDeliverySystem.enabled = true;
        node.placement.matchEnded = true;
		messageBus.matchComplete.dispatch();
	}

    private void reset(PracticePlacementNode node)
    {
        //If this is the last attempt the return should not change the service side
        if (node.placement.remainingAttempts > 1)
        {
            // A serve the player didn't swing at is replayed from the same side.
            if(!node.events.serveNoSwing)
                changeServiceSide(node);
            playerDeliverySystem.enabled = true;

            messageBus.preparePoint.dispatch();
            messageBus.startPoint.dispatch();
        }
    }

	private void updateRemainingAttempts(PracticePlacementNode node)
	{
        // A hit by the machine side means a return is under way, so new deliveries are held until
        // reset enables them again.
        if (node.placement.wasballHit && !node.participants.lastHitBy.config.userControlled)
        {
            //disable the delivery so it doesn't feed the ball while the return is being played through
            playerDeliverySystem.enabled = false;
        }
  
        // Any finished point, won by either side, uses one attempt.
        if (node.events.pointWonReceiver || node.events.pointWonServer)
        {
            node.placement.wasAttemptDecremented = true;
            node.placement.remainingAttempts -= 1; 
			messageBus.decrementPracticeAttempt.dispatch();
            if (node.placement.remainingAttempts <= 0)
            {
                disableServer(node);
            }
        }
    }

    private void updateQuadrantPlacement(PracticePlacementNode node)
	{
		// Shares the placement drill's scoring, but without the delivery advance. Update does not
		// call it.
		if(node.placement.ballBounced && node.placement.inPlay && node.participants.lastHitBy.config.userControlled)
		{
			if(isCorrectTarget(node))
			{
				node.placement.currentScore += 1;
				messageBus.incrementPracticeScore.dispatch();

				if(node.placement.requiredScore <= node.placement.currentScore)
				{
					disableServer(node);
				}
			}
			else if(node.placement.isConsecutive)
			{
				node.placement.currentScore = 0;
				messageBus.resetPracticeScore.dispatch();
			}		
		}
	}

	private bool isCorrectTarget(PracticePlacementNode node)
	{
		Point3d location = node.placement.bounceLocation;

        bool correct;

        // In hitAny mode the bounce only needs to land in one of the target component's regions.
        if(node.placement.hitAny)
        {
            correct = node.target.isPointInAnyRegion(location);
        }
        else
        {
		    Rect region = PlacementTargetConfig.region(node.target.currentTarget);
		
            // Min and Max accept rectangles with negative width or height, bounds included.
            correct = (location.x >= Mathf.Min(region.x, region.xMax) && location.x <= Mathf.Max(region.x, region.xMax) &&
				       location.y >= Mathf.Min(region.y, region.yMax) && location.y <= Mathf.Max(region.y, region.yMax));
        }
        return correct;
	}

	private bool playerHit(PracticePlacementNode node)
	{
		bool hit = node.placement.wasballHit;
		if(hit)
		{
			hit = node.participants.lastHitBy.config.userControlled;
		}
		return hit;
	}

	private void disableServer(PracticePlacementNode node)
	{
		node.participants.server.events.pointFinished = true;
	}

	private void changeServiceSide(PracticePlacementNode node)
    {
        node.participants.player1.state.serviceSide =
        node.participants.player2.state.serviceSide = -node.participants.player1.state.serviceSide;

        // Switching sides also moves the delivery and the placement target to their next
        // positions.
        playerDeliverySystem.moveToNextTarget();
		node.target.nextTarget();
	}

    /// <summary>
    /// Public entry point that puts every drill back on side -1 and resets the delivery system.
    /// </summary>
    public void reset()
    {
        PracticePlacementNode node = null;
        int count = nodeList.Count;
        for (int i = 0; i < count; i++)
        {
            node = nodeList[i];
            node.participants.player1.state.serviceSide =
            node.participants.player2.state.serviceSide = -1;
        }
        playerDeliverySystem.reset();
    }
}

/// <summary>
/// Runs the serving drills: depending on the required type, it scores points won on serve, "flamer"
/// serves or aces, and counts one attempt per serve hit.
/// </summary>
[System.Serializable]
public class PracticeServiceSystem : MonoBehaviour
{
	private MessageBus messageBus;
	private Messenger messenger;
	private Engine engine;
	public List<PracticeServiceNode> nodeList;
	public PracticeServiceSystem() {}

	public void init(MessageBus messageBus, Messenger messenger, Engine engine)
	{
		this.messageBus = messageBus;
		this.messenger = messenger;
		this.engine = engine;
	}
	
	public void Start()
	{
		nodeList = new List<PracticeServiceNode>();

		MatchEvents[] matchGroups = engine.entityParent.GetComponentsInChildren<MatchEvents>();

		for(int i = 0; i < matchGroups.Length; i++)
		{
			Participants participants = matchGroups[i].GetComponent<Participants>();
			// Serving drills also need the group's PointState, which updateAce reads for the point
			// winner.
			PointState point = matchGroups[i].GetComponent<PointState>();
			UnityComponentWrapper[] components = matchGroups[i].GetComponents<UnityComponentWrapper>();
			PracticeService service = null;
			PlacementTargetComponent target = null;
			
			// The group is expected to carry the service rules and the target as its first two
			// wrappers, in either order.
			if(components[0].component is PracticeService)
			{
				service = (components[0].component as PracticeService);
				target = (components[1].component as PlacementTargetComponent);
			}
			else
			{
				service = (components[1].component as PracticeService);	
				target = (components[0].component as PlacementTargetComponent);
			}

            if (service != null && target != null && point != null && participants != null)
            {
				PracticeServiceNode node = new PracticeServiceNode(service, participants, point, matchGroups[i], target);
                nodeList.Add(node);
			}
		}
	}

	public void Update()
	{
		PracticeServiceNode node = null;
		int count = nodeList.Count;
		// This drill has no pause check; every node is updated each frame.
		for(int i = 0; i < count; i++)
		{
			node = nodeList[i];

			// Exactly one scoring rule runs, chosen by the drill's required type.
			PracticeService.Type type = node.service.requiredType;
			if(type == PracticeService.Type.Serve)
			{
				updateService(node);
			}
			else if(type == PracticeService.Type.Flamer)
			{
				updateFlamer(node);
			}
			else if(type == PracticeService.Type.Ace)
			{
				updateAce(node);
			}

			
			// Attempts are counted after scoring and before the event handlers, so those handlers
			// see the reduced remainingAttempts.
			updateRemainingAttempts(node);
			
			if(node.events.pointWonServer)
            {
                pointWonServer(node);
            }
			else if(node.events.pointWonReceiver)
            {
                pointWonReceiver(node);
			}
			else if(node.events.serveOut)
            {
                processServeOut(node);
			}
			else if(node.events.serveNetCord || node.events.serveNoSwing)
            {
				processServeNetCord(node);
			}
		}
	}

	private void updateRemainingAttempts(PracticeServiceNode node)
	{
		// A serve counts as an attempt when the server hits it while serving and the ball is in
		// play. attemptedServe may also already be set.
		if(node.service.wasBallHit && node.participants.ball.state.inPlay && node.participants.server.state.isServing && node.participants.lastHitBy == node.participants.server)
		{
			node.service.attemptedServe = true;
		}

		if(node.service.attemptedServe)
		{
			node.service.remainingAttempts -= 1; 
			messageBus.decrementPracticeAttempt.dispatch();
			if(node.service.remainingAttempts <= 0)
			{
				// When attempts run out, the forceHitNet message is dispatched.
				messageBus.forceHitNet.dispatch();
			}
		}
		// Both flags are cleared every frame, so each serve hit uses exactly one attempt.
		node.service.attemptedServe = false;
		node.service.wasBallHit = false;
	}
	
	
	private void updateService(PracticeServiceNode node)
	{
		if(node.events.pointWonServer)
		{
			node.service.currentScore += 1;
			messageBus.incrementPracticeScore.dispatch();	
		}
	}
	
	/// <summary>
	/// The flaming flag is consumed each frame; it scores only for a live serve hit by the serving
	/// player.
	/// </summary>
	private void updateFlamer(PracticeServiceNode node)
	{
		if(node.service.flaming && node.participants.ball.state.inPlay && node.participants.server.state.isServing && node.participants.lastHitBy == node.participants.server)
		{
			node.service.currentScore += 1;
			messageBus.incrementPracticeScore.dispatch();
		}
		 node.service.flaming = false;
	}

	private void updateAce(PracticeServiceNode node)
	{
		// An ace also needs the PointState winner flag and the server still to be in the serving
		// state, and it is announced through messenger.
		if(node.events.pointWonServer && node.point.winner && node.participants.server.state.isServing)
		{
			node.service.currentScore += 1;
			messageBus.incrementPracticeScore.dispatch();
			messenger.aceHit.dispatch(node.participants.server.config, node.participants.receiver.config);	
		}
	}

	private void processServeNetCord(PracticeServiceNode node)
	{
		// A net-cord or unswung serve switches sides before the match-end check.
		changeServiceSide(node);
		// The drill finishes as soon as the required score is reached or attempts are used up;
		// otherwise a new point is started.
		if(node.service.requiredScore <= node.service.currentScore || node.service.remainingAttempts <= 0)
		{
			messageBus.matchComplete.dispatch();
		}
		else
		{
			resetPoint(node);
		}
	}

	private void processServeOut(PracticeServiceNode node)
	{
		node.participants.server.state.serveSpeed = 0;
		if(node.service.requiredScore <= node.service.currentScore || node.service.remainingAttempts <= 0)
		{
			messageBus.matchComplete.dispatch();
		}
		else
		{
			if(node.participants.server.state.secondServe)
			{
				node.participants.server.scoreConfig.doubleFaults += 1;
				// A double fault ends the point, so the next serve is a first serve from the other side.
				node.participants.player1.state.secondServe = 
				node.participants.player2.state.secondServe = false;
				changeServiceSide(node);
			}
			else
			{
				// A first-serve fault gives a second serve from the same side, so neither the side
				// nor the target changes.
				node.participants.server.state.secondServe = true;
			}
			resetPoint(node);
		}
	}

	private void pointWonServer(PracticeServiceNode node)
    {
        // Any completed point switches sides and clears second-serve state, so the next serve is a
        // first serve.
        changeServiceSide(node);
		
		node.participants.player1.state.secondServe = 
		node.participants.player2.state.secondServe = false;

        if (node.service.requiredScore <= node.service.currentScore || node.service.remainingAttempts <= 0)
        {
            messageBus.matchComplete.dispatch();
        }
        else
        {
            resetPoint(node);
        }
    }

	private void pointWonReceiver(PracticeServiceNode node)
    {
        changeServiceSide(node);
		
		node.participants.player1.state.secondServe = 
		node.participants.player2.state.secondServe = false;

        if (node.service.requiredScore <= node.service.currentScore || node.service.remainingAttempts <= 0)
        {
            messageBus.matchComplete.dispatch();
        }
        else
        {
            resetPoint(node);
        }
    }

	private void resetPoint(PracticeServiceNode node)
	{
		messageBus.preparePoint.dispatch();
		messageBus.startPoint.dispatch();
		// The target only advances after a side switch, because changeServiceSide is what sets
		// changeTarget. A first-serve fault keeps the same target.
		if(node.service.changeTarget)
		{
			node.target.nextTarget();
			node.service.changeTarget = false;
		}
	}

    
	private void changeServiceSide(PracticeServiceNode node)
	{
        // Both players take the negation of player1's side; for example, 1 becomes -1.
        node.participants.player1.state.serviceSide =
        node.participants.player2.state.serviceSide = -node.participants.player1.state.serviceSide;
		node.service.changeTarget = true;
	}	

    
}
