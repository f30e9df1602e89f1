using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static GameTest;

// The club's jobs (gear store, promotions and upsells, trophy cabinet, friends, rankings, settings, avatar on the
// server), driven through the game's own views on the stand-in engine.
[Collection("Engine")]
public class ClubJobTests
{
	private readonly ITestOutputHelper output;

	public ClubJobTests(ITestOutputHelper output)
	{
		this.output = output;
	}

	private static T server<T>(App app, Func<StandInServer.PlayerData, T> read)
	{
		lock (StandInServer.Store.sync)
		{
			return read(ServerPlayer(app));
		}
	}

	private static string serverAvatar(App app, string key)
	{
		return server(app, p => StandInServer.Store.text(p.avatar, key));
	}

	// The club view's tile of a section, clicked.
	private void openFromClub(App app, string section)
	{
		app.pushView("ClubMenu");
		Started<ClubMenu>("ClubMenu");
		All<ClubItemRenderer>().First(t => (string)t.tileData.id == section).uiItem.OnClick();
	}

	// A swipe of the view's list to the item at index.
	private static void swipeTo(int index)
	{
		GameObject.Find("Scroller").GetComponent<tk2dUIScrollableArea>().ScrollInstantlyToItemAt(index);
	}

	[Fact]
	public void GearStoreBuysUnpaidRestoresNothingAndEquipsOwnedRacquetsAndShoes()
	{
		App app = SignedIn();
		openFromClub(app, MenuNames.racquet);
		RacquetsMenu menu = Started<RacquetsMenu>("RacquetsMenu");
		RacquetDisplayPanel display = All<RacquetDisplayPanel>().Single();
		List<RacquetItemRenderer> tiles = All<RacquetItemRenderer>();
		Assert.Equal(app.storeManager.configStore.retrieveAllRacquets().Count, tiles.Count);
		string worn = app.storeManager.accountStore.retrievePlayerAvatar().racquet;
		Assert.Equal(worn, tiles.Single(t => t.tileData.inUse).tileData._id);

		// Buying: the racquet shows its price; the biller answers unpaid, the racquet stays unbought and the player is told.
		int index = tiles.FindIndex(t => !t.tileData.bought);
		swipeTo(index);
		RacquetTileData wanted = tiles[index].tileData;
		Assert.Same(wanted, display.data);
		Assert.StartsWith("$", tiles[index].price.text);
		Assert.Equal(StringsStore.Get("buy") + " " + tiles[index].price.text, display.buttonLabel.text);
		menu.buyButtonPressed();
		Host.Step(5);
		Assert.False(wanted.bought);
		Assert.False(app.storeManager.purchaseStore.isPurchased(wanted._id));
		Assert.Equal(StringsStore.Get("iapFailedError"), Text(app.messagePopup, "Message"));

		// Restoring finds nothing: the view comes back with the same racquets unbought.
		menu.restorePurchasesButton.OnClick();
		menu = Started<RacquetsMenu>("RacquetsMenu");
		Assert.False(All<RacquetItemRenderer>().Single(t => t.tileData._id == wanted._id).tileData.bought);

		// A racquet owned (as after a purchase) is selected: the avatar wears it, locally and on the server.
		tiles = All<RacquetItemRenderer>();
		swipeTo(index);
		display = All<RacquetDisplayPanel>().Single();
		display.data.bought = true;
		menu.buyButtonPressed();
		Assert.Equal(wanted._id, app.storeManager.accountStore.retrievePlayerAvatar().racquet);
		Until(() => serverAvatar(app, "racquet") == wanted._id);
		Until(() => !app.storeManager.accountStore.retrievePlayerAvatar().syncRequired);

		// The shoe shop, back in the club: its buy button selects an owned pair the same way.
		menu.handleBackButton();
		Started<ClubMenu>("ClubMenu");
		All<ClubItemRenderer>().First(t => (string)t.tileData.id == MenuNames.shoe).uiItem.OnClick();
		Started<ShoesMenu>("ShoesMenu");
		List<ShoeItemRenderer> shoes = All<ShoeItemRenderer>();
		Assert.Equal(app.storeManager.accountStore.retrievePlayerAvatar().shoes, shoes.Single(t => t.tileData.inUse).tileData._id);
		index = shoes.FindIndex(t => !t.tileData.bought);
		swipeTo(index);
		shoes[index].tileData.bought = true;
		All<ShoeDisplayPanel>().Single().buyButton.OnClick();
		Assert.Equal(shoes[index].tileData._id, app.storeManager.accountStore.retrievePlayerAvatar().shoes);
		Until(() => serverAvatar(app, "shoes") == shoes[index].tileData._id);
		NoExceptions(output);
	}

