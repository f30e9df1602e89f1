/*
 * Groups a second set of signals that announce outcomes beyond the rally itself: exiting or
 * forfeiting a match, volume changes, aces and winners, score changes, match start and finish,
 * scorecard visibility and court loading. It works the same way as MessageBus: the constructor
 * builds each signal with its argument types, and removeAll covers all fourteen.
 */
using System;

[System.Serializable]
public class Messenger
{
	public Signal2 exitMatch; 
	public Signal0 matchForfeit; 
	public Signal1 matchForfeitDialogue; 
	public Signal1 changedVolume; 
	public Signal2 aceHit; 
	public Signal2 winnerHit; 
	public Signal0 resuming; 
	public Signal1 switchedControl;
	public Signal0 scoreChanged;
	public Signal0 matchStarted; 
	public Signal2 matchFinished; 
	public Signal0 scorecardShowing;
	public Signal0 scorecardHiding;
	public Signal1 courtLoaded;

	public Messenger ()
	{
		this.exitMatch = new Signal2 (typeof(bool), typeof(bool));
		this.matchForfeit = new Signal0 ();
		this.matchForfeitDialogue = new Signal1 (typeof(bool));
		this.changedVolume = new Signal1 (typeof(double));
		// Ace and winner signals both pass two PlayerConfig values. Only the sender and listener
		// decide what each position means, not this class.
		this.aceHit = new Signal2 (typeof(PlayerConfig), typeof(PlayerConfig));
		this.winnerHit = new Signal2 (typeof(PlayerConfig), typeof(PlayerConfig));
		this.resuming = new Signal0 ();
		this.switchedControl = new Signal1 (typeof(int));
		this.scoreChanged = new Signal0 ();
		this.matchStarted = new Signal0 ();
		this.matchFinished = new Signal2 (typeof(bool), typeof(bool));
		this.scorecardShowing = new Signal0 ();
		this.scorecardHiding = new Signal0 ();
		// Passes the CourtBackgroundCreator that was loaded.
		this.courtLoaded = new Signal1 (typeof(CourtBackgroundCreator));
	}

	public virtual void removeAll ()
	{
		this.exitMatch.removeAll ();
		this.matchForfeit.removeAll ();
		this.matchForfeitDialogue.removeAll ();
		this.changedVolume.removeAll ();
		this.aceHit.removeAll ();
		this.winnerHit.removeAll ();
		this.resuming.removeAll ();
		this.switchedControl.removeAll ();
		this.scoreChanged.removeAll ();
		this.matchStarted.removeAll ();
		this.matchFinished.removeAll ();
		this.scorecardShowing.removeAll ();
		this.scorecardHiding.removeAll ();
		this.courtLoaded.removeAll ();
	}
}
