using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static GameTest;

/// <summary>
/// Training (drills and boss matches), the pre-match screen, and restarting a stored match, through the
/// game's own views and stores on the stand-in engine.
/// </summary>
[Collection("Engine")]
public class TrainingJobTests
{
	// A fresh engine and app with a male avatar who has done the tutorial.
	static App boot()
	{
		return boot(GameTest.NewDataFolder());
	}

	static App boot(string data)
	{
		App app = Boot("training");
		app.storeManager.settingsStore.store("tutorialCompleted", 1);
		return app;
	}

	// The practice menu's tile for the match id.
	static PracticeItemRenderer tile(string matchId)
	{
		return All<PracticeItemRenderer>().Single(t => t.tileData.match != null && t.tileData.match.id == matchId);
	}

	// The practice menu's tile for the match id, clicked.
	static void clickTile(string matchId)
	{
		tile(matchId).transform.FindChild("Playbg").GetComponent<tk2dUIItem>().OnClick();
	}

	// The first two drills of each tour (a timing drill, then a placement drill; the avatar's gender is the tour, as the
	// tour selection's choice sets it), each opened from its tile once the one before it is done and played by swiping
	// at the machine's balls until it is won.
	[Theory]
	[InlineData(false, new[] { "practiceM1", "practiceM2", "practiceM3" })]
	[InlineData(true, new[] { "practiceF1", "practiceF2", "practiceF3" })]
	public void ADrillFromThePracticeMenuIsPlayedOutAndItsResultStored(bool female, string[] drills)
	{
		App app = boot();
		app.storeManager.accountStore.switchAvatar(female);
		app.pushView("PracticeMenu");
		Started<PracticeMenu>("PracticeMenu");
		for (int i = 0; i < drills.Length - 1; i++)
			playDrill(app, drills[i], drills[i + 1], i == 0 ? typeof(PracticeTiming) : typeof(PracticePlacement));

		// The serve drill now open: a swipe as the tossed ball drops past the racquet misses it, a fault; two in a row
		// are a double fault, after which the serve is a first serve again and its fault no second double fault.
		clickTile(drills[2]);
		Started<PracticeIntroductionView>("PracticeIntroduction");
		All<PracticeIntroduction>().Single().continueButton.OnClick();
		Started<PracticeGameView>("PracticeGameView");
		Participants match = All<Participants>().Single();
		for (int fault = 0; fault < 3; fault++)
		{
			Assert.True(RunUntil(() => GameObject.Find("player") && GameObject.Find("player").GetComponent<HitUser>().nextAction == 1, 600));
			Assert.Equal(fault == 1, match.server.state.secondServe);
			Assert.Equal(fault == 2 ? 1 : 0, match.server.scoreConfig.doubleFaults);
			GameObject player = GameObject.Find("player");
			Swipe(player, 0);
			Assert.True(RunUntil(() => match.ball.state.velocity.z < 0 && match.ball.position.z < 7, 60));
			Swipe(player, 120);
		}
		Assert.True(RunUntil(() => match.server.state.secondServe, 300));
		Assert.Equal(1, match.server.scoreConfig.doubleFaults);

		// The avatar's backhand is two-handed (a new avatar's; the appearance view has no control for it), and so is the
		// near-side player's backhand clip.
		Assert.True(app.storeManager.accountStore.retrievePlayerAvatar().twoHandedBackhand);
		PlayerAnimation animation = GameObject.Find("player").GetComponent<PlayerAnimation>();
		Assert.Equal((female ? "Female" : "Male") + "NearBackhand2", ((BitmapFrames)animation.animations["backhand"]).movieClip.getSymbolName());
		Assert.Empty(Host.Exceptions);
	}

