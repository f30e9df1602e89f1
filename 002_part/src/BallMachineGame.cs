using System;
using UnityEngine;

/// <summary>
/// The TennisGame of the ball-machine drills: the timing drills below level 2 and every placement
/// drill (GameViewBase.createTennisGame). The player faces a ball machine instead of an opponent:
/// PracticeEntityCreator.createBallMachine stands it at the far baseline, feeding the deliveries
/// of matchConfig.ballMachine, and the BallMachine systems drive it (BallMachineStateTransition
/// loads and launches each ball, BallMachineDelivery aims it, BallMachinePlay swaps the hitter,
/// BallMachineAnimation turns the machine). PracticeTimingSystem or PracticePlacementSystem
/// scores the player's returns and ends the drill. Built like Practice.
/// </summary>
[Serializable]
public class BallMachineGame : TennisGame
{
	public Engine gameEngine;
	public MessageBus messageBus;
	private UserControl hitControl;
	private GameObject net;
	private GameObject court;
	private GameObject ball;
	private GameObject bounce;
	private GameObject flame;
	private GameObject player;
	private GameObject ballMachine;
	private GameObject match;
	private GameObject pracometer;
	private GameObject scoreDisplay;
	private GameObject pauseButton;
	private GameObject pauseHeartBeat;
	private GameObject scordCardEntity;
	private GameObject placementTarget;
	private GameObject systems;
	private CourtBackgroundCreator bgCreator;
	private PracticeEntityCreator entityCreator;
	private GameObject entityGroup;
	public Messenger messenger;
	private MatchConfig matchConfig;
	private ScorecardSystem scorecard;
	private bool playing;
	private CourtBlurSystem courtBlurSystem;
	private int matchStartTime;

	public BallMachineGame()
	{
		this.messenger = new Messenger();
		this.gameEngine = new Engine();
	}

	/// <summary>
	/// Hides the player, the machine and the displays while the drill tip is up, and shows them
	/// again when it is gone.
	/// </summary>
	public virtual void setVisibleObjectsFortip(bool visible)
	{
		// The pracometer exists only when the config asks for it.
		if (this.pracometer)
			this.pracometer.GetComponent<STDisplay>().visible = visible;
		this.player.GetComponent<STDisplay>().visible = visible;
		this.ballMachine.GetComponent<STDisplay>().visible = visible;
		this.pauseButton.GetComponent<STDisplay>().visible = visible;
		this.scoreDisplay.GetComponent<STDisplay>().visible = visible;
	}

	public virtual MessageBus getMessageBus()
	{
		return this.messageBus;
	}

	public virtual Messenger getMessenger()
	{
		return this.messenger;
	}

	public virtual Engine getEngine()
	{
		return this.gameEngine;
	}

	public virtual void initialise(MatchConfig matchConfig)
	{
		this.matchConfig = matchConfig;
		GameConfig.init(matchConfig);
		this.createObjects();
	}

	private void createObjects()
	{
		this.bgCreator = new CourtBackgroundCreator(this.matchConfig.venue);
		this.messageBus = new MessageBus();
		this.messageBus.exitMatch.add(exit);
		this.messageBus.forfeitMatch.add(forfeit);
		this.messageBus.matchComplete.add(finishMatch);
		this.messageBus.partialCleanup.add(partialCleanup);
		this.messageBus.replay.add(replay);
		this.messageBus.switchControl.add((Action<int>)switchUserControl);
		// The forfeit dialogue keeps its x and y and takes the score card depth as its z, so it
		// draws at the score card's layer.
		Vector3 position = this.matchConfig.forfeitDialogue.transform.localPosition;
		position.z = (float)GameDisplayDepths.scoreCard;
		this.matchConfig.forfeitDialogue.transform.localPosition = position;
	}

	public virtual void loadCourt()
	{
		// addOnce means only the first display-created result is forwarded as courtLoaded.
		this.bgCreator.onDisplayCreated.addOnce((Action<bool>)onCourtDisplayCreated);
		this.bgCreator.createDisplays();
	}

