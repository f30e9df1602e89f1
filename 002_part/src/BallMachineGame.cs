using System;
using UnityEngine;

/// <summary>
/// The TennisGame of the ball-machine drills: the timing drills below level 2 and every placement
/// drill (GameViewBase.createTennisGame). The player faces a ball machine instead of an opponent:
/// PracticeEntityCreator.createBallMachine stands it at the far baseline, feeding the deliveries
/// of matchConfig.ballMachine, and the BallMachine systems drive it (BallMachineStateTransition
/// loads and launches each ball, BallMachineDelivery aims it, BallMachinePlay swaps the hitter,
/// BallMachineAnimation turns the machine). PracticeTimingSystem or PracticePlacementSystem
/// scores the player's returns and ends the drill. A Practice that changes only the entities
/// (the machine stands in Practice's opponent field) and the systems.
/// </summary>
[Serializable]
public class BallMachineGame : Practice
{
	protected override void createEntities(MatchConfig matchConfig)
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
		this.opponent = this.entityCreator.createBallMachine(this.ball, matchConfig);
		this.opponent.GetComponent<Player>().opponent.entity = this.player;
		this.player.GetComponent<Player>().opponent.entity = this.opponent;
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
		this.match = this.entityCreator.createMatch(matchConfig, this.player, this.opponent, false, this.ball, this.bgCreator);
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
			GameObject placementTarget = this.entityCreator.createPlacementTarget(matchConfig);
			placementTarget.transform.parent = this.entityGroup.transform;
		}
		this.player.transform.parent = this.entityGroup.transform;
		this.opponent.transform.parent = this.entityGroup.transform;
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

	protected override void createSystems()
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

	/// <summary>
	/// Before loadEngine there are no systems, so there is nothing to pause, mute or fade in.
	/// </summary>
	public override void pause()
	{
		if (this.systems != null)
			base.pause();
	}

	public override void resume()
	{
		if (this.systems != null)
			base.resume();
	}

	/// <summary>
	/// A drill is won by reaching its required score, which the finish component records.
	/// </summary>
	public override bool hasPlayerWon()
	{
		return this.matchConfig.finishComponent.won;
	}

	public override void exit()
	{
		this.messenger.exitMatch.dispatch(this.hasPlayerWon(), this.matchConfig.finishComponent.forfeit);
	}
}
