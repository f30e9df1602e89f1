/*
 * Runs the whole life of one tennis match scene, from setup through play to teardown. initialise
 * stores the MatchConfig and creates messageBus and bgCreator, wiring bus signals to the exit,
 * forfeit, finish and cleanup handlers. loadCourt then builds the court displays and reports
 * through messenger.courtLoaded, and loadEngine creates the entities and the component systems,
 * which all share messageBus, messenger and gameEngine. start, pause, restart and handleBackButton
 * drive play through the playing flag and bus signals, and finishMatch records the result and
 * attaches the configured finish system. partialCleanup and dispose destroy what was built, so
 * initialise must come before every other call.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;

[Serializable()]
public class Tennis : TennisGame
{
	/// <summary>
	/// Created in the constructor; createEntities later sets its entityParent to the entity group's
	/// transform, and every system is initialised with it.
	/// </summary>
	public Engine gameEngine;

	/// <summary>
	/// Internal signal bus, created in createObjects, so it is null until initialise has run;
	/// dispose clears all of its subscribers.
	/// </summary>
	public MessageBus messageBus;

	private App app;

	/// <summary>
	/// Set only by setUserControl, so it stays null when the player is AI-controlled; dispose
	/// detaches it when present.
	/// </summary>
	private UserControl hitControl;

	private GameObject net;

	private GameObject court;

	private GameObject ball;

	private GameObject bounce;

	private GameObject flame;

	private GameObject player;

	private GameObject opponent;

	private GameObject match;

	private GameObject pracometer;

	private GameObject pauseButton;

	private GameObject pauseHeartBeat;

	private GameObject scoreboard;

	private GameObject scordCardEntity;

	private GameObject umpire;

	/// <summary>
	/// Holds every system component. pause, resume, restart and prepareToHide look up the
	/// AudioSystem on it, so they need loadEngine to have run.
	/// </summary>
	private GameObject systems;

	private CourtBackgroundCreator bgCreator;

	private EntityCreator entityCreator;

	/// <summary>
	/// Parent for every entity transform, so destroying it in dispose also destroys the entities
	/// still attached to it.
	/// </summary>
	private GameObject entityGroup;
	
	private GameObject courtBlurGo;

	/// <summary>
	/// Outward-facing signals such as matchStarted, courtLoaded, matchFinished and exitMatch; the
	/// bus above is the internal channel.
	/// </summary>
	public Messenger messenger;

	private MatchConfig matchConfig;

	private ScorecardSystem scorecard;

	/// <summary>
	/// True from start or restart until finishMatch; pause and handleBackButton act only while it
	/// is set.
	/// </summary>
	private bool playing;

	private CourtBlurSystem courtBlurSystem;
	
	internal readonly Signal1 _courtObjectCreated = new Signal1(typeof(CourtBackgroundCreator));
	
	internal readonly Signal0 _objectsCreated = new Signal0();

	/// <summary>
	/// Stamped by start from timestamp.now and cast to uint in finishMatch to work out the elapsed
	/// match time.
	/// </summary>
	private int matchStartTime;

	/// <summary>
	/// Copied from the player's Score in finishMatch and compared against opponentSets in exit.
	/// </summary>
	private int playerSets;

	private int opponentSets;

	/// <summary>
	/// messageBus is not made here but in createObjects, so signal access before initialise finds
	/// null.
	/// </summary>
	public Tennis()
	{
		messenger = new Messenger();
		app = App.Instance();
		gameEngine = new Engine();
	}

	public virtual Signal1 getCourtObjectCreated()
	{
		return _courtObjectCreated;
	}

	public virtual Signal0 getObjectsCreated()
	{
		return _objectsCreated;
	}

	public virtual MessageBus getMessageBus()
	{
		return messageBus;
	}

	public virtual Messenger getMessenger()
	{
		return messenger;
	}

	public virtual Engine getEngine()
	{
		return gameEngine;
	}

	/// <summary>
	/// GameConfig.init runs before createObjects, so the config is set before the bus and the court
	/// background creator are built from matchConfig.venue.
	/// </summary>
	public virtual void initialise(MatchConfig matchConfig)
	{
		Tennis tennis = this;
		this.matchConfig = matchConfig;
		GameConfig.init(matchConfig);
		tennis.createObjects();
	}

	/// <summary>
	/// matchComplete is routed to finishMatch, so forfeit, winMatch and loseMatch all end the match
	/// by dispatching that signal, not by calling finishMatch directly.
	/// </summary>
	private void createObjects()
	{
		messageBus = new MessageBus();
		((SignalBase)messageBus.exitMatch).add(new ActionCallable(this.exit));
		((SignalBase)messageBus.forfeitMatch).add(new ActionCallable(this.forfeit));
		((SignalBase)messageBus.matchComplete).add(new ActionCallable(this.finishMatch));
		((SignalBase)messageBus.partialCleanup).add(new ActionCallable(this.partialCleanup));
		((SignalBase)messageBus.switchControl).add(new ActionCallable<int>(switchUserControl));
		bgCreator = new CourtBackgroundCreator(matchConfig.venue);
	}

	/// <summary>
	/// The handler is added with addOnce, so it runs only on the first onDisplayCreated. It is
	/// added before createDisplays, so a dispatch made during that call is still received.
	/// </summary>
	public virtual void loadCourt()
	{
		ActionCallable<bool> val = new ActionCallable<bool>(this.onCourtCreated);
		((SignalBase)bgCreator.onDisplayCreated).addOnce(val);
		bgCreator.createDisplays();
	}

	/// <summary>
	/// initTestButtons runs last, after the entities exist, because winMatch and loseMatch read the
	/// player and opponent components.
	/// </summary>
	public virtual void loadEngine()
	{
		Tennis tennis = this;
		tennis.createEntities(matchConfig);
		tennis.createSystems();
		tennis.initTestButtons();
	}

	public virtual int getMatchStartTime()
	{
		return matchStartTime;
	}

	public virtual void setMatchStartTime(int timeStamp)
	{
		matchStartTime = timeStamp;
	}

	/// <summary>
	/// The start time is recorded before anything is dispatched, and finishMatch later reports the
	/// span elapsed since it.
	/// </summary>
	public virtual void start()
	{
		int num = (int)timestamp.now();
		matchStartTime = num;
		playing = true;
		messageBus.startMatch.dispatch();
		messenger.matchStarted.dispatch();
	}

	/// <summary>
	/// Does the same instant scorecard pause, blur and mute as pause, but regardless of playing.
	/// restartMatch is then followed at once by pause, so the restarted match begins in the paused
	/// state.
	/// </summary>
	public virtual void restart()
	{
		playing = true;
		if ((bool)(UnityEngine.Object)scorecard)
		{
			scorecard.pauseInstantaneously();
		}
		if ((bool)(UnityEngine.Object)courtBlurSystem)
		{
			courtBlurSystem.blurInstantaneously();
		}
		AudioSystem audioSystem = systems.GetComponent<AudioSystem>() as AudioSystem;
		if ((bool)(UnityEngine.Object)audioSystem)
		{
			audioSystem.muteInstantly();
		}
		messageBus.restartMatch.dispatch();
		messageBus.pause.dispatch();
		messenger.matchStarted.dispatch();
	}

	/// <summary>
	/// Order matters here. The ball comes first because the flame and both players take it, and the
	/// players are linked as each other's opponent only once both exist. The pause button,
	/// heartbeat and match Participants must exist before the scorecard that takes them. The
	/// opponent is created with side 1 and the player with -1.
	/// </summary>
	private void createEntities(MatchConfig matchConfig)
	{
		Tennis tennis = this;
		entityGroup = new GameObject("entities");
		entityCreator = new EntityCreator(messageBus, messenger);
		ball = this.entityCreator.createBall(matchConfig.venue.surface);
		bounce = this.entityCreator.createBounceIndicator();
		flame = entityCreator.createBallFlame(ball);
		net = entityCreator.createNet(bgCreator);
		opponent = entityCreator.createPlayer(ball, 1, matchConfig.opponent, matchConfig.opponentRacquet, matchConfig);
		player = entityCreator.createPlayer(ball, -1, matchConfig.player, matchConfig.playerRacquet, matchConfig);
		opponent.GetComponent<Player>().opponent.entity = player;
		player.GetComponent<Player>().opponent.entity = opponent;
		HitUserSystem hitUserSystem;
		// Stays null when the player is AI-controlled, and that null is what the pause button and
		// scorecard receive.
		UserControl userControl = default(UserControl);
		if (matchConfig.player.userControlled)
		{
			hitUserSystem = player.AddComponent<HitUserSystem>();
			userControl = tennis.setUserControl(matchConfig.userControlMethod, player);
			hitUserSystem.setControl(userControl);
		}
		else
		{
			player.AddComponent<HitAiSystem>();
		}
		opponent.AddComponent<HitAiSystem>();
		match = entityCreator.createMatch(matchConfig, player, opponent, true, ball, bgCreator);
		court = entityCreator.createCourt(bgCreator);
		pauseHeartBeat = entityCreator.createPauseButtonHeartbeat();
		pauseButton = entityCreator.createPauseButton(null, userControl);
		scordCardEntity = entityCreator.createScorecard(matchConfig, ((pauseButton.GetComponent<STDisplay>() as STDisplay)), ((pauseHeartBeat.GetComponent<PauseButtonHeartbeat>() as PauseButtonHeartbeat)), ((match.GetComponent<Participants>() as Participants)));
		scorecard = scordCardEntity.AddComponent<ScorecardSystem>();
		((ScorecardSystem)scorecard).setMessageBus(messageBus);
		((ScorecardSystem)scorecard).setMessenger(messenger);
		((ScorecardSystem)scorecard).setControl(userControl);
		scoreboard = entityCreator.createScoreboard(match, matchConfig);
		courtBlurGo = entityCreator.createCourtBlur(bgCreator);
		courtBlurSystem = courtBlurGo.AddComponent<CourtBlurSystem>();
		((CourtBlurSystem)courtBlurSystem).setMessageBus(this.messageBus);
		if (matchConfig.pracometer)
		{
			pracometer = entityCreator.createPracometer(player);
			(pracometer.transform as Transform).parent = (entityGroup.transform as Transform);
		}
		umpire = entityCreator.createUmpire(matchConfig);
		(player.transform as Transform).parent = (entityGroup.transform as Transform);
		(ball.transform as Transform).parent = (entityGroup.transform as Transform);
		(flame.transform as Transform).parent = (entityGroup.transform as Transform);
		(bounce.transform as Transform).parent = (entityGroup.transform as Transform);
		(net.transform as Transform).parent = (entityGroup.transform as Transform);
		(opponent.transform as Transform).parent = (entityGroup.transform as Transform);
		(player.transform as Transform).parent = (entityGroup.transform as Transform);
		(court.transform as Transform).parent = (entityGroup.transform as Transform);
		(courtBlurGo.transform as Transform).parent = (entityGroup.transform as Transform);
		(scordCardEntity.transform as Transform).parent = (entityGroup.transform as Transform);
		(pauseButton.transform as Transform).parent = (entityGroup.transform as Transform);
		(match.transform as Transform).parent = (entityGroup.transform as Transform);
		(umpire.transform as Transform).parent = (entityGroup.transform as Transform);
		(pauseHeartBeat.transform as Transform).parent = (entityGroup.transform as Transform);
		(scoreboard.transform as Transform).parent = (entityGroup.transform as Transform);
		// Every entity created above is moved under entityGroup, and the engine is given that same
		// transform as its entity parent.
		gameEngine.entityParent = (entityGroup.transform as Transform);
	}

	/// <summary>
	/// Maps the control option to a component on the given object: mouse and trackpad both give
	/// UserMouseControl, keyboard gives UserKeyboardControl, and any other value gives
	/// UserTouchControl.
	/// </summary>
	private UserControl setUserControl(int type, GameObject go)
	{
		int num = type;
		if (num == UserControlOptions.mouse)
		{
			hitControl = go.AddComponent<UserMouseControl>();
		}
		else if (num == UserControlOptions.trackpad)
		{
			hitControl = go.AddComponent<UserMouseControl>();
		}
		else if (num == UserControlOptions.keyboard)
		{
			hitControl = go.AddComponent<UserKeyboardControl>();
		}
		else
		{
			hitControl = go.AddComponent<UserTouchControl>();
		}
		return hitControl;
	}

	private void switchUserControl(int type)
	{
	}

	/// <summary>
	/// Each system is a component on one new "systems" object and is initialised with the shared
	/// engine, and most also with the bus.
	/// </summary>
	private void createSystems()
	{
		systems = new GameObject("systems");
		((ScoreKeeperSystem)systems.AddComponent<ScoreKeeperSystem>()).init(messageBus, messenger, gameEngine);
		((HitSystem)systems.AddComponent<HitSystem>()).init("setRunTargetWaiting", string.Empty, messageBus, gameEngine);
		systems.AddComponent<BallPhysicsSystem>().init(this.messageBus, this.gameEngine);
		(systems.AddComponent<StateTransitionSystem>() as StateTransitionSystem).init(this.gameEngine);
		((UpdatePlaySystem)systems.AddComponent<UpdatePlaySystem>()).init(this.messageBus, this.gameEngine);
		// The AudioSystem is subscribed to the bus so that pause and resume fade it out and in,
		// and soundOff and soundOn mute and unmute it.
		AudioSystem audioSystem = ((AudioSystem)systems.AddComponent<AudioSystem>());
		((AudioSystem)audioSystem).init(this.gameEngine);
		((AudioSystem)audioSystem).SetInitialVolume(matchConfig.initialVolume);
		((SignalBase)messageBus.pause).add(new ActionCallable(audioSystem.fadeOutDefault));
		((SignalBase)messageBus.resume).add(new ActionCallable(audioSystem.fadeInDefault));
		((SignalBase)messageBus.soundOff).add(new ActionCallable(audioSystem.mute));
		((SignalBase)messageBus.soundOn).add(new ActionCallable(audioSystem.unMute));
		((MatchSystem)systems.AddComponent<MatchSystem>()).init(this.messageBus, this.gameEngine);
		((RunningSystem)systems.AddComponent<RunningSystem>()).init(this.gameEngine);
		ScoreboardSystem scoreboardSystem = ((ScoreboardSystem)systems.AddComponent<ScoreboardSystem>());
		((ScoreboardSystem)scoreboardSystem).init(this.messageBus, this.gameEngine);
		((FlameTrailSystem)systems.AddComponent<FlameTrailSystem>()).init(this.gameEngine);
		((OverlayTextSystem)systems.AddComponent<OverlayTextSystem>()).init(matchConfig.venue.french, this.gameEngine);
		((RenderSystem)systems.AddComponent<RenderSystem>()).init(this.gameEngine);
	}

	/// <summary>
	/// Does nothing unless playing. Otherwise it announces the press on the bus, then either pauses
	/// a running match or, when already paused, cancels an open forfeit dialogue or else removes
	/// the scorecard.
	/// </summary>
	public virtual void handleBackButton()
	{
		if (playing)
		{
			messageBus.backButton.dispatch();
			Pause matchPause = (Pause)(object)match.GetComponent<Pause>();
			if (matchPause.paused)
			{
				Scorecard scorecard = (Scorecard)(object)scordCardEntity.GetComponent<Scorecard>();
				// The forfeit dialogue counts as open only when it exists and its GameObject is
				// active.
				if ((bool)(UnityEngine.Object)scorecard.forfeitDialogue && scorecard.forfeitDialogue.gameObject.active)
				{
					scorecard.forfeitCancelled = true;
				}
				else
				{
					scorecard.container.removeScorecard();
				}
			}
			else
			{
				pause();
			}
		}
	}

	/// <summary>
	/// The scorecard pause, blur and pause signal happen only while playing, but the instant mute
	/// happens in every case.
	/// </summary>
	public virtual void pause()
	{
		if (playing)
		{
			if ((bool)(UnityEngine.Object)scorecard)
			{
				scorecard.pauseInstantaneously();
			}
			if ((bool)(UnityEngine.Object)courtBlurSystem)
			{
				courtBlurSystem.blurInstantaneously();
			}
			messageBus.pause.dispatch();
		}
		AudioSystem audioSystem = systems.GetComponent<AudioSystem>() as AudioSystem;
		if ((bool)(UnityEngine.Object)audioSystem)
		{
			audioSystem.muteInstantly();
		}
	}

	/// <summary>
	/// Only fades the audio back in, and only when playing is false; it neither dispatches resume
	/// nor changes the flag.
	/// </summary>
	public virtual void resume()
	{
		if (!playing)
		{
			AudioSystem audioSystem = systems.GetComponent<AudioSystem>() as AudioSystem;
			if ((bool)(UnityEngine.Object)audioSystem)
			{
				audioSystem.fadeInDefault();
			}
		}
	}

	/// <summary>
	/// Reached through the matchComplete bus signal. It clears playing first, so back-button and
	/// pause handling stop doing anything afterwards.
	/// </summary>
	public virtual void finishMatch()
	{
		playing = false;
		// The elapsed time is taken from the matchStartTime that start recorded.
		matchConfig.postMatchScoreHandler.storeScore(matchConfig, player.GetComponent<ScoreConfig>(), opponent.GetComponent<ScoreConfig>(), player.GetComponent<Score>(), opponent.GetComponent<Score>(), timestamp.timeSpanElapsedSince((uint)this.matchStartTime));
		// Set counts are copied at the finish, before any exit, because partialCleanup destroys the
		// player and opponent objects; exit() compares these copies, not the live Score components.
		playerSets = (player.GetComponent<Score>() as Score).sets;
		opponentSets = (opponent.GetComponent<Score>() as Score).sets;
		startFinishSystem(this.matchConfig);
		this.messenger.matchFinished.dispatch(matchConfig.finishComponent.won, matchConfig.finishComponent.forfeit);
		// A forfeited training match skips the finish screen and goes straight to exitMatch, which
		// calls exit. Every other finish hides the pause button and heartbeat.
		if (UnityRuntimeServices.GetTypeOf((object)matchConfig.finishComponent) == typeof(FinishTraining) && matchConfig.finishComponent.forfeit)
		{
			messageBus.exitMatch.dispatch();
		}
		else
		{
			if ((bool)pauseButton)
			{
				((pauseButton.GetComponent<STDisplay>() as STDisplay)).visible = false;
			}
			if ((bool)pauseHeartBeat)
			{
				pauseHeartBeat.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Skips exactly the case that finishMatch sends straight to exit, a forfeited FinishTraining.
	/// Otherwise it attaches the finish data to the match and adds the configured finish system
	/// type to the systems object at run time.
	/// </summary>
	public virtual void startFinishSystem(MatchConfig matchConfig)
	{
		if (UnityRuntimeServices.GetTypeOf((object)matchConfig.finishComponent) != typeof(FinishTraining) || !matchConfig.finishComponent.forfeit)
		{
			match.AddComponent<FinishComponentWrapper>().finish = matchConfig.finishComponent;
			FinishBaseSystem finishBaseSystem = systems.AddComponent(matchConfig.finishSystem) as FinishBaseSystem;
			finishBaseSystem.init(app.storeManager, messageBus, messenger);
		}
	}

	/// <summary>
	/// Reads the live Score components, so it gives an answer only while the player and opponent
	/// objects exist, which is before partialCleanup nulls them.
	/// </summary>
	public virtual bool hasPlayerWon()
	{
		return (player.GetComponent<Score>() as Score).sets > (opponent.GetComponent<Score>() as Score).sets;
	}

	/// <summary>
	/// Equal set counts report not won; for example 1 against 1 gives false.
	/// </summary>
	public virtual void exit()
	{
		messenger.exitMatch.dispatch(playerSets > opponentSets, matchConfig.finishComponent.forfeit);
	}

	/// <summary>
	/// The forfeit flag is set before matchComplete is dispatched so that finishMatch and
	/// startFinishSystem, which run from that signal, see it.
	/// </summary>
	public virtual void forfeit()
	{
		matchConfig.finishComponent.forfeit = true;
		messenger.matchForfeit.dispatch();
		messageBus.matchComplete.dispatch();
	}

	/// <summary>
	/// Destroys the gameplay systems but leaves the AudioSystem and any finish system on the
	/// systems object running. Entity objects are destroyed and their fields nulled, and materials
	/// and textures are released with DestroyImmediate instead of the deferred Destroy.
	/// </summary>
	private void partialCleanup()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<ScoreKeeperSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<HitSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<BallPhysicsSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<StateTransitionSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<UpdatePlaySystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<MatchSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<RunningSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<ScoreboardSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<FlameTrailSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<OverlayTextSystem>());
		UnityEngine.Object.Destroy((UnityEngine.Object)systems.GetComponent<RenderSystem>());
		if ((bool)(UnityEngine.Object)pracometer)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)pracometer);
			pracometer = null;
		}
		if ((bool)(UnityEngine.Object)net)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)net);
			net = null;
		}
		if ((bool)(UnityEngine.Object)ball)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)ball);
			ball = null;
		}
		if ((bool)(UnityEngine.Object)bounce)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)bounce);
			bounce = null;
		}
		if ((bool)(UnityEngine.Object)flame)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)flame);
			flame = null;
		}
		if ((bool)(UnityEngine.Object)player)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)player);
			player = null;
		}
		if ((bool)(UnityEngine.Object)opponent)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)opponent);
			opponent = null;
		}
		if ((bool)(UnityEngine.Object)pauseButton)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)pauseButton);
			pauseButton = null;
		}
		if ((bool)(UnityEngine.Object)scordCardEntity)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)scordCardEntity);
			scordCardEntity = null;
		}
		if ((bool)(UnityEngine.Object)umpire)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)umpire);
			umpire = null;
		}
		if ((bool)(UnityEngine.Object)pauseHeartBeat)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)pauseHeartBeat);
			pauseHeartBeat = null;
		}
		if ((bool)(UnityEngine.Object)pracometer)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)pracometer);
			pracometer = null;
		}
		if ((bool)(UnityEngine.Object)court)
		{
			// Only the first Renderer under the court has its material released, together with the
			// background image material; data1 and data2 are cleared so the references are
			// dropped.
			UnityEngine.Object.DestroyImmediate((UnityEngine.Object)court.GetComponentsInChildren<Renderer>()[0].material);
			CourtBackground courtBackground = court.GetComponent<CourtBackground>() as CourtBackground;
			UnityEngine.Object.DestroyImmediate((UnityEngine.Object)courtBackground.image.material);
			((courtBackground as CourtBackground)).data1 = null;
			((courtBackground as CourtBackground)).data2 = null;
			UnityEngine.Object.Destroy((UnityEngine.Object)court);
			court = null;
		}
		if (bgCreator != null)
		{
			((bgCreator as CourtBackgroundCreator)).dispose();
			if ((bool)(UnityEngine.Object)bgCreator.backgroundBitmap)
			{
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)bgCreator.backgroundBitmap.material);
				UnityEngine.Object.Destroy((UnityEngine.Object)bgCreator.backgroundBitmap);
				bgCreator.backgroundBitmap = null;
			}
			if ((bool)(UnityEngine.Object)bgCreator.net)
			{
				UnityEngine.Object.Destroy((UnityEngine.Object)bgCreator.net);
				bgCreator.net = null;
			}
			if ((bool)(UnityEngine.Object)bgCreator.end1Texture)
			{
				// A custom venue's end textures are only dereferenced, not destroyed; the same
				// applies to end2Texture below.
				if (!bgCreator.venue.isCustom)
				{
					UnityEngine.Object.DestroyImmediate((UnityEngine.Object)bgCreator.end1Texture);
				}
				bgCreator.end1Texture = null;
			}
			if ((bool)(UnityEngine.Object)bgCreator.end2Texture)
			{
				if (!bgCreator.venue.isCustom)
				{
					UnityEngine.Object.DestroyImmediate((UnityEngine.Object)bgCreator.end2Texture);
				}
				bgCreator.end2Texture = null;
			}
			CourtBlur courtBlur = courtBlurGo.GetComponent<CourtBlur>();
			// Both branches release overlay2. When blur1 is active, blur2 and its texture are
			// destroyed, and otherwise blur1 and its texture, so only the blur object that is not
			// active is freed.
			if (bgCreator.blur1.active)
			{
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)courtBlur.overlay2.material);
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)courtBlur.overlay2);
				((courtBlur as CourtBlur)).overlay2 = null;
				UnityEngine.Object.Destroy((UnityEngine.Object)bgCreator.blur2);
				bgCreator.blur2 = null;
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)bgCreator.blur2Texture);
				bgCreator.blur2Texture = null;
			}
			else
			{
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)courtBlur.overlay2.material);
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)courtBlur.overlay2);
				((courtBlur as CourtBlur)).overlay2 = null;
				UnityEngine.Object.Destroy((UnityEngine.Object)bgCreator.blur1);
				bgCreator.blur1 = null;
				UnityEngine.Object.DestroyImmediate((UnityEngine.Object)bgCreator.blur1Texture);
				bgCreator.blur1Texture = null;
			}
		}
		if ((bool)(match as UnityEngine.Object))
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)match);
			match = null;
		}
		// A forced collection before UnloadUnusedAssets lets the assets that were just
		// dereferenced be unloaded as well.
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Starts a 0.2 second audio fade, then dispatches pause, which also triggers the AudioSystem's
	/// default fade-out through its subscription.
	/// </summary>
	public virtual void prepareToHide()
	{
		AudioSystem audioSystem = systems.GetComponent<AudioSystem>() as AudioSystem;
		if ((bool)(UnityEngine.Object)audioSystem)
		{
			audioSystem.fadeOut(0.2f);
		}
		messageBus.pause.dispatch();
	}

	/// <summary>
	/// Tears everything down. Destroying entityGroup removes the entities still under it, and
	/// removeAll drops every subscriber on both signal hubs, including the handlers added in
	/// createObjects. bgCreator is then nulled, so a later partialCleanup skips its background
	/// block.
	/// </summary>
	public virtual void dispose()
	{
		if ((bool)entityGroup)
		{
			UnityEngine.Object.Destroy((UnityEngine.Object)entityGroup);
			entityGroup = null;
		}
		messageBus.removeAll();
		messenger.removeAll();
		if (bgCreator != null)
		{
			((SignalBase)bgCreator.onDisplayCreated).removeAll();
			bgCreator.dispose();
			bgCreator = null;
		}
		removeAllSystems();
		if (entityCreator != null)
		{
			entityCreator.disposeAll();
		}
		if (hitControl != null)
		{
			hitControl.detach();
		}
		// A sound object found by name is present only if something created it; when found, the
		// Sound singleton is disposed before the object is destroyed.
		GameObject gameObject = GameObject.Find("StickTennisSound");
		if ((bool)(gameObject as UnityEngine.Object))
		{
			Sound.Instance().dispose();
			UnityEngine.Object.Destroy((UnityEngine.Object)gameObject);
		}
	}

	public virtual void removeAllSystems()
	{
		UnityEngine.Object.Destroy((UnityEngine.Object)systems);
	}

	/// <summary>
	/// For each of the win and lose buttons found by name, hooks up its click handler, moves it to
	/// z -100 and deactivates it. A button that is not found is skipped.
	/// </summary>
	private void initTestButtons()
	{
		tk2dUIItem tk2dUIItem = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("winButton", typeof(tk2dUIItem));
		int num2;
		Vector3 position;
		int num3;
		Vector3 position2;
		if ((bool)(tk2dUIItem as UnityEngine.Object))
		{
			tk2dUIItem.OnClick += new Action(this.winMatch);
			num2 = -100;
			position = (((Component)tk2dUIItem).gameObject.transform as Transform).position;
			float num4;
			position.z = (num4 = (float)num2);
			Vector3 vector;
			(((Component)tk2dUIItem).gameObject.transform as Transform).position = (vector = position);
			(((Component)tk2dUIItem).gameObject as GameObject).SetActive(false);
		}
		tk2dUIItem = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("loseButton", typeof(tk2dUIItem));
		if ((bool)(tk2dUIItem as UnityEngine.Object))
		{
			tk2dUIItem.OnClick += new Action(this.loseMatch);
			num3 = -100;
			position2 = (((Component)tk2dUIItem).gameObject.transform as Transform).position;
			float num5;
			position2.z = (num5 = (float)num3);
			Vector3 vector2;
			(((Component)tk2dUIItem).gameObject.transform as Transform).position = (vector2 = position2);
			(((Component)tk2dUIItem).gameObject as GameObject).SetActive(false);
		}
	}

	/// <summary>
	/// Both click handlers are removed first, so one press of either button ends the test.
	/// </summary>
	private void winMatch()
	{
		Tennis tennis = this;
		tk2dUIItem tk2dUIItem = GameObject.Find("winButton").GetComponent<tk2dUIItem>() as tk2dUIItem;
		tk2dUIItem.OnClick -= new Action(this.winMatch);
		tk2dUIItem tk2dUIItem2 = GameObject.Find("loseButton").GetComponent<tk2dUIItem>() as tk2dUIItem;
		tk2dUIItem2.OnClick -= new Action(this.loseMatch);
		ScoreConfig scoreConfig = (player.GetComponent<ScoreConfig>() as ScoreConfig);
		ScoreConfig scoreConfig2 = (opponent.GetComponent<ScoreConfig>() as ScoreConfig);
		Score score = (player.GetComponent<Score>() as Score);
		Score score2 = (opponent.GetComponent<Score>() as Score);
		// With points scoring the player wins 1-0 in sets with gameLength points. With games
		// scoring, a gameLength of 6 gives 3 games and 3 * 4 = 12 points. Any other score type
		// uses fillScore's full-set result.
		if (matchConfig.gameType.scoreType == "points")
		{
			scoreConfig.set1 = 1;
			scoreConfig2.set1 = 0;
			score.sets = 1;
			score2.sets = 0;
			score.games = 0;
			score2.games = 0;
			score.points = matchConfig.gameType.gameLength;
			score2.points = 0;
			score.won = true;
			score2.won = false;
		}
		else if (matchConfig.gameType.scoreType == "games")
		{
			scoreConfig.set1 = 1;
			scoreConfig2.set1 = 0;
			score.sets = 1;
			score2.sets = 0;
			score.games = (int)((float)matchConfig.gameType.gameLength * 0.5f);
			score2.games = 0;
			score.points = (int)((float)matchConfig.gameType.gameLength * 0.5f * 4f);
			score2.points = 0;
			score.won = true;
			score2.won = false;
		}
		else
		{
			tennis.fillScore(scoreConfig, scoreConfig2, score, score2);
		}
		// Dispatching matchComplete sends the filled-in score through finishMatch as for a real
		// finish.
		messageBus.matchComplete.dispatch();
	}

	/// <summary>
	/// Same as winMatch but with the roles swapped, so fillScore makes the opponent the winner.
	/// </summary>
	private void loseMatch()
	{
		Tennis tennis = this;
		tk2dUIItem tk2dUIItem = GameObject.Find("winButton").GetComponent<tk2dUIItem>() as tk2dUIItem;
		tk2dUIItem.OnClick -= new Action(this.winMatch);
		tk2dUIItem tk2dUIItem2 = GameObject.Find("loseButton").GetComponent<tk2dUIItem>() as tk2dUIItem;
		tk2dUIItem2.OnClick -= new Action(this.loseMatch);
		ScoreConfig scoreConfig = (opponent.GetComponent<ScoreConfig>() as ScoreConfig);
		ScoreConfig scoreConfig2 = (player.GetComponent<ScoreConfig>() as ScoreConfig);
		Score score = (opponent.GetComponent<Score>() as Score);
		Score score2 = (player.GetComponent<Score>() as Score);
		tennis.fillScore(scoreConfig, scoreConfig2, score, score2);
		messageBus.matchComplete.dispatch();
	}

	/// <summary>
	/// The blocks overwrite each other in turn, so the last one that applies decides the sets,
	/// games and points. For example, numberOfSets 3 gives sets 2-0, games 12-5, points 4-2, and
	/// set1 and set2 both at 6-1. With numberOfSets below 1, only the won flags change.
	/// </summary>
	private void fillScore(ScoreConfig winnerConfig, ScoreConfig loserConfig, Score winnerScore, Score loserScore)
	{
		Debug.Log(matchConfig.numberOfSets);
		if (matchConfig.numberOfSets >= 1)
		{
			winnerConfig.set1 = 6;
			loserConfig.set1 = 1;
			winnerScore.sets = 1;
			loserScore.sets = 0;
			winnerScore.games = 6;
			loserScore.games = 1;
			winnerScore.points = 4;
			loserScore.points = 0;
		}
		if (matchConfig.numberOfSets >= 3)
		{
			winnerConfig.set2 = 6;
			loserConfig.set2 = 1;
			winnerScore.sets = 2;
			loserScore.sets = 0;
			winnerScore.games = 12;
			loserScore.games = 5;
			winnerScore.points = 4;
			loserScore.points = 2;
		}
		if (matchConfig.numberOfSets >= 5)
		{
			winnerConfig.set3 = 6;
			loserConfig.set3 = 1;
			winnerScore.sets = 3;
			loserScore.sets = 0;
			winnerScore.games = 18;
			loserScore.games = 3;
			winnerScore.points = 4;
			loserScore.points = 0;
		}
		winnerScore.won = true;
		loserScore.won = false;
	}

	/// <summary>
	/// Passes the creator on success and null on failure, so listeners to courtLoaded tell the two
	/// cases apart by the argument.
	/// </summary>
	internal void onCourtCreated(bool courtCreated)
	{
		if (courtCreated)
		{
			messenger.courtLoaded.dispatch(bgCreator);
		}
		else
		{
			messenger.courtLoaded.dispatch(null);
		}
	}

	/// <summary>
	/// Adapts a parameterless Action to the ICallable that SignalBase.add takes; any arguments are
	/// ignored and null is returned.
	/// </summary>
	private sealed class ActionCallable : ICallable
	{
		private readonly Action action;

		public ActionCallable(Action action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action();
			return null;
		}
	}

	/// <summary>
	/// Passes the first signal argument cast to T, so a call with no arguments throws
	/// IndexOutOfRangeException and one of a different type throws InvalidCastException.
	/// </summary>
	private sealed class ActionCallable<T> : ICallable
	{
		private readonly Action<T> action;

		public ActionCallable(Action<T> action)
		{
			this.action = action;
		}

		public object Call(object[] args)
		{
			action((T)args[0]);
			return null;
		}
	}
}