	public virtual void loadEngine()
	{
		this.createEntities(this.matchConfig);
		this.createSystems();
	}

	public virtual int getMatchStartTime()
	{
		return this.matchStartTime;
	}

	public virtual void setMatchStartTime(int timeStamp)
	{
		this.matchStartTime = timeStamp;
	}

	public virtual void start()
	{
		this.matchStartTime = (int)timestamp.now();
		this.playing = true;
		this.messageBus.startMatch.dispatch();
		this.messenger.matchStarted.dispatch();
	}

	public virtual void restart()
	{
		this.matchStartTime = (int)timestamp.now();
		this.playing = true;
		// The score card and court blur take their paused look at once, with no animation.
		if (this.scorecard)
			this.scorecard.pauseInstantaneously();
		if (this.courtBlurSystem)
			this.courtBlurSystem.blurInstantaneously();
		AudioSystem audioSystem = this.systems.GetComponent<AudioSystem>();
		if (audioSystem)
			audioSystem.muteInstantly();
		this.messageBus.restartMatch.dispatch();
		this.messageBus.resume.dispatch();
		this.messenger.matchStarted.dispatch();
	}

	private void createEntities(MatchConfig matchConfig)
	{
		this.entityGroup = new GameObject("entities");
		this.entityCreator = new PracticeEntityCreator(this.messageBus, this.messenger);
		this.ball = this.entityCreator.createBall(matchConfig.venue.surface);
		this.bounce = this.entityCreator.createBounceIndicator();
		this.flame = this.entityCreator.createBallFlame(this.ball);
		this.net = this.entityCreator.createNet(this.bgCreator);
		this.player = this.entityCreator.createPlayer(this.ball, -1, matchConfig.player, matchConfig.playerRacquet, matchConfig);
		// The machine takes the opponent's place: it is player 2, it stands on court side 1 and
		// its config is matchConfig.opponent.
		this.ballMachine = this.entityCreator.createBallMachine(this.ball, matchConfig);
		this.ballMachine.GetComponent<Player>().opponent.entity = this.player;
		this.player.GetComponent<Player>().opponent.entity = this.ballMachine;
		UserControl userControl = null;
		// Only a user-controlled player gets a hit control; otherwise userControl stays null and is
		// passed on as null to the pause button and score card.
		if (matchConfig.player.userControlled)
		{
			HitUserSystem hitUserSystem = this.player.AddComponent<HitUserSystem>();
			userControl = this.setUserControl(matchConfig.userControlMethod, this.player);
			hitUserSystem.setControl(userControl);
		}
		else
			this.player.AddComponent<HitAiSystem>();
		this.pauseHeartBeat = this.entityCreator.createPauseButtonHeartbeat();
		// PracticeEntityCreator makes the machine the server for these drills, whatever is passed
		// here.
		this.match = this.entityCreator.createMatch(matchConfig, this.player, this.ballMachine, false, this.ball, this.bgCreator);
		this.court = this.entityCreator.createCourt(this.bgCreator);
		GameObject courtBlur = this.entityCreator.createCourtBlur(this.bgCreator);
		this.courtBlurSystem = courtBlur.AddComponent<CourtBlurSystem>();
		this.courtBlurSystem.setMessageBus(this.messageBus);
		if (matchConfig.pracometer)
		{
			this.pracometer = this.entityCreator.createPracometer(this.player);
			this.pracometer.transform.parent = this.entityGroup.transform;
		}
		GameObject umpire = this.entityCreator.createUmpire(matchConfig);
		this.pauseButton = this.entityCreator.createPauseButton(null, userControl);
		this.scoreDisplay = this.entityCreator.createPracticeDisplay(matchConfig);
		this.scordCardEntity = this.entityCreator.createScorecard(matchConfig, this.pauseButton.GetComponent<STDisplay>(), this.pauseHeartBeat.GetComponent<PauseButtonHeartbeat>());
		this.scorecard = this.scordCardEntity.AddComponent<ScorecardSystem>();
		this.scorecard.setMessageBus(this.messageBus);
		this.scorecard.setMessenger(this.messenger);
		this.scorecard.setControl(userControl);
		// Timing drills below level 2 have no targets; the target display needs them.
		if (matchConfig.placementTarget != null)
		{
			this.placementTarget = this.entityCreator.createPlacementTarget(matchConfig);
			this.placementTarget.transform.parent = this.entityGroup.transform;
		}
		this.player.transform.parent = this.entityGroup.transform;
		this.ballMachine.transform.parent = this.entityGroup.transform;
		this.ball.transform.parent = this.entityGroup.transform;
		this.flame.transform.parent = this.entityGroup.transform;
		this.bounce.transform.parent = this.entityGroup.transform;
		this.net.transform.parent = this.entityGroup.transform;
		this.court.transform.parent = this.entityGroup.transform;
		courtBlur.transform.parent = this.entityGroup.transform;
		this.match.transform.parent = this.entityGroup.transform;
		this.scoreDisplay.transform.parent = this.entityGroup.transform;
		umpire.transform.parent = this.entityGroup.transform;
		this.pauseHeartBeat.transform.parent = this.entityGroup.transform;
		this.pauseButton.transform.parent = this.entityGroup.transform;
		this.scordCardEntity.transform.parent = this.entityGroup.transform;
		// The engine parents anything it creates under the same group, so one Destroy of
		// entityGroup in dispose removes them all.
		this.gameEngine.entityParent = this.entityGroup.transform;
		// The player, machine, pause button, score display and pracometer stay hidden until the
		// drill tip is gone.
		this.setVisibleObjectsFortip(false);
	}

