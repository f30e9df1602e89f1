using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTest;
using Object = UnityEngine.Object;

/// <summary>
/// The tutorial (J7), match play (J21) and the point umpire UpdatePlaySystem, driven from the start program the way
/// the player's taps reach them. The players' stroke timing (the toss's release and the swing's contact) comes from the
/// frames of the players' SWF animations, which are not shipped: the stand-in's blank clips have one frame, so a
/// tossed ball is never released. Where play needs that, the test plays the animation's part on the game's own
/// components (the ball put in play, the ball's messages to the match's PointState) and the game's systems do the rest.
/// </summary>
[Collection("Engine")]
public class MatchJobTests
{
	// A new install chooses the men's tour and lands on the tutorial, as in StartTests.
	static App NewInstallAtTutorial()
	{
		GameTest.NewDataFolder();
		Scene0.Create();
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, view => { }));
		Click("MenButton");
		Assert.Equal("TutorialView", RunUntilShown(300));
		return App.Instance();
	}

	static string RunUntilShown(int frames)
	{
		string shown = null;
		Scene0.Run(frames, view => shown = view);
		return shown;
	}

	// From the practice menu: the first boss match set up as PracticeMenu.matchSelected does, its introduction's
	// continue and the pre-match play button, to the match view.
	static MatchConfig StartBossMatch(App app)
	{
		app.pushView("PracticeMenu");
		Assert.Equal("PracticeMenu", RunUntilShown(300));
		MatchConfig match = app.storeManager.playersStore.retrieveModePlayer("practice", "youMale").First(m => GameModes.isBoss(m.id));
		FinishTraining finish = new FinishTraining();
		match.celebrationLevel = 1;
		match.finishSystem = typeof(FinishBossTrainingSystem);
		match.postMatchScoreHandler = new PostBossPracticeScoreHandler(app.storeManager, finish);
		app.startMatch(match);
		match.finishComponent = finish;
		match.pracometer = true;
		app.pushView("PracticeIntroduction", match);
		Assert.Equal("PracticeIntroduction", RunUntilShown(300));
		Object.FindObjectOfType<PracticeIntroduction>().continueButton.OnClick();
		Assert.Equal("PreMatch", RunUntilShown(300));
		Object.FindObjectOfType<PreMatchView>().playButton.OnClick();
		Assert.Equal("TennisScene", RunUntilShown(300));
		return match;
	}

	// A finger on the player's touch area: down, moved by dy over a few frames, up.
	static void Swipe(GameObject player, float dy)
	{
		tk2dUIItem item = player.GetComponent<tk2dUIItem>();
		Vector2 from = new Vector2(400, 300);
		Vector2 to = new Vector2(400, 300 + dy);
		Input.touches = new[] { new Touch { position = from, phase = TouchPhase.Began } };
		Input.mousePosition = from;
		item.OnDown();
		Host.Step();
		Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Moved } };
		Input.mousePosition = to;
		Host.Step(3);
		item.OnUp();
		Input.touches = new Touch[0];
	}

	static void ClickPauseButton()
	{
		GameObject.Find("pausebutton").GetComponent<STDisplay>().displayObject.GetComponent<tk2dUIItem>().OnClick();
		Host.Step(30);
	}

	[Fact]
	public void TutorialTapTossEndTapStoresCompletionAndGoesToMainMenu()
	{
		App app = NewInstallAtTutorial();
		Object.FindObjectOfType<TipTutorial>().tapListener.OnClick();
		TutorialState state = Object.FindObjectOfType<TutorialState>();
		GameObject player = GameObject.Find("player");

		// The tip fades, the match starts and the first lesson freezes play until the player taps.
		for (int frame = 0; frame < 300 && !state.testToss; frame++) Host.Step();
		Assert.True(state.overlay.activeSelf);
		Assert.True(player.GetComponent<Pause>().paused);
		Swipe(player, 120);
		Assert.False(state.overlay.activeSelf);
		Assert.Equal("toss", player.GetComponent<PlayerAnimation>().label);

		// The toss animation's release frame puts the ball in play; it drops unstruck (the ball's bounce message to the
		// match), the umpire calls it and the tutorial's end message comes up.
		Ball ball = GameObject.Find("ball").GetComponent<Ball>();
		ball.inPlay = true;
		Object.FindObjectOfType<PointState>().bounceMessage(player.GetComponent<Position>().point, 1, true);
		for (int frame = 0; frame < 300 && !state.testExit; frame++) Host.Step();
		Assert.True(state.testExit);
		Assert.True(state.overlay.activeSelf);
		Swipe(player, 0);
		Scene0.Run(300, view => { });

		Assert.Equal(1, app.storeManager.settingsStore.retrieve("tutorialCompleted"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void BossMatchStartsStoredPausesAndForfeitsBackToThePracticeMenu()
	{
		App app = NewInstallAtTutorial();
		StartBossMatch(app);
		GameObject player = GameObject.Find("player");
		// Started: the match is saved for a restart, and the player is at the serve, waiting for the toss.
		Assert.True(app.storeManager.matchConfigurator.hasStoredMatch());
		Assert.Equal(1, player.GetComponent<HitUser>().nextAction);

		ClickPauseButton();
		Scorecard card = Object.FindObjectOfType<Scorecard>();
		Assert.True(player.GetComponent<Pause>().paused);
		Assert.True(card.container.isShowing);

		card.forfeitBtn.OnClick();
		Host.Step(5);
		Assert.True(card.forfeitDialogue.gameObject.activeSelf);
		card.forfeitDialogue.yesButton.OnClick();
		Assert.Equal("PracticeMenu", RunUntilShown(600));
		Assert.False(app.storeManager.matchConfigurator.hasStoredMatch());
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void UpdatePlaySystemJudgesServesAndARallyFromTheBallStateAndTheScoreFollows()
	{
		App app = NewInstallAtTutorial();
		StartBossMatch(app);
		Match match = Object.FindObjectOfType<Match>();
		PointState point = match.GetComponent<PointState>();
		Participants participants = match.GetComponent<Participants>();
		Ball ball = GameObject.Find("ball").GetComponent<Ball>();
		PlayerEntityWrapper server = participants.server;
		double delay = UpdatePlaySystem.pointCompleteDelay;
		UpdatePlaySystem.pointCompleteDelay = 0;
		try
		{
			// Paused, the ball's physics and the strokes stand still while the umpire still judges what the ball did.
			ClickPauseButton();
			double boxY = -server.state.courtSide * GameSize.ballServiceBoxLength / 2;
			double boxX = -server.state.courtSide * server.state.serviceSide * GameSize.ballCourtWidthHalf / 2;
			Func<double, double, Point3d> at = (x, y) => new Point3d(x, y, 0);

			// Each case: a new point, the serve struck, then the ball's messages.
			Func<Action, int> serve = messages =>
			{
				point.reset();
				ball.inPlay = false;
				participants.toHit = server;
				participants.lastHitBy = participants.receiver;
				Host.Step();
				ball.inPlay = true;
				server.state.hitBall = true;
				Host.Step();
				server.state.hitBall = false;
				messages();
				Host.Step();
				return point.pointCompleteState;
			};

			// Out: past the service line, or off the court before any bounce, is a fault.
			Assert.Equal(UpdatePlaySystem.processServeLost, serve(() => point.bounceMessage(at(boxX, boxY * 3), 1, true)));
			Assert.Equal(UpdatePlaySystem.processServeLost, serve(() => point.outOfBoundsMessage()));
			// Net: over the net cord into the box is a let; into the net, landing on the server's own side, a fault.
			Assert.Equal(UpdatePlaySystem.processServeNetCord, serve(() => { point.hitNetAndOverMessage(); point.bounceMessage(at(boxX, boxY), 1, true); }));
			Assert.Equal(UpdatePlaySystem.processServeLost, serve(() => { point.hitNetMessage(); point.bounceMessage(at(boxX, -boxY / 4), 1, true); }));
			// A rally: the receiver returns the good serve into the net, landing on the receiver's own half: the server's point.
			Assert.Equal(0, serve(() => point.bounceMessage(at(boxX, boxY), 1, true)));
			participants.receiver.state.hitBall = true;
			Host.Step();
			participants.receiver.state.hitBall = false;
			point.hitNetMessage();
			point.bounceMessage(at(boxX, boxY / 4), 1, true);
			Host.Step();
			Assert.Equal(UpdatePlaySystem.pointWonServer, point.pointCompleteState);
			// In: the serve lands in the box and nothing is called; its second bounce is an ace for the server.
			Assert.Equal(0, serve(() => point.bounceMessage(at(boxX, boxY), 1, true)));
			point.bounceMessage(at(boxX, boxY), 2, true);
			Host.Step();
			Assert.Equal(UpdatePlaySystem.pointWonServer, point.pointCompleteState);

			// Resumed, the held call is raised and the score keeper gives the point to the server.
			Assert.Equal(0, server.score.points);
			ClickPauseButton();
			Assert.False(match.GetComponent<Pause>().paused);
			Assert.Equal(1, server.score.points);
			Assert.Equal(0, participants.receiver.score.points);
			Assert.Empty(Host.Exceptions);
		}
		finally
		{
			UpdatePlaySystem.pointCompleteDelay = delay;
		}
	}

	// One point won by the player through the umpire and the score keeper, the ball's part played by the test (see the
	// class comment): the player serves an ace (struck, in the box, a second bounce; the strokes stand still while
	// paused), or the opponent double-faults (a swing at the toss and its bounce, twice). A point is ready when the
	// server is at the serve (its toss, never released here, may have begun). Between points the scorecard the game
	// brings up is continued. Returns false if no point is ready within the frames.
	static bool PlayerWinsAPoint(Match match)
	{
		PointState point = match.GetComponent<PointState>();
		Participants participants = match.GetComponent<Participants>();
		Ball ball = participants.ball.state;
		Scorecard card = Object.FindObjectOfType<Scorecard>();
		int receiverPoints = participants.player1.score.points;
		int games = participants.player1.score.games;
		for (int faults = 0; faults < 2; faults++)
		{
			int frames = 0;
			while (!(point.pointCompleteState == 0 && !ball.inPlay && !match.GetComponent<Pause>().paused && !card.restartGameOnHide
				&& (participants.server.entity.GetComponent<PlayerAnimation>().label == "prepareServe" || participants.server.entity.GetComponent<PlayerAnimation>().label == "toss")))
			{
				if (frames++ > 300)
				{
					Console.WriteLine("stuck: state " + point.pointCompleteState + " inPlay " + ball.inPlay + " paused " + match.GetComponent<Pause>().paused + " restart " + card.restartGameOnHide + " showing " + card.container.isShowing + " label " + participants.server.entity.GetComponent<PlayerAnimation>().label + " score " + participants.player1.score.points + "/" + participants.player1.score.games);
					return false;
				}
				if (card.restartGameOnHide && card.container.isShowing && !card.startHide && card.hideTime <= 0) card.continueBtn.OnClick();
				Host.Step();
			}
			PlayerEntityWrapper server = participants.server;
			if (server == participants.player1)
			{
				ClickPauseButton();
				Point3d inBox = new Point3d(-server.state.courtSide * server.state.serviceSide * GameSize.ballCourtWidthHalf / 2, -server.state.courtSide * GameSize.ballServiceBoxLength / 2, 0);
				ball.inPlay = true;
				server.state.hitBall = true;
				Host.Step();
				server.state.hitBall = false;
				point.bounceMessage(inBox, 1, true);
				Host.Step();
				point.bounceMessage(inBox, 2, true);
				Host.Step();
				ClickPauseButton();
				return true;
			}
			ball.inPlay = true;
			point.swingAtBall();
			point.bounceMessage(server.state.ball.position, 1, true);
			Host.Step();
			// The fault's call is raised the next frame.
			Host.Step();
		}
		return true;
	}

	[Fact]
	public void BossMatchFromThePracticeMenuWonPointByPointStoresTheStarsAndReturnsToTheMenu()
	{
		App app = NewInstallAtTutorial();
		MatchConfig config = StartBossMatch(app);
		Match match = Object.FindObjectOfType<Match>();
		Participants participants = match.GetComponent<Participants>();
		Assert.True(app.storeManager.matchConfigurator.hasStoredMatch());
		double delay = UpdatePlaySystem.pointCompleteDelay;
		UpdatePlaySystem.pointCompleteDelay = 0;
		try
		{
			Assert.True(PlayerWinsAPoint(match));
			Assert.Equal(1, participants.player1.score.points);
			Assert.Equal("15", Object.FindObjectOfType<Scoreboard>().points1.text);
			for (int n = 0; n < 100 && !Object.FindObjectOfType<FinishBossTrainingSystem>(); n++)
				Assert.True(PlayerWinsAPoint(match));
		}
		finally
		{
			UpdatePlaySystem.pointCompleteDelay = delay;
		}
		// The set is won 6-0; the finish system's message, then its scorecard, then the level progress, each continued.
		FinishBossTrainingSystem finish = Object.FindObjectOfType<FinishBossTrainingSystem>();
		Assert.NotNull(finish);
		Assert.Equal(6, participants.player1.scoreConfig.set1);
		Assert.True(config.finishComponent.won);
		Host.Step(120);
		finish.finishMessage.continueToScorecard.OnClick();
		Host.Step(60);
		Object.FindObjectOfType<ScorecardDisplay>().continueButton.OnClick();
		Host.Step(60);
		Object.FindObjectOfType<PracticeLevelProgress>().transform.FindChild("OkButton").GetComponent<tk2dUIItem>().OnClick();
		Assert.Equal("PracticeMenu", RunUntilShown(600));

		BestResultPractice best = app.storeManager.progressStore.retrievePractice(config.id);
		Assert.True(best.complete);
		Assert.Equal(3, best.stars);
		Assert.False(app.storeManager.matchConfigurator.hasStoredMatch());
		Assert.Empty(Host.Exceptions);
	}
}
