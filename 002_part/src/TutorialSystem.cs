using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Steps the tutorial match through its lessons: toss, serve, return a ball, play a drop shot,
/// then the end. At each lesson it freezes play (messageBus.pause), shows the TutorialState
/// overlay with the instruction (and the swipe animation for the strokes), and waits until the
/// player's UserControl would toss or hit; then it hides the overlay and lets play go on, so
/// HitUserSystem takes that same input. The returns to wait for are the fixed shots of
/// TutorialHitSystem (2 and 4, struck by the opponent). When the point is over (stopPoint makes
/// TutorialState.pointComplete start the end countdown) it shows the end message and, on the next
/// tap, dispatches exitMatch. Tutorial adds it to its "systems" object.
/// </summary>
[Serializable]
public class TutorialSystem : MonoBehaviour
{
	/// <summary>
	/// HitUser.nextAction values, as HitUserSystem sets them.
	/// </summary>
	private const int tossAction = 1;
	private const int serveAction = 2;
	private const int swingAction = 3;

	/// <summary>
	/// TutorialHitSystem's shots struck by the opponent: the return of the serve and the ball to
	/// play the drop shot from.
	/// </summary>
	private const int firstReturnShot = 2;
	private const int secondReturnShot = 4;

	private MessageBus messageBus;
	private UserControl hitControl;
	private Engine engine;
	private TutorialHitSystem hitSystem;
	private bool frozen;
	public List<TutorialNode> nodeList;

	public TutorialSystem() : base()
	{
		this.nodeList = new List<TutorialNode>();
	}

	/// <summary>
	/// hitControl is the player's input; it is null when the player is not user-controlled, and
	/// then no lesson is shown and only the end is waited for.
	/// </summary>
	public virtual void init(MessageBus messageBus, UserControl hitControl, Engine engine)
	{
		this.messageBus = messageBus;
		this.hitControl = hitControl;
		this.engine = engine;
	}

	public virtual void Start()
	{
		this.hitSystem = gameObject.GetComponent<TutorialHitSystem>();
		TutorialState[] tutorials = (engine.entityParent as Component).GetComponentsInChildren<TutorialState>();
		for (int i = 0; i < tutorials.Length; i++)
		{
			TutorialState tutorial = tutorials[i];
			Match match = tutorial.GetComponent<Match>();
			PointState point = tutorial.GetComponent<PointState>();
			Participants participants = tutorial.GetComponent<Participants>();
			MatchEvents events = tutorial.GetComponent<MatchEvents>();
			Audio audio = tutorial.GetComponent<Audio>();
			MatchConfigComponent config = tutorial.GetComponent<MatchConfigComponent>();
			if (match && point && participants && events && audio && config)
			{
				nodeList.Add(new TutorialNode(tutorial, match, point, participants, events, audio, config.matchConfig));
				// The first lesson waits for the serve to be ready.
				tutorial.showToss = this.hitControl != null;
			}
		}
	}

	public virtual void Update()
	{
		double time = Time.deltaTime;
		for (int i = 0; i < nodeList.Count; i++)
		{
			updateTutorial(nodeList[i], time);
		}
	}