	[Fact]
	public void UpsellAndPromotionBundleAreShownAndBuyingStaysUnpaid()
	{
		App app = SignedIn();
		// Two matches lost: the training menu offers a racquet or shoes the player doesn't own.
		app.storeManager.settingsStore.store("matchLoseCount", 2);
		app.pushView("PracticeMenu");
		Started<PracticeMenu>("PracticeMenu");
		UpsellBase upsell = All<UpsellBase>().Single();
		Assert.False(string.IsNullOrEmpty(upsell.title.text));
		upsell.buyButton.OnClick();
		Host.Step(5);
		Assert.Equal(StringsStore.Get("iapFailedError"), Text(app.messagePopup, "Message"));
		// Its store button opens the shoe shop, where buying stays unpaid as well.
		upsell.storeButton.OnClick();
		Started<ShoesMenu>("ShoesMenu");
		swipeTo(1);
		ShoeDisplayPanel display = All<ShoeDisplayPanel>().Single();
		display.buyButton.OnClick();
		Host.Step(5);
		Assert.Equal(StringsStore.Get("iapFailedError"), Text(app.messagePopup, "Message"));

		// Training reaches Pro: its OK offers the pro pack bundle with its saving; buying it stays unpaid and closing it
		// leads to the tour.
		PracticeLevelProgress progress = PracticeLevelProgress.create(ProgressStore.TrainingLevel.Pro);
		progress.transform.FindChild("OkButton").GetComponent<tk2dUIItem>().OnClick();
		PromotionBundleBase bundle = All<PromotionBundleBase>().Single();
		Assert.IsType<PropackBundle>(bundle);
		Assert.StartsWith(StringsStore.Get("buy"), bundle.buyButtonText.text);
		Assert.StartsWith("SAVE ", bundle.transform.Find("SpecialOffer/text/save").GetComponent<tk2dTextMesh>().text);
		bundle.buyButton.OnClick();
		Host.Step(5);
		Assert.Equal(StringsStore.Get("iapFailedError"), Text(app.messagePopup, "Message"));
		Assert.False(app.storeManager.purchaseStore.isPurchased(PromotionBundleBase.racquetId(PromotionBundleBase.PromotionName.Propack)));
		bundle.closeButton.OnClick();
		Started<TourMenu>("TourMenu");
		NoExceptions(output);
	}

