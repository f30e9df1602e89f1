/*
 * Holds the match's named signals in one object so game parts can raise and listen for events such
 * as bounces, hits, score updates, point and match stages, practice counters, pause, sound and
 * control switches. The constructor creates every signal once and gives each its argument types.
 * removeAll calls removeAll on each of them. Listeners are attached through a signal's add method,
 * as the tutorial creator does with stopPoint. Senders and receivers must therefore share the same
 * MessageBus instance to reach each other.
 */
using System;

[System.Serializable]
public  class MessageBus
{
	/// <summary>
	/// Carries a Point3d, an int and a bool for each bounce. The constructor's type list fixes this
	/// order, so raisers and listeners have to agree with it.
	/// </summary>
	public Signal3 bounce; 
	public Signal0 hitNet; 
	public Signal0 hitNetAndOver; 
	public Signal0 outOfBounds; 
	public Signal1 hitBall; 
	public Signal0 missBall;  
	public Signal1 notifyMessage;  
	/// <summary>
	/// Three arguments in the order int, int, bool, as declared in the constructor.
	/// </summary>
	public Signal3 notifyScore;
	public Signal1 notifyDeuces; 

	public Signal0 serveLost;

	public Signal0 preparePoint;
	public Signal0 startPoint;
	public Signal0 stopPoint;
	public Signal0 pointComplete;
	public Signal0 gameComplete;


	public Signal0 startMatch; 
	public Signal0 restartMatch;
	public Signal0 matchComplete;
	public Signal0 showMatchOver;
	public Signal0 partialCleanup;
	public Signal0 exitMatch; 
	public Signal0 forfeitMatch; 
	public Signal0 practiceComplete;
	public Signal0 forceHitNet; 
	public Signal0 incrementPracticeScore; 
	public Signal0 resetPracticeScore;
	public Signal0 decrementPracticeAttempt; 
	public Signal0 replay; 
	public Signal0 pause; 
	public Signal0 resume;
	public Signal0 blurCourt;
	public Signal0 unBlurCourt;

	/// <summary>
	/// Takes one bool argument, while changeEndsNow below takes none.
	/// </summary>
	public Signal1 changeEnds; 
	public Signal0 changeEndsNow; 
	public Signal0 showScorecard; 
	public Signal0 hideScorecardComplete;
	public Signal0 togglePause;
	public Signal0 backButton;
	
	public Signal0 soundOff;
	public Signal0 soundOn;
	
	/// <summary>
	/// Takes one int argument, matching the int carried by the Messenger's switchedControl signal.
	/// </summary>
	public Signal1 switchControl;

	/// <summary>
	/// Each SignalN is given exactly N argument types here. A new field that is not created here
	/// stays null, and removeAll would then throw a NullReferenceException on it.
	/// </summary>
	public MessageBus ()
	{
		this.bounce = new Signal3 (typeof(Point3d), typeof(int), typeof(bool));
		this.hitNet = new Signal0 ();
		this.hitNetAndOver = new Signal0 ();
		this.outOfBounds = new Signal0 ();
		this.hitBall = new Signal1 (typeof(bool));
		this.missBall = new Signal0 ();
		this.notifyMessage = new Signal1 (typeof(string));
		this.notifyScore = new Signal3 (typeof(int), typeof(int), typeof(bool));
		this.notifyDeuces = new Signal1 (typeof(int));
		this.serveLost = new Signal0 ();
		this.preparePoint = new Signal0 ();
		this.startPoint = new Signal0 ();
		this.stopPoint = new Signal0 ();
		this.pointComplete = new Signal0 ();
		this.gameComplete = new Signal0 ();
		this.startMatch = new Signal0 ();
		this.restartMatch = new Signal0 ();
		this.matchComplete = new Signal0 ();
		this.showMatchOver = new Signal0 ();
		this.partialCleanup = new Signal0 ();
		this.exitMatch = new Signal0 ();
		this.forfeitMatch = new Signal0 ();
		this.practiceComplete = new Signal0 ();
		this.forceHitNet = new Signal0 ();
		this.incrementPracticeScore = new Signal0 ();
		this.resetPracticeScore = new Signal0 ();
		this.decrementPracticeAttempt = new Signal0 ();
		this.replay = new Signal0 ();
		this.pause = new Signal0 ();
		this.resume = new Signal0 ();
		this.blurCourt = new Signal0 ();
		this.unBlurCourt = new Signal0 ();
		this.changeEnds = new Signal1 (typeof(bool));
		this.changeEndsNow = new Signal0 ();
		this.showScorecard = new Signal0 ();
		this.hideScorecardComplete = new Signal0 ();
		this.togglePause = new Signal0 ();
		this.backButton = new Signal0 ();
		this.soundOff = new Signal0 ();
		this.soundOn = new Signal0 ();
		this.switchControl = new Signal1 (typeof(int));
	}

	/// <summary>
	/// Covers all 41 signals, in a different order from the constructor; the order has no effect. A
	/// subclass overriding this should call the base version so that no signal is left out.
	/// </summary>
	public virtual void removeAll ()
	{
		this.bounce.removeAll ();
		this.hitNet.removeAll ();
		this.hitNetAndOver.removeAll ();
		this.outOfBounds.removeAll ();
		this.hitBall.removeAll ();
		this.missBall.removeAll ();
		this.notifyMessage.removeAll ();
		this.notifyScore.removeAll ();
		this.notifyDeuces.removeAll ();
		this.serveLost.removeAll ();
		this.preparePoint.removeAll ();
		this.startPoint.removeAll ();
		this.stopPoint.removeAll ();
		this.pointComplete.removeAll ();
		this.gameComplete.removeAll ();
		this.startMatch.removeAll ();
		this.restartMatch.removeAll ();
		this.matchComplete.removeAll ();
		this.showMatchOver.removeAll ();
		this.partialCleanup.removeAll ();
		this.exitMatch.removeAll ();
		this.forfeitMatch.removeAll ();
		this.pause.removeAll ();
		this.resume.removeAll ();
		this.practiceComplete.removeAll ();
		this.forceHitNet.removeAll ();
		this.incrementPracticeScore.removeAll ();
		this.resetPracticeScore.removeAll ();
		this.decrementPracticeAttempt.removeAll ();
		this.replay.removeAll ();
		this.blurCourt.removeAll ();
		this.unBlurCourt.removeAll ();
		this.changeEnds.removeAll ();
		this.changeEndsNow.removeAll ();
		this.showScorecard.removeAll ();
		this.hideScorecardComplete.removeAll ();
		this.togglePause.removeAll ();
		this.backButton.removeAll ();
		this.soundOff.removeAll ();
		this.soundOn.removeAll ();
		this.switchControl.removeAll ();
	}
}