	private void updateTutorial(TutorialNode node, double time)
	{
		TutorialState tutorial = node.tutorial;

		// The point is over: whatever lesson was pending is dropped, and the end message comes up
		// once the countdown set by pointComplete has run out.
		if (tutorial.showEnd)
		{
			clearLessons(tutorial);
			tutorial.countdown -= time;
			if (tutorial.countdown <= 0)
			{
				tutorial.showEnd = false;
				tutorial.testExit = true;
				show(tutorial, "tutorialEnd", "tipTap", false);
			}
			return;
		}
		if (tutorial.testExit)
		{
			if (hitControl == null || input())
			{
				tutorial.testExit = false;
				hide(tutorial);
				messageBus.exitMatch.dispatch();
			}
			return;
		}
		if (hitControl == null) return;

		HitUser hitUser = node.participants.player1.entity.GetComponent<HitUser>();
		Ball ball = node.participants.ball.state;

		if (tutorial.showToss)
		{
			// HitUserSystem has taken the serve start and now waits for the toss.
			if (hitUser.nextAction == tossAction)
			{
				tutorial.showToss = false;
				tutorial.testToss = true;
				show(tutorial, "tutorialToss", "tipTap", false);
			}
		}
		else if (tutorial.testToss)
		{
			if (input())
			{
				tutorial.testToss = false;
				hide(tutorial);
				tutorial.shouldServe = true;
			}
		}
		else if (tutorial.shouldServe)
		{
			// The ball is released and at the top of the toss.
			if (hitUser.nextAction == serveAction && ball.inPlay && ball.velocity.z <= 0)
			{
				tutorial.shouldServe = false;
				tutorial.testServe = true;
				show(tutorial, "tutorialServe", "tutorialSwipe", true);
			}
		}
		else if (tutorial.testServe)
		{
			if (input())
			{
				tutorial.testServe = false;
				hide(tutorial);
				tutorial.preHit = true;
			}
		}
		else if (tutorial.preHit)
		{
			if (returned(node, hitUser, firstReturnShot))
			{
				tutorial.preHit = false;
				tutorial.shouldHit = true;
			}
		}
		else if (tutorial.shouldHit)
		{
			tutorial.shouldHit = false;
			tutorial.testHit = true;
			show(tutorial, "tutorialHit", "tutorialSwipe", true);
		}
		else if (tutorial.testHit)
		{
			if (input())
			{
				tutorial.testHit = false;
				hide(tutorial);
				tutorial.preDrop = true;
			}
		}
		else if (tutorial.preDrop)
		{
			if (returned(node, hitUser, secondReturnShot))
			{
				tutorial.preDrop = false;
				tutorial.shouldDrop = true;
			}
		}
		else if (tutorial.shouldDrop)
		{
			tutorial.shouldDrop = false;
			tutorial.testDrop = true;
			show(tutorial, "tutorialDrop", "tutorialSwipeDown", true);
		}
		else if (tutorial.testDrop)
		{
			// After the drop shot the point plays out; its end brings up showEnd.
			if (input())
			{
				tutorial.testDrop = false;
				hide(tutorial);
			}
		}
	}

	/// <summary>
	/// The opponent has struck the given tutorial shot, the ball has bounced on the player's half
	/// and the player is set to swing at it.
	/// </summary>
	private bool returned(TutorialNode node, HitUser hitUser, int shot)
	{
		return hitSystem != null && hitSystem.shot >= shot
			&& node.participants.lastHitBy == node.participants.player2
			&& node.participants.ball.state.bounces >= 1
			&& hitUser.nextAction == swingAction;
	}

	/// <summary>
	/// Peeks at the input without taking it, so HitUserSystem still sees it once play goes on.
	/// </summary>
	private bool input()
	{
		return hitControl.wouldHit() || hitControl.wouldToss();
	}

	private void clearLessons(TutorialState tutorial)
	{
		if (tutorial.testToss || tutorial.testServe || tutorial.testHit || tutorial.testDrop) hide(tutorial);
		tutorial.showToss = false;
		tutorial.testToss = false;
		tutorial.shouldServe = false;
		tutorial.testServe = false;
		tutorial.preHit = false;
		tutorial.shouldHit = false;
		tutorial.testHit = false;
		tutorial.preDrop = false;
		tutorial.shouldDrop = false;
		tutorial.testDrop = false;
	}

	/// <summary>
	/// Freezes play and shows the overlay with the lesson's message and the action to do; the
	/// swipe animation shows for strokes only. Input gathered before is dropped, so only a new
	/// tap or swipe continues.
	/// </summary>
	private void show(TutorialState tutorial, string message, string instruction, bool swipe)
	{
		if (tutorial.panel)
		{
			string text = StringsStore.Get(message);
			if (tutorial.panel.message) tutorial.panel.message.text = text;
			if (tutorial.panel.messageb) tutorial.panel.messageb.text = text;
			if (tutorial.panel.instruction) tutorial.panel.instruction.Text = StringsStore.Get(instruction);
		}
		if (tutorial.swipe) tutorial.swipe.gameObject.SetActive(swipe);
		if (tutorial.overlay) tutorial.overlay.SetActive(true);
		if (hitControl != null) hitControl.reset();
		if (!frozen)
		{
			frozen = true;
			messageBus.pause.dispatch();
		}
	}

	private void hide(TutorialState tutorial)
	{
		if (tutorial.overlay) tutorial.overlay.SetActive(false);
		if (frozen)
		{
			frozen = false;
			messageBus.resume.dispatch();
		}
	}
}