	[Fact]
	public void TrophiesWonOnTheServerAreFetchedIntoTheCabinet()
	{
		App app = SignedIn();
		// Two trophies the server holds for the player (won in live events).
		long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		lock (StandInServer.Store.sync)
		{
			StandInServer.PlayerData player = ServerPlayer(app);
			foreach (string title in new[] { "Spring Cup", "Autumn Cup" })
			{
				System.Text.Json.Nodes.JsonObject trophy = new System.Text.Json.Nodes.JsonObject();
				trophy["title"] = title;
				trophy["description"] = "Won";
				trophy["time"] = now - (title == "Spring Cup" ? 60 : 0);
				trophy["gameMode"] = "live";
				trophy["image"] = "cup";
				player.trophies.Add(trophy);
			}
		}
		// As on signing in: the trophies are fetched into the account store.
		app.storeManager.trophyService.fetchTrophies(true);
		Until(() => (app.storeManager.accountStore.retrieveTrophies() ?? new List<STTrophy>()).Count == 2);
		Assert.Equal(new[] { "Autumn Cup", "Spring Cup" }, app.storeManager.accountStore.retrieveTrophies().Select(t => t.title));
		Assert.Equal(2.0, app.storeManager.settingsStore.retrieve("livetrophiesCount"));

		openFromClub(app, MenuNames.trophy);
		TrophyCabinet cabinet = Started<TrophyCabinet>("TrophyCabinet");
		Assert.Equal("2", cabinet.trophiesCount.text);
		Assert.Equal(string.Empty, cabinet.emptyCabinetMessage.text);
		List<TrophyItemRenderer> tiles = All<TrophyItemRenderer>();
		Assert.Equal(2, tiles.Count);
		// A trophy tile opens the detail panel with its title.
		TrophyItemRenderer spring = tiles.Single(t => t.tileData.trophy.title == "Spring Cup");
		spring.uiItem.OnClick();
		Host.Step(20);
		Assert.True(cabinet.trophyDetailPanel.gameObject.activeSelf);
		Assert.Equal("Spring Cup", cabinet.trophyDetailPanel.trophyEvent.text);
		NoExceptions(output);
	}

	[Fact]
	public void FriendsSearchFindsAPlayerOnTheServerAndFollowingReachesIt()
	{
		App app = SignedIn();
		// Another player on the server stand-in; this one has a GarteNo account, which the search needs.
		string otherId;
		lock (StandInServer.Store.sync)
		{
			StandInServer.PlayerData other = StandInServer.Store.create();
			other.displayName = "Rafaela";
			otherId = other.playerId;
		}
		app.storeManager.accountStore.updatePlayerGarteNoStatus(true);

		openFromClub(app, MenuNames.friend);
		FriendsSceneController friends = Started<FriendsSceneController>("FriendsScene");
		friends.garteNoButton.OnClick();
		SearchFriendsPopup search = All<SearchFriendsPopup>().Single();
		Host.Step(10);
		GameObject.Find("EmailInput").GetComponent<tk2dUITextInput>().Text = "rafa";
		search.searchButtonClicked.OnClick();
		Until(() => All<FriendItemRenderer>().Count == 1);
		FriendItemRenderer found = All<FriendItemRenderer>().Single();
		Assert.Equal(otherId, found.tileData.playerId);

		// Follow, then back: the follow is sent as the results close, and the friends list shows the player.
		found.followButton.OnClick();
		Assert.Equal(StringsStore.Get("following"), found.followText.Text);
		friends.handleBackButton();
		Until(() => server(app, p => p.following.ContainsKey(otherId)));
		Until(() => All<PlayerRankItemRenderer>().Count == 1);
		Assert.Equal(otherId, app.storeManager.accountStore.loadFollowedPlayers().Single().player.playerId);
		NoExceptions(output);
	}

