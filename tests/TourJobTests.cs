using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static GameTest;

// Tour, live events, the daily challenge and tokens/wildcards, driven through the game's own views on the stand-in engine.
[Collection("Engine")]
public class TourJobTests
{
	private readonly ITestOutputHelper output;

	public TourJobTests(ITestOutputHelper output)
	{
		this.output = output;
	}

	// The pre-match view's Play, once the court has loaded and the button says so.
	private void play(PreMatchView preMatch)
	{
		for (int i = 0; i < 600 && preMatch.playButtonText.Text != StringsStore.Get("play"); i++) Host.Step();
		Assert.Equal(StringsStore.Get("play"), preMatch.playButtonText.Text);
		preMatch.playButton.OnClick();
	}

	// The pause button, the scorecard's forfeit and its confirmation, tapped; then the finish message's continue.
	private void forfeit(GameView view)
	{
		ClickPauseButton();
		Scorecard card = All<Scorecard>().Single();
		card.forfeitBtn.OnClick();
		Host.Step(5);
		card.forfeitDialogue.yesButton.OnClick();
		continueFromFinish();
	}

	// The match played by the player's taps and swipes to its end (its finish system running), as far as the scoreboard
	// and the umpire go: both sides struck the ball, and the scoreboard shows the score keeper's score. Returns the
	// player's and the opponent's final score.
	private Score[] playToTheEnd(GameView view)
	{
		int hits = 0;
		((Tennis)GameOf(view)).messageBus.hitBall.add((Delegate)new Action<object>(perfect => hits++));
		Participants match = All<Match>().Single().GetComponent<Participants>();
		Assert.True(PlayByTouch(() => All<FinishBaseSystem>().Any(f => f.enabled), 20000), "match over; " + string.Join("\n", Host.Exceptions.Select(e => e.ToString()).Distinct()));
		Score player = match.player1.score, opponent = match.player2.score;
		Assert.True(hits > player.totalPoints + opponent.totalPoints);
		Scoreboard board = All<Scoreboard>().Single();
		Assert.Equal(player.pointsName + " " + player.games + " " + opponent.pointsName + " " + opponent.games,
			board.points1.text + " " + board.games1.text + " " + board.points2.text + " " + board.games2.text);
		continueFromFinish();
		return new[] { player, opponent };
	}

	// The score the match's score keeper leaves when the player takes a points or games match
	// (as the game's own win path fills it), then the match bus's matchComplete.
	private void win(GameView view)
	{
		System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
		Tennis game = (Tennis)GameOf(view);
		GameObject player = (GameObject)typeof(Tennis).GetField("player", flags).GetValue(game);
		GameObject opponent = (GameObject)typeof(Tennis).GetField("opponent", flags).GetValue(game);
		MatchConfig match = (MatchConfig)typeof(GameViewBase).GetField("match", flags).GetValue(view);
		Score score = player.GetComponent<Score>();
		Score opponentScore = opponent.GetComponent<Score>();
		player.GetComponent<ScoreConfig>().set1 = 1;
		opponent.GetComponent<ScoreConfig>().set1 = 0;
		score.sets = 1;
		opponentScore.sets = 0;
		bool games = match.gameType.scoreType == "games";
		score.games = games ? match.gameType.gameLength / 2 : 0;
		score.points = games ? match.gameType.gameLength * 2 : match.gameType.gameLength;
		score.totalGames = score.games;
		score.totalPoints = score.points;
		score.won = true;
		game.messageBus.matchComplete.dispatch();
		continueFromFinish();
	}

	// The finish message's continue, once the finish system runs (after its character has loaded).
	private void continueFromFinish()
	{
		FinishBaseSystem finish = null;
		for (int i = 0; i < 600 && (finish == null || !finish.enabled); i++)
		{
			Host.Step();
			finish = All<FinishBaseSystem>().FirstOrDefault();
		}
		Assert.True(finish != null && finish.enabled, "finish system running; " + string.Join("\n", Host.Exceptions.Select(e => e.ToString()).Distinct()));
		Host.Step(10);
		All<FinishMessage>().Single().continueToMatchExit.OnClick();
	}

	// The tour menu's tile of the tournament.
	private static TourItemRenderer tile(Tour tour)
	{
		return All<TourItemRenderer>().Single(r => ((TourTileData)r.getData()).tour.matchId == tour.matchId);
	}

