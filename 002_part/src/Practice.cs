/*
 * Runs a practice tennis session on top of TennisGame. initialise stores the match config and
 * builds the court background creator and message bus, loadEngine creates the entities and then
 * the systems, and start begins play. Two signal hubs are shared. messageBus carries internal
 * events such as pause, resume, replay, matchComplete and exitMatch, which Practice both
 * dispatches and listens to. messenger announces outward events such as matchStarted,
 * matchFinished and courtLoaded. The playing flag gates pause, resume and back-button handling,
 * and dispose tears down the entity and system roots along with every listener.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using System.Linq;
using System.Runtime.CompilerServices;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// A practice match, as opposed to a scored match. Entities are built by PracticeEntityCreator, and
/// the practice system added depends on matchConfig.practiceSystem and the GameModes checks on
/// matchConfig.id.
/// </summary>
[Serializable]
public class Practice : TennisGame
{
	public Engine gameEngine;
	public MessageBus messageBus;
	private App app;
	private UserControl hitControl;
	private tk2dCamera root;
	protected GameObject net;
	protected GameObject court;
	protected GameObject ball;
	protected GameObject bounce;
	protected GameObject flame;
	protected GameObject player;
	protected GameObject opponent;
	protected GameObject match;
	protected GameObject pracometer;
	protected GameObject scoreDisplay;
	protected GameObject pauseButton;
	protected GameObject pauseHeartBeat;
	protected GameObject scordCardEntity;
	protected GameObject systems;
	protected CourtBackgroundCreator bgCreator;
	protected PracticeEntityCreator entityCreator;
	protected GameObject entityGroup;
	public Messenger messenger;
	protected MatchConfig matchConfig;
	protected ScorecardSystem scorecard;
	/// <summary>
	/// Set true by start and restart and false by finishMatch. pause, resume and handleBackButton
	/// branch on it.
	/// </summary>
	private bool playing;
	protected CourtBlurSystem courtBlurSystem;
	/// <summary>
	/// Holds timestamp.now() cast to int. finishMatch casts it back to uint to measure the elapsed
	/// match time.
	/// </summary>
	private int matchStartTime;
	/// <summary>
	/// messenger and gameEngine exist from construction, so their getters work before initialise.
	/// messageBus stays null until createObjects runs.
	/// </summary>
	public Practice() {
		this.messenger = new Messenger();
		this.gameEngine = new Engine();
	}
	/// <summary>
	/// pracometer only exists when matchConfig.pracometer is set, hence its check. The other four
	/// objects are used unchecked, so this must run after createEntities.
	/// </summary>
	public virtual void setVisibleObjectsFortip(bool visible)
	{
		if (this.pracometer)
			this.pracometer.GetComponent<STDisplay>().visible = visible;
		this.player.GetComponent<STDisplay>().visible = visible;
		this.opponent.GetComponent<STDisplay>().visible = visible;
		this.pauseButton.GetComponent<STDisplay>().visible = visible;
		this.scoreDisplay.GetComponent<STDisplay>().visible = visible;
		Debug.Log("setVisibleObjectsFortip");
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
	/// <summary>
	/// GameConfig.init runs before createObjects, so anything built afterwards sees the configured
	/// values.
	/// </summary>
	public virtual void initialise(MatchConfig matchConfig)
	{
		Practice practice;
		practice = this;
		this.matchConfig = matchConfig;
		GameConfig.init(matchConfig);
		practice.createObjects();
	}
	/// <summary>
	/// Builds the background creator and the message bus, then subscribes this instance's handlers.
	/// The bus must exist before createEntities and createSystems, which pass it on.
	/// </summary>
	private void createObjects()
	{
		this.bgCreator = new CourtBackgroundCreator(this.matchConfig.venue);
		this.messageBus = new MessageBus();

        // forfeit dispatches matchComplete, which lands in finishMatch. A forfeited finish then
        // dispatches exitMatch, which lands in exit. All of these run through this one bus.
        this.messageBus.exitMatch.add(new CallableDelegate(exit));
		this.messageBus.forfeitMatch.add(new CallableDelegate(forfeit));
		this.messageBus.matchComplete.add(new CallableDelegate(finishMatch));
		this.messageBus.partialCleanup.add(new CallableDelegate(partialCleanup));
		this.messageBus.replay.add(new CallableDelegate(replay));
		this.messageBus.switchControl.add(new CallableDelegate(switchUserControl));
		// Copies the forfeit dialogue's localPosition, replaces only z with
		// GameDisplayDepths.scoreCard, and writes it back. Vector3 is a struct, so the assignment
		// back is what takes effect. For example, (x, y, 5) becomes (x, y, scoreCard) with x and y
		// unchanged.
		double GameDisplayDepths_scoreCard;
		GameDisplayDepths_scoreCard = GameDisplayDepths.scoreCard;
		Vector3 __temp3Vector3;
		System.Single value;
		value = (System.Single)(GameDisplayDepths_scoreCard);
		Vector3 __temp4;
		Vector3 __ref2 = ((Component)(this.matchConfig.forfeitDialogue)).transform.localPosition;
		__ref2.z = (value);
		__temp4 = (__ref2);
		__temp3Vector3 = (__temp4);
		Vector3 __temp6Vector3;
		Vector3 __ref3 = ((Component)(this.matchConfig.forfeitDialogue)).transform.localPosition;
		__temp6Vector3 = (__temp3Vector3);
		__ref3 = (__temp6Vector3);
		((Component)(this.matchConfig.forfeitDialogue)).transform.localPosition = __ref3;
	}
	public virtual void loadCourt()
	{
		// The handler is registered before createDisplays, so a callback raised during creation is
		// not missed. addOnce limits it to the first notification.
		this.bgCreator.onDisplayCreated.addOnce(new CallableDelegate(onCourtDisplayCreated));
		this.bgCreator.createDisplays();
	}
	/// <summary>
	/// Entities are created before systems. Both read matchConfig and messageBus, so initialise
	/// must come first.
	/// </summary>
	public virtual void loadEngine()
	{
		Practice practice;
		practice = this;
		practice.createEntities(this.matchConfig);
		practice.createSystems();
	}
	public virtual int getMatchStartTime()
	{
		return this.matchStartTime;
	}
	public virtual void setMatchStartTime(int timeStamp)
	{
		this.matchStartTime = timeStamp;
	}
	/// <summary>
	/// Restamps the start time, marks play active, then signals the internal bus before the outward
	/// messenger. replay also calls this to begin another round.
	/// </summary>
	public virtual void start()
	{
		this.matchStartTime = (int)timestamp.now();
		playing = true;
		this.messageBus.startMatch.dispatch();
		this.messenger.matchStarted.dispatch();
	}
	/// <summary>
	/// Unlike start, this first snaps the scorecard and court blur into their paused look and
	/// silences audio at once. It then dispatches restartMatch followed by resume.
	/// </summary>
	public virtual void restart()
	{
		this.matchStartTime = (int)timestamp.now();
		this.playing = true;
		if(this.scorecard)
			this.scorecard.pauseInstantaneously();
		if (this.courtBlurSystem)
			this.courtBlurSystem.blurInstantaneously();
		var audioSystem = this.systems.GetComponent<AudioSystem>() as AudioSystem;
		if (audioSystem)
			audioSystem.muteInstantly();
		this.messageBus.restartMatch.dispatch();
		this.messageBus.resume.dispatch();
		this.messenger.matchStarted.dispatch();
	}
	/// <summary>
	/// The opponent is created with side 1 and the player with side -1. Each Player is then pointed
	/// at the other's entity, so the two must both exist before the cross-link.
	/// </summary>
	protected virtual void createEntities(MatchConfig matchConfig)
	{
		Practice practice;
		practice = this;
		this.entityGroup = new GameObject("entities");
		this.entityCreator = new PracticeEntityCreator(this.messageBus, this.messenger);
		this.ball = this.entityCreator.createBall(this.matchConfig.venue.surface);
		this.bounce = this.entityCreator.createBounceIndicator();
		this.flame = this.entityCreator.createBallFlame(this.ball);
		this.net = this.entityCreator.createNet(this.bgCreator);
		this.opponent = this.entityCreator.createPlayer(this.ball, 1, this.matchConfig.opponent, this.matchConfig.opponentRacquet, this.matchConfig);
		this.player = this.entityCreator.createPlayer(this.ball, -1, this.matchConfig.player, this.matchConfig.playerRacquet, this.matchConfig);
		this.opponent.GetComponent<Player>().opponent.entity = this.player;
		this.player.GetComponent<Player>().opponent.entity = this.opponent;
		HitUserSystem hitUserSystem;
		// Stays null when the player is AI-controlled. That null is then passed to the pause
		// button and the scorecard.
		UserControl userControl = default(UserControl);
		if (this.matchConfig.player.userControlled)
		{
			hitUserSystem = this.player.AddComponent<HitUserSystem>();
			userControl = practice.setUserControl(this.matchConfig.userControlMethod, this.player);
			hitUserSystem.setControl(userControl);
		}
		else 
			this.player.AddComponent<HitAiSystem>();
		this.opponent.AddComponent<HitAiSystem>();
		// Equivalent to isLevel2 combined with either isTiming or isService. Only those level-2
		// drills give the opponent a BallMachine, fed from matchConfig.ballMachine.
		if (GameModes.isTiming(this.matchConfig.id) && GameModes.isLevel2(this.matchConfig.id) || GameModes.isService(this.matchConfig.id) && GameModes.isLevel2(this.matchConfig.id))
		{
			var ballMachine = this.opponent.AddComponent<BallMachine>();
			ballMachine.config = this.matchConfig.ballMachine;
		}
		MonoBehaviour[] npcList;
		int len1;
		// For service drills that are not level 2, every MonoBehaviour on the opponent is disabled
		// except PlayerAnimationSystem and StateTransitionSystem. This includes the HitAiSystem
		// added above. The check compares exact types, so subclasses of those two are disabled
		// too.
		if (GameModes.isService(this.matchConfig.id) && !GameModes.isLevel2(this.matchConfig.id))
		{
			npcList = this.opponent.GetComponents<MonoBehaviour>();
			for (len1 = 0; len1 < npcList.Length; len1++)
				if ((UnityRuntimeServices.GetTypeOf(npcList[len1]) != typeof(PlayerAnimationSystem)) && (UnityRuntimeServices.GetTypeOf(npcList[len1]) != typeof(StateTransitionSystem)))
					npcList[len1].enabled = false;
		}
		this.pauseHeartBeat = this.entityCreator.createPauseButtonHeartbeat();
		this.match = this.entityCreator.createMatch(this.matchConfig, this.player, this.opponent, true, this.ball, this.bgCreator);
		this.court = this.entityCreator.createCourt(this.bgCreator);
		var courtBlur = this.entityCreator.createCourtBlur(this.bgCreator);
		// The blur system is kept in a field so pause and restart can call blurInstantaneously
		// directly.
		courtBlurSystem = courtBlur.AddComponent<CourtBlurSystem>();
		courtBlurSystem.setMessageBus(this.messageBus);

		if (this.matchConfig.pracometer)
		{
			this.pracometer = this.entityCreator.createPracometer(this.player);
			this.pracometer.transform.parent = this.entityGroup.transform;
		}
		GameObject umpire;
		umpire = this.entityCreator.createUmpire(this.matchConfig);
		this.pauseButton = this.entityCreator.createPauseButton(null, userControl);
		this.scoreDisplay = this.entityCreator.createPracticeDisplay(this.matchConfig);
		this.scordCardEntity = this.entityCreator.createScorecard(this.matchConfig, this.pauseButton.GetComponent<STDisplay>(), this.pauseHeartBeat.GetComponent<PauseButtonHeartbeat>());
		// The scorecard system is given both hubs and the possibly null user control.
		this.scorecard = this.scordCardEntity.AddComponent<ScorecardSystem>();
		this.scorecard.setMessageBus(this.messageBus);
		this.scorecard.setMessenger(this.messenger);
		this.scorecard.setControl(userControl);
		GameObject placementTarget;
		placementTarget = this.entityCreator.createPlacementTarget(this.matchConfig);
		// Everything is parented under entityGroup so the single Destroy in dispose removes all
		// entities. The engine's entityParent points at the same transform.
		this.player.transform.parent = this.entityGroup.transform;
		this.ball.transform.parent = this.entityGroup.transform;
		this.flame.transform.parent = this.entityGroup.transform;
		this.bounce.transform.parent = this.entityGroup.transform;
		this.net.transform.parent = this.entityGroup.transform;
		this.opponent.transform.parent = this.entityGroup.transform;
		this.player.transform.parent = this.entityGroup.transform;
		this.court.transform.parent = this.entityGroup.transform;
		courtBlur.transform.parent = this.entityGroup.transform;
		this.match.transform.parent = this.entityGroup.transform;
		this.scoreDisplay.transform.parent = this.entityGroup.transform;
		umpire.transform.parent = this.entityGroup.transform;
		this.pauseHeartBeat.transform.parent = this.entityGroup.transform;
		this.pauseButton.transform.parent = this.entityGroup.transform;
		this.scordCardEntity.transform.parent = this.entityGroup.transform;
		placementTarget.transform.parent = this.entityGroup.transform;
		this.gameEngine.entityParent = this.entityGroup.transform;
		// The session starts with the players, pause button, score display and any pracometer
		// hidden.
		this.setVisibleObjectsFortip(false);
	}
	/// <summary>
	/// Mouse and trackpad both get UserMouseControl, keyboard gets UserKeyboardControl, and any
	/// other value gets UserTouchControl. The result is kept in hitControl so dispose can detach
	/// it.
	/// </summary>
	protected UserControl setUserControl(int type, GameObject go)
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
	/// <summary>
	/// All systems are components of one "systems" GameObject. This lets removeAllSystems destroy
	/// them in one call, and lets pause, resume and restart find AudioSystem by GetComponent.
	/// </summary>
	protected virtual void createSystems()
	{
		NetHitSystem netHitSystem;
		BallPhysicsSystem ballPhysicsSystem;
		RunningSystem runningSystem;
		StateTransitionSystem stateTransitionSystem;
		UpdatePlaySystem updatePlaySystem;
		MatchSystem matchSystem;
		FlameTrailSystem flameTrailSystem;
		RenderSystem renderSystem;
		PracticeDisplaySystem practiceDisplaySystem;
		OverlayTextSystem overlayTextSystem;
		PracticeRallySystem practiceRallySystem;
		PlayerDeliverySystem playerDeliverySystem;
		PlayerDeliverySystem playerDeliverySystem2;
		PracticeTimingSystem practiceTimingSystem;
		PracticeServiceReturnSystem practiceServiceReturnSystem;
		PracticeServiceSystem practiceServiceSystem;
		PlacementTargetDisplaySystem placementTargetDisplaySystem;
		PlacementTargetDisplaySystem placementTargetDisplaySystem2;
		PracticePlacementSystem practicePlacementSystem;

		this.systems = new GameObject("systems");
		netHitSystem = this.systems.AddComponent<NetHitSystem>();
		netHitSystem.init("setRunTargetWaiting", string.Empty, this.messageBus, this.gameEngine);
		ballPhysicsSystem = this.systems.AddComponent<BallPhysicsSystem>();
		ballPhysicsSystem.init(this.messageBus, this.gameEngine);
		runningSystem = this.systems.AddComponent<RunningSystem>();
		runningSystem.init(this.gameEngine);
		stateTransitionSystem = this.systems.AddComponent<StateTransitionSystem>();
		stateTransitionSystem.init(this.gameEngine);
		updatePlaySystem = this.systems.AddComponent<UpdatePlaySystem>();
		updatePlaySystem.init(this.messageBus, this.gameEngine);
		AudioSystem audioSystem = this.systems.AddComponent<AudioSystem>();
		audioSystem.init(this.gameEngine);
		audioSystem.SetInitialVolume(this.matchConfig.initialVolume);
		// The audio system follows the bus: pause fades out, resume fades in, and soundOff and
		// soundOn mute and unmute.
		this.messageBus.pause.add(new CallableDelegate(audioSystem.fadeOutDefault));
		this.messageBus.resume.add(new CallableDelegate(audioSystem.fadeInDefault));
		this.messageBus.soundOff.add(new CallableDelegate(audioSystem.mute));
		this.messageBus.soundOn.add(new CallableDelegate(audioSystem.unMute));
		matchSystem = this.systems.AddComponent<MatchSystem>();
		matchSystem.init(this.messageBus, this.gameEngine);
		flameTrailSystem = this.systems.AddComponent<FlameTrailSystem>();
		flameTrailSystem.init(this.gameEngine);
		renderSystem = this.systems.AddComponent<RenderSystem>();
		renderSystem.init(this.gameEngine);
		practiceDisplaySystem = this.systems.AddComponent<PracticeDisplaySystem>();
		practiceDisplaySystem.init(this.gameEngine);
		overlayTextSystem = this.systems.AddComponent<OverlayTextSystem>();
		overlayTextSystem.init(this.matchConfig.venue.french, this.gameEngine);
		// Selects the drill logic by string. Any other value, including an empty one, adds no
		// practice system.
		switch (this.matchConfig.practiceSystem) 
		{
		    case "Timing":
		        // Level-2 timing runs a rally with a delivery system instead of the plain timing
		        // system.
		        if (GameModes.isLevel2(this.matchConfig.id))
		        {
		            practiceRallySystem = this.systems.AddComponent<PracticeRallySystem>();
		            practiceRallySystem.init(this.messageBus, this.messenger, this.gameEngine);
		            playerDeliverySystem = this.systems.AddComponent<PlayerDeliverySystem>();
		            playerDeliverySystem.init("setRunTargetWaiting", string.Empty, this.messageBus, this.gameEngine);
		        }
		        else
		        {
		            practiceTimingSystem = this.systems.AddComponent<PracticeTimingSystem>();
		            practiceTimingSystem.init(this.messageBus, this.messenger, this.gameEngine);
		        }
		        break;
		    case "Service":
		        // Level-2 service uses the return system, which resets on replay. It also adds a
		        // delivery system whose advanced flag comes from isAdvanced2, and a placement
		        // target display unless the mode is novice level 2.
		        if (GameModes.isLevel2(this.matchConfig.id))
		        {
		            practiceServiceReturnSystem = this.systems.AddComponent<PracticeServiceReturnSystem>();
		            practiceServiceReturnSystem.init(this.messageBus, this.messenger, this.gameEngine);
		            this.messageBus.replay.add(new CallableDelegate(practiceServiceReturnSystem.reset));
		            var isAdvanced = false;
		            if(GameModes.isAdvanced2(this.matchConfig.id))
		            	isAdvanced = true;
		            playerDeliverySystem2 = this.systems.AddComponent<PlayerDeliverySystem>();
		            playerDeliverySystem2.init("setRunTargetWaiting", string.Empty, this.messageBus, this.gameEngine, isAdvanced, false);
		            if (!GameModes.isNovice2(this.matchConfig.id))
		            {
		                placementTargetDisplaySystem2 = this.systems.AddComponent<PlacementTargetDisplaySystem>();
		                placementTargetDisplaySystem2.init(this.gameEngine);
		            }
		        }
		        else
		        {
		            // Non-level-2 service always shows the placement target display.
		            practiceServiceSystem = this.systems.AddComponent<PracticeServiceSystem>();
		            practiceServiceSystem.init(this.messageBus, this.messenger, this.gameEngine);
		            placementTargetDisplaySystem = this.systems.AddComponent<PlacementTargetDisplaySystem>();
		            placementTargetDisplaySystem.init(this.gameEngine);
		        }
		        break;
		    case "Placement":
		        practicePlacementSystem = this.systems.AddComponent<PracticePlacementSystem>();
		        practicePlacementSystem.init(this.messageBus, this.messenger, this.gameEngine);
		        break;
		    default:
		        break;
		}
	}
	/// <summary>
	/// Snapping and dispatching happen only while playing. The pause dispatch starts the default
	/// fade-out through the audio subscription. Audio is then muted instantly even when not
	/// playing.
	/// </summary>
	public virtual void pause()
	{
		if (this.playing)
		{
			if(this.scorecard)
				this.scorecard.pauseInstantaneously();
			if (this.courtBlurSystem)
				this.courtBlurSystem.blurInstantaneously();
			this.messageBus.pause.dispatch();
		}
		var audioSystem = this.systems.GetComponent<AudioSystem>() as AudioSystem;
		if (audioSystem)
			audioSystem.muteInstantly();
	}
	/// <summary>
	/// Only acts when playing is false, as after finishMatch. While playing it does nothing.
	/// </summary>
	public virtual void resume()
	{
		if (!this.playing)
		{
			var audioSystem = this.systems.GetComponent<AudioSystem>() as AudioSystem;
			if (audioSystem)
				audioSystem.fadeInDefault();
		}
	}
	/// <summary>
	/// Reached through matchComplete. It hides the HUD, stores the score with the time elapsed
	/// since matchStartTime, announces the won and forfeit flags, and then starts the finish
	/// system.
	/// </summary>
	public virtual void finishMatch()
	{
		this.playing = false;
		if (this.pauseButton)
			this.pauseButton.GetComponent<STDisplay>().visible = false;
		if (this.pauseHeartBeat)
			this.pauseHeartBeat.SetActive(false);
		if (this.scoreDisplay)
			this.scoreDisplay.SetActive(false);
		this.matchConfig.postMatchScoreHandler.storeScore(this.matchConfig, null, null, null, null, timestamp.timeSpanElapsedSince((uint)(this.matchStartTime)));
		this.messenger.matchFinished.dispatch(this.matchConfig.finishComponent.won, this.matchConfig.finishComponent.forfeit);
		this.startFinishSystem(this.matchConfig);
	}
	/// <summary>
	/// A forfeit skips the finish screen and dispatches exitMatch, which reaches exit. Otherwise
	/// the finish data is attached to the match entity, and the configured finish system type is
	/// added to systems. AddComponentIfNotAdded reuses both on later rounds.
	/// </summary>
	public virtual void startFinishSystem(MatchConfig matchConfig)
	{
		if (matchConfig.finishComponent.forfeit)
		{
			this.messageBus.exitMatch.dispatch();
		}
		else
		{
			(STUtils.AddComponentIfNotAdded(this.match, typeof(FinishComponentWrapper)) as FinishComponentWrapper).finish = matchConfig.finishComponent;
			var finishTrainingSystem = STUtils.AddComponentIfNotAdded(this.systems, matchConfig.finishSystem) as FinishTrainingSystem;
			finishTrainingSystem.init(this.messageBus);
		}
	}
	/// <summary>
	/// True only when the player has strictly more sets. Equal sets, such as 1 to 1, give false.
	/// </summary>
	public virtual bool hasPlayerWon()
	{
        return (((this.player.GetComponent<Score>() as Score).sets > (this.opponent.GetComponent<Score>() as Score).sets));
	}
	public virtual void exit()
	{
		// Reports the same set comparison as hasPlayerWon, along with the forfeit flag.
		this.messenger.exitMatch.dispatch(((this.player.GetComponent<Score>() as Score).sets > (this.opponent.GetComponent<Score>() as Score).sets), this.matchConfig.finishComponent.forfeit);
	}
	/// <summary>
	/// The flag is set before matchComplete is dispatched, so finishMatch and then
	/// startFinishSystem see a forfeit and route to exitMatch.
	/// </summary>
	public virtual void forfeit()
	{
		this.matchConfig.finishComponent.forfeit = true;
		this.messenger.matchForfeit.dispatch();
		this.messageBus.matchComplete.dispatch();
	}
	/// <summary>
	/// Reverses the HUD hiding from finishMatch, and resets the finish and practice components. It
	/// expects the FinishTrainingSystem added by startFinishSystem, which it disposes and disables.
	/// The HUD is reset to maxAttempts before a new round starts.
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
		FinishTrainingSystem finishTrainingSystem;
		finishTrainingSystem = this.systems.GetComponent<FinishTrainingSystem>();
		finishTrainingSystem.dispose();
		finishTrainingSystem.enabled = false;
		this.matchConfig.practiceComponent.reset();
		PracticeHud practiceHud = this.scoreDisplay.GetComponentInChildren<PracticeHud>();
		practiceHud.reset(this.matchConfig.practiceComponent.maxAttempts);
		this.start();
	}
	private void partialCleanup()
	{
	}
	/// <summary>
	/// Returns early when createSystems never ran. Otherwise audio fades over 0.2 and pause is
	/// dispatched so listeners stop.
	/// </summary>
	public virtual void prepareToHide()
	{
		if (this.systems == null)
			return;
		var audioSystem = this.systems.GetComponent<AudioSystem>() as AudioSystem;
		if (audioSystem)
			audioSystem.fadeOut(0.2f);
		this.messageBus.pause.dispatch();
	}
	/// <summary>
	/// Teardown order: entity root, all listeners on both hubs, background creator, the systems
	/// object, the sound object found by name along with the Sound instance, and finally the entity
	/// creator and the user control.
	/// </summary>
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

		var soundObj = GameObject.Find("StickTennisSound");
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
	/// <summary>
	/// Ignored unless playing. When not paused, the back button pauses. When already paused, it
	/// cancels an open forfeit dialogue or otherwise removes the scorecard.
	/// </summary>
	public virtual void handleBackButton()
	{
		if (this.playing)
		{
			this.messageBus.backButton.dispatch();
			var pauseComponent = this.match.GetComponent<Pause>();
			if(pauseComponent.paused)
			{
				var scordCard = this.scordCardEntity.GetComponent<Scorecard>();
				if (scordCard.forfeitDialogue && scordCard.forfeitDialogue.gameObject.active)
					scordCard.forfeitCancelled = true;
				else	
					scordCard.container.removeScorecard();
			}
			else
				this.pause();
		}
	}
	/// <summary>
	/// Destroying the shared GameObject removes every system component added in createSystems and
	/// startFinishSystem.
	/// </summary>
	public virtual void removeAllSystems()
	{
		UnityEngine.Object.Destroy(this.systems);
	}
	/// <summary>
	/// Listeners receive the background creator on success and null on failure, so they must check
	/// for null.
	/// </summary>
	internal void onCourtDisplayCreated(bool courtCreated)
	{
		 if (courtCreated)
			 this.messenger.courtLoaded.dispatch(this.bgCreator);
		 else
			 this.messenger.courtLoaded.dispatch(null);
	}
}
