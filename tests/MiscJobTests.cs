using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTest;
using Object = UnityEngine.Object;

/// <summary>
/// Background/foreground, push, rating, strings, downloads, achievements, ads, sharing, developer views,
/// the bundled data read through the game's stores, and App/ViewContainer lifetimes.
/// </summary>
[Collection("Engine")]
public class MiscJobTests
{
	// Runs action with Debug.LogError's output (standard error) captured, and returns that output.
	static string errorsOf(Action action)
	{
		TextWriter old = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try { action(); }
		finally { Console.SetError(old); }
		return errors.ToString();
	}

	// Runs action with the console's standard output captured (Flurry/GA lines, Debug.Log), and returns that output.
	static string outputOf(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}

	// The server stand-in's downloads folder (see GameTest.Online): a file put there is served with its write time
	// as Last-Modified.
	static string download(string name)
	{
		return Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "db", name);
	}

	static readonly Dictionary<string, string> shipped = new Dictionary<string, string>();

	static void publish(string name, string text, DateTime modified)
	{
		if (!shipped.ContainsKey(name)) shipped[name] = File.ReadAllText(download(name));
		File.WriteAllText(download(name), text);
		File.SetLastWriteTimeUtc(download(name), modified);
	}

	// The shipped file back in place of the one a test published.
	static void unpublish(string name)
	{
		if (shipped.ContainsKey(name)) File.WriteAllText(download(name), shipped[name]);
	}

	// A launch through scene 0 with the server stand-in reachable, up to the first view.
	static App launchOnline(string data)
	{
		LaunchOnline(data);
		string first = null;
		runUntil(() => (first = Scene0.RunUntilFirstView(1, view => { })) != null);
		Assert.Equal("TourSelectionMenu", first);
		return App.Instance();
	}

	static MatchConfig tourMatch(int level)
	{
		MatchConfig match = new MatchConfig();
		match.id = "1";
		match.gameMode = "tour";
		match.gameLevel = level;
		return match;
	}

	// A match view pushed over the menu and ended the way GameViewBase.exit ends it; returns the view shown then.
	static string playAndEnd(App app, bool won, MatchConfig match)
	{
		app.pushView("ModeSelectionScene");
		Scene0.Run(200, view => { });
		app.endMatch(won, false, match);
		string shown = null;
		Scene0.Run(200, view => shown = view);
		return shown;
	}

	// On a fresh data folder the stores open without an error and read the bundled data: the drills, tutorials and
	// bosses with their opponents, the default gear, the strings, both tours, and the billing inventory.
	[Fact]
	public void StoresOpenWithoutErrorsAndReadTheBundledData()
	{
		GameTest.NewDataFolder();
		App app = null;
		string errors = null;
		string output = outputOf(() => errors = errorsOf(() => app = NewApp()));
		Assert.Equal("", errors);
		Assert.Contains("Unibill: ready", output);
		StoreManager stores = app.storeManager;
		stores.accountStore.insertDefaultPlayerIfEmpty();
		stores.accountStore.switchAvatar(false);
		foreach (string id in new[] { "tutorial1", "tutorial2", "practiceM1", "practiceF1", "club1", "club2" })
		{
			MatchConfig match = stores.playersStore.retrieveMatch(id);
			Assert.False(string.IsNullOrEmpty(match.opponent.shortName), id);
		}
		Assert.True(stores.playersStore.retrievePlayer("youFemale").female);
		Assert.Equal(1.0, stores.configStore.retrieveRacquet("standard").powerFactor);
		Assert.Equal(19.0, stores.configStore.retrieveShoe("stickBasic").runningSpeedMale);
		Assert.Equal(Color.white, stores.configStore.retrieveClothes("M_F_standard").kitColour);
		Assert.Equal("Deuce", StringsStore.Get("overlayDeuce"));
		List<Tour> tours = stores.tourStore.retrieveTours();
		Assert.Equal("1", tours[0].matchId);
		Assert.Equal(63, tours[0].players.Count);
		Assert.False(((PlayerConfig)tours[0].players[0]).female);
		stores.tourStore.clearCache();
		stores.tourStore.setJsonFileName(true);
		Assert.True(((PlayerConfig)stores.tourStore.retrieveTours()[0].players[0]).female);
	}

	// A key missing from the JSON reads as an empty node: a live event's opponent, sent without points, parses to none
	// without an error.
	[Fact]
	public void AnOpponentSentWithoutPointsHasNone()
	{
		PlayerConfig opponent = null;
		string logged = outputOf(() => opponent = PlayerConfig.parseJSON((SimpleJSON.JSONClass)SimpleJSON.JSON.Parse("{\"shortName\":\"P. Champion\"}")));
		Assert.Equal("P. Champion", opponent.shortName);
		Assert.Empty(opponent.previousSeasonTournamentPoints);
		Assert.DoesNotContain("Exception", logged);
	}

	[Fact]
	public void AppIsKeptAcrossALevelLoadAndAViewStartsOnlyWhenEnabled()
	{
		GameTest.NewDataFolder();
		App app = App.Instance();
		Assert.Same(app, App.Instance());
		Application.LoadLevel("ModeSelectionScene");
		Host.Step();
		Assert.True(app);
		Assert.Same(app, App.Instance());
		Assert.Single(Object.FindObjectsOfType(typeof(App)));
		ViewContainer view = GameObject.Find("ModeSelectionSceneController").GetComponent<ViewContainer>();
		tk2dUIItem config = GameObject.Find("GameConfig").GetComponent<tk2dUIItem>();
		Assert.True(view.prepared);
		Assert.False(view.enabled);
		Assert.Null(config.OnClick);
		view.enabled = true;
		Assert.NotNull(config.OnClick);
	}

	// The strings come from the device language's database, English when the game has none for it.
	[Theory]
	[InlineData(SystemLanguage.Spanish, "Iguales")]
	[InlineData(SystemLanguage.French, "\u00c9galit\u00e9")]
	[InlineData(SystemLanguage.German, "Deuce")]
	public void StringsFollowTheDeviceLanguage(SystemLanguage language, string deuce)
	{
		GameTest.NewDataFolder();
		Host.Language = language;
		try
		{
			NewApp();
			Assert.Equal(deuce, StringsStore.Get("overlayDeuce"));
		}
		finally { Host.Language = SystemLanguage.English; }
	}

	// With the shipped rating.json (on for this version), a tour win at level 5 brings up the rating prompt over the
	// menu; a loss does not; rating sets ratingComplete.
	[Fact]
	public void RatingPromptAfterATourWinAtLevelFive()
	{
		App app = launchOnline(GameTest.NewDataFolder());
		Assert.Equal("TourSelectionMenu", playAndEnd(app, false, tourMatch(5)));
		Assert.Null(Object.FindObjectOfType<RateGame>());
		Assert.Equal("TourSelectionMenu", playAndEnd(app, true, tourMatch(5)));
		RateGame prompt = Object.FindObjectOfType<RateGame>();
		Assert.NotNull(prompt);
		Assert.Equal(1.0, app.storeManager.settingsStore.retrieve("timesRatingShown"));
		string output = outputOf(() => prompt.transform.FindChild("OkButton").GetComponent<tk2dUIItem>().OnClick());
		Assert.Equal(1.0, app.storeManager.settingsStore.retrieve("ratingComplete"));
		Assert.Contains("Application.OpenURL: market://", output);
		Assert.Empty(Host.Exceptions);
	}

	// The interstitial is prepared for the second match, never loads, and the match ends back on
	// the menu without an ad (and its Flurry lines are logged).
	[Fact]
	public void InterstitialNeverLoadsAndTheMatchEndsWithoutAnAd()
	{
		App app = launchOnline(GameTest.NewDataFolder());
		app.storeManager.settingsStore.store("matchesPlayed", 1);
		string output = outputOf(() => app.startMatch(tourMatch(1)));
		Assert.Contains("Flurry event: MoPub_Free_Interstitial_LoadFailed", output);
		Assert.NotNull(GameObject.Find("InterstitialAdViewController"));
		Assert.Equal("TourSelectionMenu", playAndEnd(app, true, tourMatch(1)));
		Assert.Null(GameObject.Find("InterstitialAdViewController"));
		Assert.Equal(2.0, app.storeManager.settingsStore.retrieve("matchesPlayed"));
		Assert.Empty(Host.Exceptions);
	}

	// A fresh install online fetches players.db, its language db, the tours and the min versions from the server
	// stand-in's downloads; a mode whose min version is above the app's is gated.
	[Fact]
	public void ContentIsDownloadedAndModesAreGatedByMinVersion()
	{
		publish("minVersions.json", "[{\"store\":\"apple\",\"minVersion\":{\"tour\":\"0.1\"}},{\"store\":\"google\",\"minVersion\":{\"training\":\"1.0.0\",\"tour\":\"1.2\",\"challenges\":\"0.9.5\"}}]", DateTime.UtcNow.AddHours(-1));
		try
		{
			string data = GameTest.NewDataFolder();
			App app = launchOnline(data);
			SettingsStore settings = app.storeManager.settingsStore;
			Assert.True(settings.retrieve("playersDownloaded") > 0);
			Assert.True(settings.retrieve("languageDownloadeden") > 0);
			Assert.False(File.Exists(Path.Combine(data, "db", "temp.players.db")));
			Assert.True(app.storeManager.minVersionStore.isPracticeModeEnabled);
			Assert.False(app.storeManager.minVersionStore.isTourModeEnabled);
			Assert.True(app.storeManager.minVersionStore.isLiveModeEnabled);

			Click("MenButton");
			File.Delete(Path.Combine(data, "db", "mensTour.json"));
			TourStore tours = app.storeManager.tourStore;
			tours.clearCache();
			Assert.Null(tours.retrieveTours());
			Assert.True(runUntil(() => tours.retrieveTours() != null));
			Assert.Equal(63, tours.retrieveTours()[0].players.Count);

			// The gated tour's tile leads to the update view, whose button opens the store.
			Assert.True(runUntil(() => View() == "TutorialView"));
			app.pushView("MainMenu");
			Started<MainMenu>("MainMenu");
			All<MainMenuItemRenderer>().First(r => (string)r.getData().id == MenuNames.tour).uiItem.OnClick();
			UpdateGame update = Started<UpdateGame>("UpdateGame");
			Assert.Contains("Application.OpenURL: market://", outputOf(() => update.updateButton.OnClick()));
		}
		finally { unpublish("minVersions.json"); }
	}

	// The rating config, players.db and the language db are fetched with If-Modified-Since: an unchanged file keeps
	// what was stored, a newer one replaces it.
	[Fact]
	public void DownloadsAskIfModifiedSinceTheLastOne()
	{
		try
		{
			string data = GameTest.NewDataFolder();
			publish("rating.json", "[{\"store\":\"google\",\"versions\":{\"1.0.0\":\"on\"}}]", DateTime.UtcNow.AddHours(-1));
			App app = launchOnline(data);
			Assert.True(app.storeManager.ratingStore.shouldShowRatingForCurrentAppVersion());
			double hourAgo = timestamp.forDate(DateTime.UtcNow.AddHours(-1));
			app.storeManager.settingsStore.store("ratingsDownloaded", hourAgo);
			publish("rating.json", "[{\"store\":\"google\",\"versions\":{\"1.0.0\":\"off\"}}]", DateTime.UtcNow.AddHours(-2));
			app = launchOnline(data);
			Assert.True(app.storeManager.ratingStore.shouldShowRatingForCurrentAppVersion());
			Assert.True(app.storeManager.settingsStore.retrieve("ratingsDownloaded") > hourAgo);
			File.SetLastWriteTimeUtc(download("rating.json"), DateTime.UtcNow);
			app = launchOnline(data);
			Assert.False(app.storeManager.ratingStore.shouldShowRatingForCurrentAppVersion());

			// players.db and the language db, last downloaded long ago, are due: the server stand-in serves its newer ones.
			DateTime longAgo = new DateTime(2024, 1, 1, 0, 0, 0, DateTimeKind.Utc);
			app.storeManager.settingsStore.store("playersDownloaded", timestamp.forDate(longAgo));
			app.storeManager.settingsStore.store("languageDownloadeden", timestamp.forDate(longAgo));
			File.SetLastWriteTimeUtc(download("players.db"), DateTime.UtcNow.AddHours(-1));
			File.SetLastWriteTimeUtc(download("en.db"), DateTime.UtcNow.AddHours(-1));
			string served = outputOf(() =>
			{
				SettingsStore settings = launchOnline(data).storeManager.settingsStore;
				runUntil(() => settings.retrieve("playersDownloaded") > timestamp.forDate(longAgo) && settings.retrieve("languageDownloadeden") > timestamp.forDate(longAgo));
				Host.Step(10);
			});
			Assert.Contains("GET /db/sticktennistour/players.db?q=1399468450 -> 200", served);
			Assert.Contains("GET /db/tennistour/en.db -> 200", served);
		}
		finally { unpublish("rating.json"); }
	}

	// With a device push token the account is registered on the server; a notification's deep link opens the live menu,
	// or the main menu while live mode is below its min version.
	[Fact]
	public void PushRegistrationAndDeepLinks()
	{
		PushNotificationRegisteration.token = "device-push-token";
		try
		{
			string data = GameTest.NewDataFolder();
			App app = launchOnline(data);
			Click("MenButton");
			Assert.True(runUntil(() => StandInServer.Store.state.pushRegistrations.Exists(r => (string)r["pushId"] == "device-push-token")));
			string playerId = app.storeManager.accountStore.retrievePlayer().playerId;
			Assert.Contains(StandInServer.Store.state.pushRegistrations, r => (string)r["userId"] == playerId && (string)r["pushId"] == "device-push-token" && (string)r["pushService"] == "google" && (string)r["language"] == "en");

			Hashtable link = new Hashtable();
			link["menuDeeplink"] = "liveEventTile";
			link["matchId"] = "42";
			PushNotificationRegisteration.remoteNotifications = new List<IDictionary> { link };
			// The shipped minVersions.json, which this version passes, is read.
			Assert.Equal("LiveMenu", openedLevel(GameTest.NewDataFolder()));
			Assert.True(runUntil(() => App.Instance().storeManager.settingsStore.retrieveString("minVersionLive") == "1.0.0"));
			publish("minVersions.json", "[{\"store\":\"google\",\"minVersion\":{\"challenges\":\"9.0\"}}]", DateTime.UtcNow.AddHours(-1));
			Assert.Equal("MainMenu", openedLevel(GameTest.NewDataFolder()));
		}
		finally
		{
			PushNotificationRegisteration.token = null;
			PushNotificationRegisteration.remoteNotifications = null;
			unpublish("minVersions.json");
		}
	}

	// Runs frames until done holds (the server stand-in answers on its own thread), for at most ten seconds.
	static bool runUntil(Func<bool> done)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(10);
		while (!done() && DateTime.UtcNow < end)
		{
			Host.Step();
			System.Threading.Thread.Sleep(5);
		}
		return done();
	}

	// A launch online through scene 0; the level the app has loaded after the splash.
	static string openedLevel(string data)
	{
		LaunchOnline(data);
		runUntil(() => Application.loadedLevelName != "Splash");
		return Application.loadedLevelName;
	}

	// A completed achievement goes to Google Play Games under its mapped id once the player is signed in there,
	// and to nobody before.
	[Fact]
	public void AchievementsAreReportedToTheSignedInService()
	{
		try
		{
			App app = launchOnline(GameTest.NewDataFolder());
			StoreManager stores = app.storeManager;
			string before = outputOf(() => stores.achievementService.achievementComplete(Achievements.noviceBoss));
			Assert.DoesNotContain("achievement", before);
			Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", "g-77:Player");
			stores.googlePlayService.login();
			Assert.True(stores.googlePlayService.isLoggedIn());
			string after = outputOf(() => stores.achievementService.achievementComplete(Achievements.noviceBoss));
			Assert.Contains("Google Play Games: achievement " + Achievements.googleAchievemtsIds[Achievements.noviceBoss] + " 100%", after);
			Assert.DoesNotContain("not signed in", after);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", null); }
	}

	// The end views' share buttons post a screenshot with the brag message, to Twitter through Soomla and to Facebook
	// through its bridge, and hand the result back.
	[Fact]
	public void ScreenshotsAreSharedOnTwitterAndFacebook()
	{
		Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", "s-5:Sharer");
		try
		{
			App app = launchOnline(GameTest.NewDataFolder());
			StoreManager stores = app.storeManager;
			ShareTarget target = new GameObject("ShareTarget").AddComponent<ShareTarget>();
			Assert.True(stores.twitterService.canPostScreenshotToTwitter());
			stores.twitterService.postScreenshotToTwitter("I won", "http://example.test/", "ShareTarget", "screenshotPostedToTwitter");
			Host.Step();
			TwitterPostPopup twitter = Object.FindObjectOfType<TwitterPostPopup>();
			string tweeted = outputOf(() => { twitter.postButton.OnClick(); Host.Step(5); });
			Assert.Contains("Soomla Profile: twitter image stick_tennis_live.png \"I won http://example.test/ \" for s-5", tweeted);
			Assert.Equal("screenshotPostedToTwitter", target.called);
			// A cancelled tweet isn't a share: the target only brings its screen back.
			stores.twitterService.postScreenshotToTwitter("I won", "http://example.test/", "ShareTarget", "screenshotPostedToTwitter");
			Host.Step();
			Object.FindObjectOfType<TwitterPostPopup>().cancelButton.OnClick();
			Assert.Equal("showNormalView", target.called);

			stores.facebookService.login();
			Host.Step();
			Assert.True(stores.facebookService.canPostScreenshotToFB());
			string error = "none";
			bool cancelled = true;
			((SocialService)stores.facebookService).onScreenshotPosted.add(new Action<string, bool>((e, c) => { error = e; cancelled = c; }));
			stores.facebookService.postScreenshotToFB("I won", "http://example.test/", "ShareTarget", "screenshotPostedToFB");
			Host.Step();
			string posted = outputOf(() => { Object.FindObjectOfType<FacebookPostPopup>().postButton.OnClick(); Host.Step(5); });
			Assert.Contains("Facebook: screenshot post accepted", posted);
			Assert.Null(error);
			Assert.False(cancelled);
			Assert.Empty(Host.Exceptions);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SOCIAL_USER", null); }
	}

	// The developer views come up: mode selection leads to the configuration input (its player lists filled from
	// players.db), and the SDK test view goes back to mode selection.
	[Fact]
	public void DeveloperViewsComeUp()
	{
		App app = launchOnline(GameTest.NewDataFolder());
		string shown = null;
		app.pushView("ModeSelectionScene");
		Scene0.Run(200, view => shown = view);
		Assert.Equal("ModeSelectionScene", shown);
		Click("GameConfig");
		Scene0.Run(200, view => shown = view);
		Assert.Equal("ConfigurationInput", shown);
		Assert.Equal("youMale", ((ConfigurationInputController)app.currentView).selectedPlayer.text);
		app.replaceView("SDKTestScene");
		Scene0.Run(200, view => shown = view);
		Assert.Equal("SDKTestScene", shown);
		Input.PressKey(KeyCode.Escape);
		Scene0.Run(200, view => shown = view);
		Assert.Equal("ModeSelectionScene", shown);
		Assert.Empty(Host.Exceptions);
	}

	// Going to the background closes the account stores; coming back re-checks the language and the network, so a
	// device language or a network that came meanwhile is seen, and the tour choice then signs the device in on the
	// server with the reopened stores.
	[Fact]
	public void ReturningFromTheBackgroundRechecksTheNetwork()
	{
		string data = GameTest.NewDataFolder();
		Scene0.Create();
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, view => { }));
		Assert.False(NetAvailabiltyService.isAvailable);
		Host.Pause(true);
		GameTest.Online();
		Host.Language = SystemLanguage.Spanish;
		try
		{
			Host.Pause(false);
			Assert.Equal("Iguales", StringsStore.Get("overlayDeuce"));
		}
		finally { Host.Language = SystemLanguage.English; }
		Assert.True(runUntil(() => NetAvailabiltyService.isAvailable));
		Click("MenButton");
		AccountStore accounts = App.Instance().storeManager.accountStore;
		Assert.True(runUntil(() => !string.IsNullOrEmpty(accounts.retrievePlayer().playerId)));
		Assert.NotNull(StandInServer.Store.find(accounts.retrievePlayer().playerId));
	}
}

// The object a share names for its callback, as the end views name themselves, with their showNormalView.
public class ShareTarget : MonoBehaviour
{
	public string called;

	public void screenshotPostedToTwitter()
	{
		called = "screenshotPostedToTwitter";
	}

	public void showNormalView()
	{
		called = "showNormalView";
	}
}