	static void playDrill(App app, string drill, string next, Type practiceType)
	{
		Assert.True(tile(next).tileData.isLocked);
		clickTile(drill);
		Started<PracticeIntroductionView>("PracticeIntroduction");
		All<PracticeIntroduction>().Single().continueButton.OnClick();
		PracticeGameView view = Started<PracticeGameView>("PracticeGameView");
		Assert.IsType<BallMachineGame>(GameOf(view));
		PracticeComponent practice = ((MatchConfig)app.getCurrentViewData()).practiceComponent;
		Assert.IsType(practiceType, practice);

		// Once the tip has faded the machine sends its balls; the pause button's tap holds the drill, a second tap
		// lets it go on (the placement target, which the game never hands to the pause signal, is not held).
		Assert.True(RunUntil(() => All<PracticeHudScore>().Count == 1 && practice.remainingAttempts < practice.maxAttempts, 600));
		PracticeHudScore hud = All<PracticeHudScore>().Single();
		Func<List<Pause>> held = () => All<Pause>().Where(p => p.name != "placementTarget").ToList();
		ClickPauseButton();
		Assert.All(held(), p => Assert.True(p.paused));
		int attempts = practice.remainingAttempts;
		Host.Step(90);
		Assert.Equal(attempts, practice.remainingAttempts);
		ClickPauseButton();
		Assert.All(held(), p => Assert.False(p.paused));

		// Well-timed returns score; the HUD shows the balls left and lights a ball a point.
		Assert.True(PlayByTouch(() => All<PracticeResult>().Count > 0, 1500));
		Assert.Equal(practice.requiredScore, practice.currentScore);
		Assert.Equal(practice.remainingAttempts.ToString("D2"), hud.remainingAttempts.text);
		Assert.All(hud.ballSprites, b => Assert.Equal(1f, b.color.a));
		BestResultPractice best = app.storeManager.progressStore.retrievePractice(drill);
		Assert.Equal(practice.maxAttempts - practice.remainingAttempts, best.attempts);
		Assert.Equal(0, best.stars);
		Assert.True(best.complete);

		// The result panel's continue leaves for the practice menu, where the drill is done and the next one open.
		Host.Step(60);
		All<PracticeResult>().Single().continueButton.OnClick();
		Started<PracticeMenu>("PracticeMenu");
		Assert.True(tile(drill).tileData.isCompleted);
		Assert.False(tile(next).tileData.isLocked);
	}

	// The boss tile (its drills done) through its introduction to the PreMatch screen.
	internal static PreMatchView bossPreMatch(App app)
	{
		foreach (string id in new[] { "practiceM1", "practiceM2", "practiceM3", "practiceM13", "practiceM14", "practiceM15" })
			app.storeManager.progressStore.storePractice(new BestResultPractice { matchId = id, attempts = 5, complete = true });
		app.pushView("PracticeMenu");
		Started<PracticeMenu>("PracticeMenu");
		clickTile("club2");
		Started<PracticeIntroductionView>("PracticeIntroduction");
		All<PracticeIntroduction>().Single().continueButton.OnClick();
		return Started<PreMatchView>("PreMatch");
	}

	[Fact]
	public void PreMatchLoadsTheCourtChecksGearAndPlaysTheBoss()
	{
		App app = boot();
		PreMatchView preMatch = bossPreMatch(app);
		MatchConfig boss = (MatchConfig)((Hashtable)app.getCurrentViewData())["matchConfig"];
		Assert.Equal(typeof(FinishBossTrainingSystem), boss.finishSystem);
		Assert.IsType<PostBossPracticeScoreHandler>(boss.postMatchScoreHandler);
		Host.Step(30);
		// Play is offered once the court has loaded.
		Assert.Equal(StringsStore.Get("play"), preMatch.playButtonText.Text);
		Assert.Equal(app.storeManager.accountStore.playerAccount.toPlayerConfig().shortName, preMatch.playerName.text);
		Assert.Equal(boss.opponent.shortName, preMatch.opponentName.text);

		// The gear check: the racquet button opens the racquet store, and back returns to the pre-match screen.
		preMatch.changeRacquetButton.OnClick();
		RacquetsMenu racquets = Started<RacquetsMenu>("RacquetsMenu");
		racquets.handleBackButton();
		preMatch = Started<PreMatchView>("PreMatch");
		Host.Step(30);

		preMatch.playButton.OnClick();
		GameView view = Started<GameView>("TennisScene");
		Assert.IsType<Tennis>(GameOf(view));
		Assert.Equal("club2", view.matchId);
	}

