using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTest;
using Object = UnityEngine.Object;

/// <summary>
/// The tutorial and match play, driven from the start program the way the player's taps and swipes reach them
/// (GameTest.Swipe, PlayByTouch): the game's own systems toss, strike, run, return and judge.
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

	// The first boss, its drills done: its practice menu tile, its introduction's continue and the pre-match play
	// button, to the match view.
	static MatchConfig StartBossMatch(App app)
	{
		PreMatchView preMatch = TrainingJobTests.bossPreMatch(app);
		MatchConfig match = (MatchConfig)((System.Collections.Hashtable)app.getCurrentViewData())["matchConfig"];
		// Play is offered once the court has loaded.
		for (int i = 0; i < 600 && preMatch.playButtonText.Text != StringsStore.Get("play"); i++) Host.Step();
		preMatch.playButton.OnClick();
		Assert.Equal("TennisScene", RunUntilShown(300));
		return match;
	}

	// Steps frames until the tutorial's lesson is up, asserting it shows its message: the string of the language, not the key.
	static void Lesson(TutorialState state, Func<bool> up, string key)
	{
		for (int frame = 0; frame < 1200 && !up(); frame++) Host.Step();
		Assert.True(up());
		Assert.True(state.overlay.activeSelf);
		Assert.NotEqual(key, state.panel.message.text);
		Assert.Equal(StringsStore.Get(key), state.panel.message.text);
	}

	[Fact]
	public void TutorialPlayedByTapsAndSwipesThroughItsLessonsStoresCompletionAndGoesToMainMenu()
	{
		App app = NewInstallAtTutorial();
		Object.FindObjectOfType<TipTutorial>().tapListener.OnClick();
		TutorialState state = Object.FindObjectOfType<TutorialState>();
		TutorialHitSystem shots = Object.FindObjectOfType<TutorialHitSystem>();
		GameObject player = GameObject.Find("player");

		// Each lesson freezes play until the player does what it says: a tap to toss, a swipe up to serve as the ball
		// comes down and to hit the return, a swipe down for the drop shot, a tap at the end.
		Lesson(state, () => state.testToss, "tutorialToss");
		Assert.True(player.GetComponent<Pause>().paused);
		Swipe(player, 0);
		Assert.False(state.overlay.activeSelf);
		Assert.Equal("toss", player.GetComponent<PlayerAnimation>().label);
		Lesson(state, () => state.testServe, "tutorialServe");
		Swipe(player, 120);
		Lesson(state, () => state.testHit, "tutorialHit");
		Swipe(player, 120);
		Lesson(state, () => state.testDrop, "tutorialDrop");
		Swipe(player, -120);
		Lesson(state, () => state.testExit, "tutorialEnd");
		// The serve, the return and the drop shot were struck: the tutorial's shots 1, 3 and 5, each side's in turn.
		Assert.True(shots.shot >= 5);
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
	public void BossMatchFromThePracticeMenuPlayedByTouchToItsEndStoresTheResultAndReturnsToTheMenu()
	{
		App app = NewInstallAtTutorial();
		MatchConfig config = StartBossMatch(app);
		Participants participants = Object.FindObjectOfType<Match>().GetComponent<Participants>();
		Score player = participants.player1.score, opponent = participants.player2.score;
		Scoreboard board = Object.FindObjectOfType<Scoreboard>();
		// A set: the first to 6 games, two clear (or a tie-break at 6-6). The opponent serves as it draws its serve: it
		// releases the toss and swings once the ball comes up to the height it picked, not on the next frame.
		PlayerEvents serving = participants.player2.events;
		int frame = 0, released = -1, serves = 0;
		Assert.True(PlayByTouch(() =>
		{
			frame++;
			if (serving.releaseBall)
				released = frame;
			else if (serving.swingRacquet && released > 0)
			{
				Assert.True(frame - released > 1, "the opponent swung at its toss as it released it");
				serves++;
				released = -1;
			}
			return Object.FindObjectOfType<FinishBossTrainingSystem>();
		}, 30000));
		Assert.True(serves > 0);
		Assert.InRange(Math.Max(participants.player1.scoreConfig.set1, participants.player2.scoreConfig.set1), 6, 7);
		Assert.Equal(player.won, config.finishComponent.won);
		Assert.Equal(opponent.games.ToString(), board.games2.text);

		// The finish system's message, then its scorecard, each continued; a win's level progress, or a loss's exit.
		FinishBossTrainingSystem finish = Object.FindObjectOfType<FinishBossTrainingSystem>();
		Host.Step(120);
		finish.finishMessage.continueToScorecard.OnClick();
		Host.Step(60);
		Object.FindObjectOfType<ScorecardDisplay>().continueButton.OnClick();
		Host.Step(60);
		if (player.won)
			Object.FindObjectOfType<PracticeLevelProgress>().transform.FindChild("OkButton").GetComponent<tk2dUIItem>().OnClick();
		else
			finish.finishMessage.continueToMatchExit.OnClick();
		Assert.Equal("PracticeMenu", RunUntilShown(600));

		BestResultPractice best = app.storeManager.progressStore.retrievePractice(config.id);
		Assert.Equal(player.won, best != null && best.complete);
		Assert.False(app.storeManager.matchConfigurator.hasStoredMatch());
		Assert.Empty(Host.Exceptions);
	}
}