	/// <summary>
	/// Mouse and trackpad share the mouse control; any other type falls back to touch.
	/// </summary>
	private UserControl setUserControl(int type, GameObject go)
	{
		if (type == UserControlOptions.mouse)
			this.hitControl = go.AddComponent<UserMouseControl>();
		else if (type == UserControlOptions.trackpad)
			this.hitControl = go.AddComponent<UserMouseControl>();
		else if (type == UserControlOptions.keyboard)
			this.hitControl = go.AddComponent<UserKeyboardControl>();
		else
			this.hitControl = go.AddComponent<UserTouchControl>();
		return this.hitControl;
	}

	private void switchUserControl(int type)
	{
	}

	private void createSystems()
	{
		this.systems = new GameObject("systems");
		// The player's strokes. The machine has no racquet or animation, so this system leaves it
		// to the delivery system.
		this.systems.AddComponent<HitSystem>().init("setRunTargetWaiting", string.Empty, this.messageBus, this.gameEngine);
		// The machine's turn: the ball is loaded and reset before the delivery system gives it its
		// velocity in the same frame, so this one comes first.
		this.systems.AddComponent<BallMachineStateTransitionSystem>().init(this.messageBus, this.gameEngine);
		this.systems.AddComponent<BallMachineDeliverySystem>().init("hitBall", "hitBall", this.messageBus, this.gameEngine);
		this.systems.AddComponent<BallPhysicsSystem>().init(this.messageBus, this.gameEngine);
		this.systems.AddComponent<RunningSystem>().init(this.gameEngine);
		this.systems.AddComponent<StateTransitionSystem>().init(this.gameEngine);
		this.systems.AddComponent<BallMachinePlaySystem>().init(this.messageBus, this.gameEngine);
		this.systems.AddComponent<BallMachineAnimationSystem>().init(this.gameEngine);
		AudioSystem audioSystem = this.systems.AddComponent<AudioSystem>();
		audioSystem.init(this.gameEngine);
		audioSystem.SetInitialVolume(this.matchConfig.initialVolume);
		// Pause and resume fade the sound, soundOff and soundOn mute it: the two pairs are
		// independent.
		this.messageBus.pause.add(audioSystem.fadeOutDefault);
		this.messageBus.resume.add(audioSystem.fadeInDefault);
		this.messageBus.soundOff.add(audioSystem.mute);
		this.messageBus.soundOn.add(audioSystem.unMute);
		this.systems.AddComponent<MatchSystem>().init(this.messageBus, this.gameEngine);
		this.systems.AddComponent<FlameTrailSystem>().init(this.gameEngine);
		this.systems.AddComponent<RenderSystem>().init(this.gameEngine);
		this.systems.AddComponent<PracticeDisplaySystem>().init(this.gameEngine);
		this.systems.AddComponent<OverlayTextSystem>().init(this.matchConfig.venue.french, this.gameEngine);
		// The drill: timing scores well-timed returns, placement scores returns that land in the
		// current target.
		switch (this.matchConfig.practiceSystem)
		{
			case "Timing":
				this.systems.AddComponent<PracticeTimingSystem>().init(this.messageBus, this.messenger, this.gameEngine);
				break;
			case "Placement":
				this.systems.AddComponent<PracticePlacementSystem>().init(this.messageBus, this.messenger, this.gameEngine);
				this.systems.AddComponent<PlacementTargetDisplaySystem>().init(this.gameEngine);
				break;
			default:
				break;
		}
	}