	[Fact]
	public void AnInterruptedMatchIsRestartedOnTheNextLaunch()
	{
		string data = GameTest.NewDataFolder();
		App app = boot(data);
		PreMatchView preMatch = bossPreMatch(app);
		Host.Step(30);
		preMatch.playButton.OnClick();
		GameView view = Started<GameView>("TennisScene");
		Host.Step(30);
		CurrentMatchData stored = app.storeManager.currentMatchStore.retrieve();
		Assert.NotNull(stored);
		Assert.Equal("club2", stored.matchId);

		GameTest.Restart(data);
		Scene0.Create();
		Assert.Equal("RestartGameView", Scene0.RunUntilFirstView(3000, v => { }));
		RestartGameView restarted = (RestartGameView)UnityEngine.Object.FindObjectOfType(typeof(RestartGameView));
		Assert.Equal("club2", restarted.matchId);
		// The restored engine holds the stored entities with their stored state (JsonEngineCodec.decodeOverEngine),
		// and the restarted match waits paused.
		app = App.Instance();
		JsonEngineCodec codec = (JsonEngineCodec)typeof(MatchConfigurator).GetField("engineCodec", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(app.storeManager.matchConfigurator);
		JsonElement[] before = entities(stored.matchEngineState), after = entities((string)codec.encodeEngine(GameOf(restarted).getEngine()));
		Assert.Equal(before.Select(e => e.GetProperty("name").GetString()), after.Select(e => e.GetProperty("name").GetString()));
		Assert.Equal(15, before.Length);
		for (int i = 0; i < before.Length; i++)
		{
			Assert.Equal(component(before[i], "Position"), component(after[i], "Position"));
			Assert.Equal(component(before[i], "Player"), component(after[i], "Player"));
			Assert.Equal(component(before[i], "Ball"), component(after[i], "Ball"));
			// The AI's hit offset is NaN until it plans a shot.
			Assert.Equal(component(before[i], "HitAi"), component(after[i], "HitAi"));
			if (component(after[i], "Pause") != null)
				Assert.Contains("\"paused\":{\"type\":\"System.Boolean\",\"value\":true}", component(after[i], "Pause"));
		}

		// The player's tap on the pause button resumes the match.
		GameObject.Find("pausebutton").GetComponent<STDisplay>().displayObject.GetComponent<tk2dUIItem>().OnClick();
		Host.Step(60);
		Assert.All(All<Pause>(), p => Assert.False(p.paused));

		// Lost once restarted, the match leaves for the menu it was started from, and the stored match is gone.
		All<Score>().Single(s => s.gameObject.name == "opponent").sets = 1;
		GameOf(restarted).getMessageBus().matchComplete.dispatch();
		Host.Step(120);
		All<FinishMessage>().Single().continueToMatchExit.OnClick();
		Started<PracticeMenu>("PracticeMenu");
		Assert.False(app.storeManager.matchConfigurator.hasStoredMatch());
	}

	// The entities of an encoded engine ({"entities":[{"name", "components"}]}).
	static JsonElement[] entities(string encoded)
	{
		return JsonDocument.Parse(encoded).RootElement.GetProperty("entities").EnumerateArray().ToArray();
	}

	// An encoded entity's component of the type, as JSON text, or null.
	static string component(JsonElement entity, string type)
	{
		foreach (JsonElement c in entity.GetProperty("components").EnumerateArray())
			if (c.ValueKind == JsonValueKind.Object && c.TryGetProperty("type", out JsonElement t) && t.GetString() == type)
				return c.GetRawText();
		return null;
	}

	[Fact]
	public void ABossWonFromPreMatchStoresItsStarsAndReturnsToThePracticeMenu()
	{
		App app = boot();
		PreMatchView preMatch = bossPreMatch(app);
		Host.Step(30);
		preMatch.playButton.OnClick();
		GameView view = Started<GameView>("TennisScene");
		Host.Step(60);

		// The player takes the one set 6-0; the match ends as ScoreKeeperSystem ends it.
		Score player = All<Score>().Single(s => s.gameObject.name == "player");
		player.sets = 1;
		player.games = 6;
		player.totalGames = 6;
		GameOf(view).getMessageBus().matchComplete.dispatch();
		Host.Step(120);
		BestResultPractice best = app.storeManager.progressStore.retrievePractice("club2");
		Assert.Equal(3, best.stars);
		Assert.True(best.complete);

		// The finish message's continue shows the level progress; its OK leaves for the practice menu.
		All<FinishMessage>().Single().continueToMatchExit.OnClick();
		Host.Step(120);
		All<PracticeLevelProgress>().Single().transform.FindChild("OkButton").GetComponent<tk2dUIItem>().OnClick();
		Started<PracticeMenu>("PracticeMenu");
		Assert.Equal(3, tile("club2").tileData.stars);
		Assert.True(tile("club2").tileData.isCompleted);
	}
}