	[Fact]
	public void RankingsShowTheTourResultsFetchedFromTheServer()
	{
		string data;
		App app = SignedIn(out data);
		// A tournament the player finished, as the server stand-in keeps it: the player third behind two tour players.
		lock (StandInServer.Store.sync)
		{
			StandInServer.PlayerData player = ServerPlayer(app);
			System.Text.Json.Nodes.JsonArray results = new System.Text.Json.Nodes.JsonArray();
			string[] ids = { "m01", "m02", "user" };
			for (int i = 0; i < ids.Length; i++)
			{
				System.Text.Json.Nodes.JsonObject row = new System.Text.Json.Nodes.JsonObject();
				row["player"] = ids[i];
				row["rank"] = i + 1;
				row["seedId"] = i + 1;
				row["round"] = 3 - i;
				row["total"] = 300 - 100 * i;
				row["cumulative"] = 300 - 100 * i;
				results.Add(row);
			}
			System.Text.Json.Nodes.JsonObject tournament = new System.Text.Json.Nodes.JsonObject();
			tournament["playerId"] = player.playerId;
			tournament["matchId"] = 1;
			tournament["season"] = DateTime.UtcNow.Year;
			tournament["tourId"] = player.tourId;
			tournament["results"] = results;
			player.tour[DateTime.UtcNow.Year + "_1"] = tournament;
		}
		// As on signing in: the tour results are fetched into the progress store.
		bool fetched = false;
		app.storeManager.tourService.onTournamentResultsFetched.add(new Action(() => fetched = true));
		app.storeManager.tourService.fetchTournamentResults();
		Until(() => fetched);

		openFromClub(app, MenuNames.ranking);
		Started<RankingSceneController>("RankingScene");
		List<RankItemRenderer> rows = All<RankItemRenderer>();
		Assert.Equal(3, rows.Count);
		Assert.Equal(new[] { "m01", "m02", "user" }, rows.OrderBy(r => r.tileData.rankInt).Select(r => r.tileData.playerId));
		RankItemRenderer mine = rows.Single(r => r.tileData.playerId == "user");
		Assert.Equal("3", mine.rank.text);
		Assert.Equal("100", mine.points.text);
		Assert.Equal(app.storeManager.accountStore.retrievePlayer().displayName, mine.displayName.text);

		// The view fetches the server's tables into the store; a tour list fetched anew (its file gone) fetches the
		// player's tour rank.
		PlayerAccount account = app.storeManager.accountStore.retrievePlayer();
		Until(() => app.storeManager.playerLocalizedRankStore.retrievePlayerRanking().world.players.Count > 0);
		UnityScript.Lang.Array world = app.storeManager.playerLocalizedRankStore.retrievePlayerRanking().world.players;
		Assert.Contains(world.Cast<PlayerRank>(), r => r.playerid.ToString() == account.playerId);
		File.Delete(Path.Combine(data, "db", "mensTour.json"));
		app.storeManager.tourStore.clearCache();
		Assert.Null(app.storeManager.tourStore.retrieveTours());
		Until(() => app.storeManager.playerTourRankStore.loadPlayerRankFromDB(account).current != null);
		Assert.True(app.storeManager.playerTourRankStore.loadPlayerRankFromDB(account).current.worldRank > 0);
		NoExceptions(output);
	}

	[Fact]
	public void MainMenuShowsThePromotionAndItsSettingsPopupOpensAboutLogInAndChangeTour()
	{
		App app = SignedIn();
		// The server stand-in's promos.json, downloaded at the start, gives the menu its promotion tile.
		Until(() => app.storeManager.promoStore.retrieveCurrent() != null);
		app.pushView("MainMenu");
		MainMenu menu = Started<MainMenu>("MainMenu");
		MainMenuItemRenderer promo = All<MainMenuItemRenderer>().Single(t => (string)t.getData().id == MenuNames.promo);
		Assert.Equal("summerCup", ((MainMenuTileData)promo.getData()).promo.campaign);
		menu.settingsButton.OnClick();
		// About: the about view comes up with the disclaimer and credits, and the popup closes.
		Click("AboutButton");
		Host.Step(2);
		AboutUsMenu about = All<AboutUsMenu>().Single();
		Assert.True(about.prepared);
		Assert.Equal(StringsStore.Get("disclaimerMessageFull"), about.disclaimerText.text);
		Assert.Equal(StringsStore.Get("aboutUsDescription1"), about.creditsText.text);
		Assert.Empty(All<SettingPopupController>());

		// Log In, from a new popup: the login view; back returns to the menu.
		menu.settingsButton.OnClick();
		Click("LogInButton");
		Started<AnonymousLoginController>("Login");
		Input.PressKey(KeyCode.Escape);
		menu = Started<MainMenu>("MainMenu");

		// Change tour, from a new popup: the tour selection view in its change-tour form.
		menu.settingsButton.OnClick();
		Click("ChangeTourButton");
		TourSelectionMenu change = Started<TourSelectionMenu>("ChangeTourMenu");
		NoExceptions(output);
	}