	public virtual void pause()
	{
		// A drill that is not playing, such as one already finished, skips the blur and the pause
		// message but still mutes.
		if (this.playing)
		{
			if (this.scorecard)
				this.scorecard.pauseInstantaneously();
			if (this.courtBlurSystem)
				this.courtBlurSystem.blurInstantaneously();
			this.messageBus.pause.dispatch();
		}
		if (this.systems == null)
			return;
		AudioSystem audioSystem = this.systems.GetComponent<AudioSystem>();
		if (audioSystem)
			audioSystem.muteInstantly();
	}

	public virtual void resume()
	{
		// Only fades the sound back in when play has stopped; a running drill resumes through the
		// resume message.
		if (!this.playing && this.systems != null)
		{
			AudioSystem audioSystem = this.systems.GetComponent<AudioSystem>();
			if (audioSystem)
				audioSystem.fadeInDefault();
		}
	}

	public virtual void finishMatch()
	{
		this.playing = false;
		if (this.pauseButton)
			this.pauseButton.GetComponent<STDisplay>().visible = false;
		if (this.pauseHeartBeat)
			this.pauseHeartBeat.SetActive(false);
		if (this.scoreDisplay)
			this.scoreDisplay.SetActive(false);
		// Drills keep no match score, so the score handler gets the config and the elapsed time.
		this.matchConfig.postMatchScoreHandler.storeScore(this.matchConfig, null, null, null, null, timestamp.timeSpanElapsedSince((uint)this.matchStartTime));
		this.messenger.matchFinished.dispatch(this.matchConfig.finishComponent.won, this.matchConfig.finishComponent.forfeit);
		this.startFinishSystem(this.matchConfig);
	}

	public virtual void startFinishSystem(MatchConfig matchConfig)
	{
		// A forfeit skips the finish screen and exits at once.
		if (matchConfig.finishComponent.forfeit)
		{
			this.messageBus.exitMatch.dispatch();
		}
		else
		{
			(STUtils.AddComponentIfNotAdded(this.match, typeof(FinishComponentWrapper)) as FinishComponentWrapper).finish = matchConfig.finishComponent;
			FinishTrainingSystem finishTrainingSystem = STUtils.AddComponentIfNotAdded(this.systems, matchConfig.finishSystem) as FinishTrainingSystem;
			finishTrainingSystem.init(this.messageBus);
		}
	}

	/// <summary>
	/// A drill is won by reaching its required score, which the finish component records.
	/// </summary>
	public virtual bool hasPlayerWon()
	{
		return this.matchConfig.finishComponent.won;
	}