	[Fact]
	public void TourEntryDrawMatchAndResultsSubmitted()
	{
		App app = SignedIn();
		// Signed in to Google Play, where the achievements a match checks are reported.
		Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", "g-17:Player");
		try { app.storeManager.googlePlayService.login(); }
		finally { Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", null); }
		List<Tour> tours = app.storeManager.tourStore.retrieveTours();
		Assert.NotNull(tours);
		Tour tour = tours[0];
		app.pushView("TourMenu");
		Started<TourMenu>("TourMenu");
		tile(tour).buttonUIItem.OnClick();
		Started<TourIntroductionView>("TourIntroductionView");
		PlayTournamentWithToken entry = All<PlayTournamentWithToken>().Single();
		entry.playButton.OnClick();
		Started<DrawViewController>("DrawView");
		// Back from the draw, the paid tournament goes to its draw again, not to its introduction.
		Input.PressKey(KeyCode.Escape);
		Started<TourMenu>("TourMenu");
		tile(tour).buttonUIItem.OnClick();
		Started<DrawViewController>("DrawView");
		All<DrawPanel>().Single().play.OnClick();
		play(Started<PreMatchView>("PreMatch"));
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter reported = new System.IO.StringWriter();
		Console.SetOut(reported);
		try { win(Started<GameView>("TennisScene")); }
		finally { Console.SetOut(console); }
		Assert.Contains("Google Play Games: achievement " + Achievements.googleAchievemtsIds[Achievements.firstServe] + " 100%", reported.ToString());

		// The promotion offered after the first won round is closed; the won round goes back to the draw, stored with
		// the player in the next round.
		Host.Step(5);
		All<PromotionBundleBase>().Single().closeButton.OnClick();
		Started<DrawViewController>("DrawView");
		Assert.Equal(TourProgress.Round.R2, app.storeManager.tourStore.retrieveDrawStatus(tour).currentRound);
		All<DrawPanel>().Single().play.OnClick();
		play(Started<PreMatchView>("PreMatch"));
		forfeit(Started<GameView>("TennisScene"));
		Started<TournamentEndView>("TournamentEndView");

		// The forfeited second round ends the tournament: the result is stored, shown and submitted.
		TournamentResult result = app.storeManager.progressStore.retrieveTourResult(tour.seasonId, int.Parse(tour.matchId));
		Assert.NotNull(result);
		Assert.Equal(StringsStore.Get("pointsAchievedTitle") + " " + result.points, GameObject.Find("Points").GetComponent<tk2dTextMesh>().text);
		StandInServer.PlayerData player = ServerPlayer(app);
		Until(() => player.tour.Count > 0);
		System.Text.Json.Nodes.JsonObject submitted = player.tour.Values.Single();
		Assert.Equal(tour.matchId, submitted["matchId"].ToString());
		Assert.NotEmpty((System.Text.Json.Nodes.JsonArray)submitted["results"]);

		// The server's tournament list (what a menu fetches) gives the same result back to the progress store.
		bool fetched = false;
		app.storeManager.tourService.onTournamentResultsFetched.add(new Action(() => fetched = true));
		app.storeManager.tourService.fetchTournamentResults();
		Until(() => fetched);
		TournamentResult again = app.storeManager.progressStore.retrieveTourResult(tour.seasonId, int.Parse(tour.matchId));
		Assert.Equal(result.points, again.points);
		Assert.Equal(result.result, again.result);
		NoExceptions(output);
	}

	// The draw's Play, the pre-match Play and a won match, for each round of a tournament up to its final; gives the
	// rounds after which a promotion was offered.
	private List<int> winTournament(App app)
	{
		List<int> offered = new List<int>();
		for (int round = 0; round < 6; round++)
		{
			Started<DrawViewController>("DrawView");
			All<DrawPanel>().Single().play.OnClick();
			play(Started<PreMatchView>("PreMatch"));
			win(Started<GameView>("TennisScene"));
			// The promotions offered after the first won round and the first tournament are closed.
			Host.Step(5);
			foreach (PromotionBundleBase offer in All<PromotionBundleBase>())
			{
				offered.Add(round);
				offer.closeButton.OnClick();
			}
		}
		return offered;
	}

	[Fact]
	public void TournamentWonOpensTheNextAndItsTrophyReachesTheCabinet()
	{
		App app = SignedIn();
		app.pushView("TourMenu");
		Started<TourMenu>("TourMenu");
		TourItemRenderer first = All<TourItemRenderer>().Single(t => t.tileData.tour.matchId == "1");
		first.buttonUIItem.OnClick();
		Started<TourIntroductionView>("TourIntroductionView");
		All<PlayTournamentWithToken>().Single().playButton.OnClick();
		// One promotion after the first round and one after the first tournament's final: each sets its own flag.
		Assert.Equal(new[] { 0, 5 }, winTournament(app));

		// The won final, left by its finish message's continue, is reported as a win: the rating prompt a final won
		// brings comes up over its end view. The result is stored and the trophy given on the server.
		TournamentEndView end = Started<TournamentEndView>("TournamentEndView");
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<RateGame>());
		Assert.Equal(TourProgress.Round.Finish, app.storeManager.progressStore.retrieveTourResult(first.tileData.tour.seasonId, 1).result);
		StandInServer.PlayerData player = ServerPlayer(app);
		Until(() => player.trophies.Count == 1);

		// The win shared on Facebook (as the player's Facebook user): the post hands the buttons back once, so Continue
		// acts once.
		Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", "f-7:Winner");
		try
		{
			Click("FacebookShareButton");
			Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<FacebookPostPopup>() != null));
			UnityEngine.Object.FindObjectOfType<FacebookPostPopup>().postButton.OnClick();
			Host.Step(5);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", null); }
		Assert.Single(end.continueButton.OnClick.GetInvocationList());