	[Fact]
	public void AvatarSavedInTheAppearanceViewReachesTheServerAndComesBack()
	{
		App app = SignedIn();
		CustomizeAppearanceControl skin = AppearanceControls();
		app.pushView("PracticeMenu");
		Started<PracticeMenu>("PracticeMenu").settingsButton.OnClick();
		ChangeAppearanceScene scene = Started<ChangeAppearanceScene>("ChangeAppearanceScene");
		skin.nextbutton.OnClick();
		scene.nameInput.Text = "Serena";
		scene.handleBackButton();
		Started<PracticeMenu>("PracticeMenu");
		Until(() => server(app, p => p.displayName) == "Serena");
		Until(() => serverAvatar(app, "skinColour") == CharacterConfig.skinColor2);
		Until(() => !app.storeManager.accountStore.retrievePlayerAvatar().syncRequired && !app.storeManager.accountStore.retrievePlayer().displayNameSyncRequired);

		// Fetched back (as a sign-in on another device does), the avatar is the one saved.
		STAvatar fetched = null;
		app.storeManager.avatarService.onAvatarFetched.add(new Action<STAvatar>(a => fetched = a));
		app.storeManager.avatarService.fetchAvatar();
		Until(() => fetched != null);
		STAvatar saved = app.storeManager.accountStore.retrievePlayerAvatar();
		Assert.Equal(STCommon.HexToRGB(CharacterConfig.skinColor2), fetched.skinColour);
		Assert.Equal(saved.racquet, fetched.racquet);
		Assert.Equal(saved.hairStyle, fetched.hairStyle);
		Assert.Equal(saved.female, fetched.female);
		NoExceptions(output);
	}

	[Fact]
	public void SoundToggledOnTheMatchScorecardIsStoredInSettings()
	{
		GameTest.NewDataFolder();
		App app = Boot("sound");
		app.storeManager.settingsStore.store("tutorialCompleted", 1);
		// The first drill, from the training menu.
		app.pushView("PracticeMenu");
		Started<PracticeMenu>("PracticeMenu");
		All<PracticeItemRenderer>().Single(t => t.tileData.match != null && t.tileData.match.id == "practiceM1").transform.FindChild("Playbg").GetComponent<tk2dUIItem>().OnClick();
		Started<PracticeIntroductionView>("PracticeIntroduction");
		All<PracticeIntroduction>().Single().continueButton.OnClick();
		Started<PracticeGameView>("PracticeGameView");
		Host.Step(30);
		Assert.Equal(1.0, app.storeManager.settingsStore.retrieve("soundVolume"));

		// The scorecard's sound button turns the sound off, the other one on again; each choice is stored.
		Scorecard card = All<Scorecard>().Single();
		card.soundOnBtn.OnClick();
		Host.Step(2);
		Assert.Equal(0.0, app.storeManager.settingsStore.retrieve("soundVolume"));
		Assert.True(card.soundOffBtn.gameObject.activeSelf);
		card.soundOffBtn.OnClick();
		Host.Step(2);
		Assert.Equal(1.0, app.storeManager.settingsStore.retrieve("soundVolume"));
		// The drill's own systems are the match job's; faults on the sound path are this one's.
		List<Exception> faults = Host.Exceptions.Where(e => e.StackTrace != null && (e.StackTrace.Contains("Scorecard") || e.StackTrace.Contains("GameViewBase") || e.StackTrace.Contains("SettingsStore"))).ToList();
		foreach (Exception e in faults) output.WriteLine(e.ToString());
		Assert.Empty(faults);
	}
}