	public virtual void exit()
	{
		this.messenger.exitMatch.dispatch(this.hasPlayerWon(), this.matchConfig.finishComponent.forfeit);
	}

	public virtual void forfeit()
	{
		// The forfeit flag must be set before matchComplete, because finishMatch reads it to choose
		// between exiting and the finish screen.
		this.matchConfig.finishComponent.forfeit = true;
		this.messenger.matchForfeit.dispatch();
		this.messageBus.matchComplete.dispatch();
	}

	/// <summary>
	/// Plays the drill again from the finish screen: the displays come back, the drill and finish
	/// state are reset (the machine and the targets reset themselves on the same message) and the
	/// drill starts over.
	/// </summary>
	private void replay()
	{
		if (this.pauseButton)
			this.pauseButton.GetComponent<STDisplay>().visible = true;
		if (this.pauseHeartBeat)
			this.pauseHeartBeat.SetActive(true);
		if (this.scoreDisplay)
			this.scoreDisplay.SetActive(true);
		this.matchConfig.finishComponent.reset();
		FinishTrainingSystem finishTrainingSystem = this.systems.GetComponent<FinishTrainingSystem>();
		if (finishTrainingSystem)
		{
			finishTrainingSystem.dispose();
			finishTrainingSystem.enabled = false;
		}
		this.matchConfig.practiceComponent.reset();
		PracticeHud practiceHud = this.scoreDisplay.GetComponentInChildren<PracticeHud>();
		practiceHud.reset(this.matchConfig.practiceComponent.maxAttempts);
		this.start();
	}

	private void partialCleanup()
	{
	}

	public virtual void prepareToHide()
	{
		// Returns early when the systems were never created, for instance before loadEngine.
		if (this.systems == null)
			return;
		AudioSystem audioSystem = this.systems.GetComponent<AudioSystem>();
		if (audioSystem)
			audioSystem.fadeOut(0.2f);
		this.messageBus.pause.dispatch();
	}

	public virtual void dispose()
	{
		if (this.entityGroup)
		{
			UnityEngine.Object.Destroy(this.entityGroup);
			this.entityGroup = null;
		}
		this.messageBus.removeAll();
		this.messenger.removeAll();
		if (this.bgCreator != null)
		{
			this.bgCreator.onDisplayCreated.removeAll();
			this.bgCreator.dispose();
			this.bgCreator = null;
		}
		this.removeAllSystems();
		GameObject soundObj = GameObject.Find("StickTennisSound");
		if (soundObj)
		{
			Sound.Instance().dispose();
			UnityEngine.Object.Destroy(soundObj);
		}
		if (this.entityCreator != null)
			this.entityCreator.disposeAll();
		if (this.hitControl != null)
			this.hitControl.detach();
	}

	public virtual void handleBackButton()
	{
		// Does nothing once the drill has finished. While playing, back closes the forfeit
		// dialogue or the score card when paused, and pauses otherwise.
		if (this.playing)
		{
			this.messageBus.backButton.dispatch();
			Pause pauseComponent = this.match.GetComponent<Pause>();
			if (pauseComponent.paused)
			{
				Scorecard scordCard = this.scordCardEntity.GetComponent<Scorecard>();
				if (scordCard.forfeitDialogue && scordCard.forfeitDialogue.gameObject.active)
					scordCard.forfeitCancelled = true;
				else
					scordCard.container.removeScorecard();
			}
			else
				this.pause();
		}
	}

	public virtual void removeAllSystems()
	{
		UnityEngine.Object.Destroy(this.systems);
	}

	internal void onCourtDisplayCreated(bool courtCreated)
	{
		// A failed court load is reported as courtLoaded with null.
		if (courtCreated)
			this.messenger.courtLoaded.dispatch(this.bgCreator);
		else
			this.messenger.courtLoaded.dispatch(null);
	}
}