		// Continue: the tour menu shows the winner's trophy on the first tournament and opens the second.
		end.continueButton.OnClick();
		Started<TourMenu>("TourMenu");
		List<TourItemRenderer> tiles = All<TourItemRenderer>();
		Assert.Equal(28, tiles.Count);
		TourItemRenderer won = tiles.Single(t => t.tileData.tour.matchId == "1");
		Assert.True(won.tileData.isCompleted);
		Assert.True(won.trophy.gameObject.activeSelf);
		Assert.Equal(TourTileData.State.Open, tiles.Single(t => t.tileData.tour.matchId == "2").tileData.state);

		// Once the player's trophies are fetched (as on signing in), the cabinet shows the tournament's.
		app.storeManager.trophyService.fetchTrophies(true);
		Until(() => (app.storeManager.accountStore.retrieveTrophies() ?? new List<STTrophy>()).Count == 1);
		app.pushView("ClubMenu");
		Started<ClubMenu>("ClubMenu");
		All<ClubItemRenderer>().First(t => (string)t.tileData.id == MenuNames.trophy).uiItem.OnClick();
		TrophyCabinet cabinet = Started<TrophyCabinet>("TrophyCabinet");
		Assert.Equal("1", cabinet.trophiesCount.text);
		Assert.Equal(first.tileData.tour.title, All<TrophyItemRenderer>().Single().tileData.trophy.title);
		NoExceptions(output);
	}

	[Fact]
	public void TournamentTwentyEightEndsTheSeason()
	{
		App app = SignedIn();
		int season = app.storeManager.tourService.getCurrentSeasonId();
		Tour last = app.storeManager.tourStore.retrieveTour(season, "28");
		Assert.Equal("28", last.matchId);
		app.pushView("TourIntroductionView", new Hashtable { { "tour", last } });
		Started<TourIntroductionView>("TourIntroductionView");
		All<PlayTournamentWithToken>().Single().playButton.OnClick();
		Started<DrawViewController>("DrawView");
		All<DrawPanel>().Single().play.OnClick();
		play(Started<PreMatchView>("PreMatch"));
		forfeit(Started<GameView>("TennisScene"));

		// Its end view shows the end-of-season panel in place of the season's, and the next season begins.
		TournamentEndView end = Started<TournamentEndView>("TournamentEndView");
		Assert.NotNull(end.endSeasonView);
		Assert.False(end.onGoingSeasonView.activeSelf);
		Assert.Equal(season + 1, app.storeManager.tourService.getCurrentSeasonId());
		NoExceptions(output);
	}

	// What the live menu does: fetch the events and results, then hand an event and its match to the intro.
	private LiveEvent fetchLiveEvent(App app, string matchId)
	{
		List<LiveEvent> events = null;
		app.storeManager.liveService.onEventDataFetch.addOnce(new Action<List<LiveEvent>, List<LiveEventResult>>((e, r) => events = e));
		// The events parse whole: nothing is logged from a parse's catch.
		System.IO.TextWriter console = Console.Out;
		System.IO.StringWriter log = new System.IO.StringWriter();
		Console.SetOut(log);
		try
		{
			app.storeManager.liveService.fetchLiveEventData(true);
			Until(() => events != null);
		}
		finally { Console.SetOut(console); }
		Assert.DoesNotContain("Exception", log.ToString());
		Assert.Equal(3, events.Count);
		return events.Single(e => e.matchId == matchId);
	}

	private void enterLiveEvent(App app, LiveEvent liveEvent)
	{
		MatchConfig match = app.storeManager.liveStore.retrieveMatch(liveEvent.matchId);
		app.pushView("LiveIntroductionView", new Hashtable { { "liveEvent", liveEvent }, { "matchConfig", match } });
		app.startMatch(match);
		Started<LiveIntroductionView>("LiveIntroductionView");
		All<LiveIntroduction>().Single().continueButton.OnClick();
		play(Started<PreMatchView>("PreMatch"));
	}

	[Fact]
	public void LiveEventFetchedPlayedAndResultSubmitted()
	{
		App app = SignedIn();
		LiveEvent liveEvent = fetchLiveEvent(app, "levels1");
		enterLiveEvent(app, liveEvent);
		// A tie-break: the first to 7 points, two clear.
		Score[] score = playToTheEnd(Started<GameView>("TennisScene"));
		int points = score[0].points, opponentPoints = score[1].points;
		Assert.True(Math.Max(points, opponentPoints) >= 7 && Math.Abs(points - opponentPoints) >= 2);
		Started<LiveEventEndView>("LiveEventEndView");

		LiveEventResult result = app.storeManager.progressStore.retrieveLiveEventResult("levels1");
		Assert.NotNull(result);
		Assert.Equal(points > opponentPoints, result.hasWon);
		StandInServer.PlayerData player = ServerPlayer(app);
		Until(() => player.live.ContainsKey("levels1"));
		Assert.Equal("final", player.live["levels1"]["state"].ToString());
		Assert.Equal(points.ToString(), player.live["levels1"]["player"]["points"].ToString());
		// A won event's trophy is the player's.
		if (result.hasWon)
			Assert.Equal(player.live["levels1"]["trophy"].ToString(), player.trophies.Single()["image"].ToString());

		LiveEventEnd panel = All<LiveEventEnd>().Single();
		Until(() => panel.messageTitle.text == StringsStore.Get(result.hasWon ? "liveWinLevelTitle" : "liveLoseLevelTitle"));

		// A levels event offers a replay, which goes back to the event's intro.
		Assert.True(panel.replayButtonSet.activeSelf);
		panel.replayButtonSet.transform.Find("ButtonsYTransform/ReplayButton").GetComponent<tk2dUIItem>().OnClick();
		Started<LiveIntroductionView>("LiveIntroductionView");
		NoExceptions(output);
	}

	[Fact]
	public void DailyChallengePlayedToItsEndShowsItsEndViewAndTheResultReachesTheServer()
	{
		App app = SignedIn();
		LiveEvent daily = fetchLiveEvent(app, "daily1");
		enterLiveEvent(app, daily);
		Score[] score = playToTheEnd(Started<GameView>("TennisScene"));
		Started<LiveEventEndView>("LiveEventEndView");

		LiveEventResult result = app.storeManager.progressStore.retrieveLiveEventResult("daily1");
		Assert.False(result.isForfeited);
		Assert.Equal(score[0].won, result.hasWon);
		Assert.Equal(daily.title, All<LiveEventEnd>().Single().eventTitle.text);
		StandInServer.PlayerData player = ServerPlayer(app);
		Until(() => player.live.ContainsKey("daily1"));
		// A daily's result stands in progress on the server until the event ends.
		Assert.Equal("inprogress", player.live["daily1"]["state"].ToString());
		Assert.Equal(score[0].games + "-" + score[1].games, player.live["daily1"]["player"]["games"] + "-" + player.live["daily1"]["opponent"]["games"]);
		NoExceptions(output);
	}

	[Fact]
	public void DailyChallengeShowsItsEndViewEvenWhenForfeited()
	{
		App app = SignedIn();
		LiveEvent daily = fetchLiveEvent(app, "daily1");
		Assert.True(daily.isDaily);
		enterLiveEvent(app, daily);
		forfeit(Started<GameView>("TennisScene"));
		Started<LiveEventEndView>("LiveEventEndView");

		Assert.True(app.storeManager.progressStore.retrieveLiveEventResult("daily1").isForfeited);
		Assert.Equal(daily.title, All<LiveEventEnd>().Single().eventTitle.text);
		StandInServer.PlayerData player = ServerPlayer(app);
		Until(() => player.live.ContainsKey("daily1"));
		Assert.Equal("forfeited", player.live["daily1"]["state"].ToString());
		NoExceptions(output);
	}

	[Fact]
	public void TokensEarnedInATokenEventPayATournamentEntryAndAreSynced()
	{
		App app = SignedIn();
		PurchaseStoreEncryptedDb purchases = (PurchaseStoreEncryptedDb)app.storeManager.purchaseStore.getPurchaseStore();
		StandInServer.PlayerData player = ServerPlayer(app);
		Assert.Equal(0.0, purchases.retrieveSetting("TokensForTournament"));

		// A won token event earns its tokens, which are synced to the server.
		LiveEvent tokenEvent = fetchLiveEvent(app, "token1");
		enterLiveEvent(app, tokenEvent);
		win(Started<GameView>("TennisScene"));
		Started<LiveEventEndView>("LiveEventEndView");
		Assert.Equal(2.0, purchases.retrieveSetting("TokensForTournament"));
		Until(() => player.tokens == 2);
		Until(() => !app.storeManager.tokenService.isSyncRequired);

		// The third tournament costs two tokens: the entry spends them and records the entry.
		Tour tour = app.storeManager.tourStore.retrieveTours().Single(t => t.matchId == "3");
		app.pushView("TourIntroductionView", new Hashtable { { "tour", tour } });
		Started<TourIntroductionView>("TourIntroductionView");
		All<PlayTournamentWithToken>().Single().playButton.OnClick();
		Started<DrawViewController>("DrawView");
		Assert.Equal(0.0, purchases.retrieveSetting("TokensForTournament"));
		TourRecord record = purchases.retrieveTourRecord();
		Assert.Equal("3", record.tournamentId);
		Assert.Equal((int)TourRecord.TourConsumable.TOKENS, record.consumed);
		Until(() => player.tokens == 0);

		// With no tokens and no wildcards the second tournament offers a wildcard purchase; the biller answers unpaid, so
		// none is added.
		Tour second = app.storeManager.tourStore.retrieveTours().Single(t => t.matchId == "2");
		app.pushView("TourIntroductionView", new Hashtable { { "tour", second } });
		Started<TourIntroductionView>("TourIntroductionView");
		Assert.Empty(All<PlayTournamentWithToken>());
		All<NotEnoughTokens>().Single().buyButton.OnClick();
		Host.Step(30);
		Assert.Equal(StringsStore.Get("iapFailedError"), Text(app.messagePopup, "Message"));
		Assert.Equal(0.0, purchases.retrieveSetting("WildCardsForTournament"));
		Assert.Equal("TourIntroductionView", Application.loadedLevelName);
		NoExceptions(output);
	}

	[Fact]
	public void TokensEarnedWithoutTheServerAreSyncedOnTheNextLaunch()
	{
		string data;
		App app = SignedIn(out data);
		LiveEvent tokenEvent = fetchLiveEvent(app, "token1");
		StandInServer.PlayerData player = ServerPlayer(app);

		// The server goes out of reach: the won event's tokens are kept, marked for a later sync.
		Host.ServerUrl = null;
		enterLiveEvent(app, tokenEvent);
		win(Started<GameView>("TennisScene"));
		Started<LiveEventEndView>("LiveEventEndView");
		Assert.Equal(2.0, ((PurchaseStoreEncryptedDb)app.storeManager.purchaseStore.getPurchaseStore()).retrieveSetting("TokensForTournament"));
		Assert.True(app.storeManager.tokenService.isSyncRequired);
		Assert.Equal(0, player.tokens);
		NoExceptions(output);

		LaunchOnline(data);
		// The second launch signs in as the player of the first (its purchase rows re-keyed to the server's id) and syncs.
		string first = Scene0.RunUntilFirstView(3000, view => { });
		Assert.Equal("TutorialView", first);
		Host.Exceptions.Clear();
		Assert.Equal(2.0, ((PurchaseStoreEncryptedDb)App.Instance().storeManager.purchaseStore.getPurchaseStore()).retrieveSetting("TokensForTournament"));
		Until(() => player.tokens == 2);
		Until(() => !App.Instance().storeManager.tokenService.isSyncRequired);
	}
}
