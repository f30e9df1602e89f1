using System;
using System.Collections.Generic;
using System.Linq;
using StandInServer;
using UnityEngine;
using Xunit;
using static GameTest;

/// <summary>
/// The account jobs (first run and tour change, offline sync) and the account store, the server requests and
/// purchases they rest on, through the game's own code on the stand-in engine.
/// </summary>
[Collection("Engine")]
public class AccountJobTests
{
	/// <summary>
	/// Finds the server record whose deviceId is this device's SystemInfo.deviceUniqueIdentifier;
	/// the search runs inside the Store.sync lock, and the offline test expects null when no record
	/// exists yet.
	/// </summary>
	static PlayerData serverPlayerOfThisDevice()
	{
		lock (Store.sync) return Store.findBy(p => p.deviceId == SystemInfo.deviceUniqueIdentifier);
	}

	/// <summary>
	/// Opens the named database file in the game's data folder, runs the query and returns the
	/// named column of every row as strings; this bypasses the game's own decryption, so tests see
	/// the stored bytes as text.
	/// </summary>
	static List<string> column(string db, string query, string name)
	{
		SqliteDatabase database = new SqliteDatabase();
		database.Open(STCommon.connectionString + db);
		DataTable table = database.ExecuteQuery(query);
		database.Close();
		return table.Rows.Select(row => Convert.ToString(row[name])).ToList();
	}

	[Fact]
	public void FirstRunChoosesTheMensTourOnAnAnonymousDeviceAccountAndLaterChangesToTheWomensTour()
	{
		GameTest.NewDataFolder();
		GameTest.Online();
		Scene0.Create();
		// A new data folder holds no account, so the first view shown is the tour selection.
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, v => { }));
		App app = App.Instance();

		Click("MenButton");
		Assert.True(RunUntil(() => View() == "TutorialView"));
		PlayerData server = serverPlayerOfThisDevice();
		PlayerAccount account = app.storeManager.accountStore.retrievePlayer();
		// Choosing the men's tour creates the server record and the local account; both must share
		// one playerId, with an anonymous account and a male avatar.
		Assert.Equal("mensTour", server.tourId);
		Assert.Equal(server.playerId, account.playerId);
		Assert.True(account.isAnonymous);
		Assert.False(account.avatar.female);

		// The main menu pushes the change-tour scene from its settings popup, as done here.
		app.pushView("ChangeTourMenu");
		Assert.True(RunUntil(() => View() == "ChangeTourMenu"));
		Click("WomenButton");
		Assert.True(RunUntil(() => View() == "TutorialView"));
		// server is the same record object fetched before the change, so these asserts see the
		// tour and avatar the change wrote without fetching again.
		Assert.Equal("womensTour", server.tourId);
		Assert.Equal("female", Store.text(server.avatar, "sex"));
		Assert.True(app.storeManager.accountStore.retrievePlayer().avatar.female);
		// The flag being cleared shows the tour change reached the server rather than only being
		// marked for later.
		Assert.False(app.storeManager.accountStore.retrievePlayer().switchTourSyncRequired);
	}

	[Fact]
	public void WhatWasMarkedForSyncOfflineIsSentWhenTheNetworkIsBack()
	{
		string data = GameTest.NewDataFolder();
		Scene0.Create();
		// There is no GameTest.Online call in this test, so this first launch runs without
		// network.
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, v => { }));
		Click("WomenButton");
		Assert.True(RunUntil(() => View() == "TutorialView"));
		// A drill won offline is stored as the practice score handler stores it, marked for sync.
		BestResultPractice best = new BestResultPractice();
		best.matchId = GameModes.timingNoviceFemale;
		best.attempts = 1;
		best.complete = true;
		App.Instance().storeManager.progressStore.storePractice(best);
		PlayerAccount offline = App.Instance().storeManager.accountStore.retrievePlayer();
		// Storing a practice result while offline leaves the account, the tour switch and the
		// avatar all marked for sync, and nothing reaches the server.
		Assert.True(offline.syncRequired && offline.switchTourSyncRequired && offline.avatar.syncRequired);
		Assert.Null(serverPlayerOfThisDevice());

		// The next launch has the network.
		LaunchOnline(data);
		Assert.Equal("TutorialView", Scene0.RunUntilFirstView(3000, v => { }));
		AccountStore accounts = App.Instance().storeManager.accountStore;
		// Waits until the server has a record with an avatar and the local avatar mark is cleared;
		// that is the last step checked before the marks and the tour.
		Assert.True(RunUntil(() => serverPlayerOfThisDevice() != null && serverPlayerOfThisDevice().avatar != null && !accounts.retrievePlayer().avatar.syncRequired));
		PlayerData server = serverPlayerOfThisDevice();
		PlayerAccount synced = accounts.retrievePlayer();
		Assert.Equal(server.playerId, synced.playerId);
		Assert.Equal("womensTour", server.tourId);
		Assert.Equal("female", Store.text(server.avatar, "sex"));
		Assert.False(synced.syncRequired || synced.switchTourSyncRequired);
		// The drill upload is waited for on its own, with a limit of 500.
		Assert.True(RunUntil(() => server.training.ContainsKey(GameModes.timingNoviceFemale), 500));
	}

	[Fact]
	public void ANameChangedOfflineFailsTheSyncWithoutBlockingItAndIsSentOnline()
	{
		GameTest.Online();
		PlayerData server;
		// The server record is made directly and the app is signed in as it, so no login screens
		// run.
		lock (Store.sync) server = Store.create();
		GameTest.NewDataFolder();
		App app = NewApp();
		STPlayer player = new STPlayer();
		player.playerId = server.playerId;
		player.displayName = server.displayName;
		player.avatar = STAvatar.parseJSON((SimpleJSON.JSONClass)SimpleJSON.JSON.Parse("{\"sex\":\"male\",\"handed\":\"right\",\"backhandHands\":2,\"hairStyle\":\"short\",\"headGear\":\"none\",\"skinColour\":\"F4B475\",\"hairColour\":\"A47235\",\"hatColour\":\"FFFFFF\",\"kitColour\":\"FFFFFF\",\"kitSecondaryColour\":\"BC4251\",\"shoes\":\"stickBasic\",\"racquet\":\"standard\",\"clothing\":\"M_F_standard\"}"));
		// The avatar is marked as synced, so the display name is the only thing pending.
		player.avatar.syncRequired = false;
		app.signInCompletedSuccessfully(player, false);
		// The appearance view's rename, offline.
		app.storeManager.accountStore.updatePlayerDisplayName("Renamed");
		app.storeManager.accountStore.markDisplayNameSyncingRequired(true);
		app.storeManager.avatarService.postDisplayName("Renamed");
		List<bool> results = new List<bool>();
		// add keeps the listener for every sync, so results collects both runs; this is why the
		// second check looks for any true.
		app.storeManager.offlineSyncService.allDataSynced.add(new Action<bool>(result => results.Add(result)));
		app.storeManager.offlineSyncService.syncAllData();
		Assert.True(RunUntil(() => results.Count > 0, 10));
		// The failed name sync reports false but keeps displayNameSyncRequired set, so the next
		// sync retries it.
		Assert.False(results[0]);
		Assert.True(app.storeManager.accountStore.retrievePlayer().displayNameSyncRequired);

		GameTest.Online();
		app.storeManager.offlineSyncService.syncAllData();
		Assert.True(RunUntil(() => results.Contains(true), 500));
		Assert.Equal("Renamed", server.displayName);
		Assert.False(app.storeManager.accountStore.retrievePlayer().displayNameSyncRequired);
	}

	[Fact]
	public void JsonRequestParsesTheReplyAndSignalsAnErrorStatus()
	{
		GameTest.NewDataFolder();
		GameTest.Online();
		object parsed = null, stFailed = null, failed = null;
		JsonRequest request = new JsonRequest();
		// Each reply signal passes its payload together with a Signal1.
		request.jsonRequestComplete.add(new Action<SimpleJSON.JSONNode, Signal1>((json, signal) => parsed = json));
		request.getRequest("/api/tennistour/player/splashUpdates");
		Assert.True(RunUntil(() => parsed != null, 500));
		Assert.IsType<SimpleJSON.JSONArray>(((SimpleJSON.JSONNode)parsed)["updates"]);

		// An error status with a JSON body is the server's own error; one without is a failure.
		JsonRequest unknown = new JsonRequest();
		unknown.jsonRequestSTFailed.add(new Action<SimpleJSON.JSONNode, Signal1>((json, signal) => stFailed = json));
		unknown.getRequest("/api/tennistour/player/no-such-player/avatar");
		JsonRequest missing = new JsonRequest();
		missing.jsonRequestFailed.add(new Action<string, Signal1>((error, signal) => failed = error));
		missing.getRequest("/no-such-file.json");
		Assert.True(RunUntil(() => stFailed != null && failed != null, 500));
		Assert.Equal("unknownPlayer", (string)((SimpleJSON.JSONNode)stFailed)["error"]);
		Assert.StartsWith("404", (string)failed);
	}

	[Fact]
	public void APurchaseRowIsStoredEncryptedAndReadBack()
	{
		string data = GameTest.NewDataFolder();
		App app = NewApp();
		// AppConfig.IAPIds maps the game's item key to the store product id that the purchase row
		// holds.
		string racquet = (string)AppConfig.IAPIds["sI135"];
		((PurchaseStoreEncryptedDb)app.storeManager.purchaseStore.getPurchaseStore()).purchase(racquet);
		// No stored id or value may contain the text racquet, which is checked on the raw rows.
		Assert.DoesNotContain(column("data.db", "SELECT id FROM data", "id").Concat(column("data.db", "SELECT value FROM data", "value")), text => text.Contains("racquet"));

		// After a restart on the same folder, a new App must find the purchase by its item key.
		GameTest.Restart(data);
		Assert.True(NewApp().storeManager.purchaseStore.isPurchased("sI135"));
	}

	[Fact]
	public void ThePlayerIdIsStoredEncryptedAndReadBackPlain()
	{
		string data = GameTest.NewDataFolder();
		STPlayer player = new STPlayer();
		player.playerId = "1001";
		player.displayName = "Player1001";
		NewApp().storeManager.accountStore.savePlayer(player);
		List<string> stored = column("account.db", "SELECT playerId FROM player", "playerId");
		Assert.Single(stored);
		// There is exactly one stored row, and it must not be the plain id.
		Assert.NotEqual("1001", stored[0]);

		GameTest.Restart(data);
		Assert.Equal("1001", NewApp().storeManager.accountStore.retrievePlayer().playerId);
	}

	[Fact]
	public void ADeviceLoginCreatesTheAccountFromTheServersReply()
	{
		GameTest.NewDataFolder();
		GameTest.Online();
		App app = NewApp();
		// The default player has no playerId; the sync then logs this device in and fills the id
		// from the server's reply.
		app.storeManager.accountStore.insertDefaultPlayerIfEmpty();
		app.storeManager.offlineSyncService.syncAllData();
		Assert.True(RunUntil(() => serverPlayerOfThisDevice() != null && !string.IsNullOrEmpty(app.storeManager.accountStore.retrievePlayer().playerId), 500));
		PlayerData server = serverPlayerOfThisDevice();
		PlayerAccount account = app.storeManager.accountStore.retrievePlayer();
		Assert.Equal(server.playerId, account.playerId);
		Assert.Equal(server.displayName, account.displayName);
		Assert.False(account.syncRequired);
		// The logged-in id is also kept in Server.playerId.
		Assert.Equal(server.playerId, Server.playerId);
	}

	[Fact]
	public void AFailedPurchaseLeavesThePlayerUnpaid()
	{
		GameTest.NewDataFolder();
		GameTest.Online();
		App app = NewApp();
		// The purchase starts only after the network service reports availability.
		Assert.True(RunUntil(() => NetAvailabiltyService.isAvailable, 500));
		PurchaseManager purchases = app.storeManager.purchaseStore;
		List<object> outcomes = new List<object>();
		purchases.onItemPurchased.add(new Action<PurchaseManager.PurchaseState, string>((state, id) => outcomes.Add(state)));
		purchases.onPurchasesRestored.add(new Action<bool>(restored => outcomes.Add(restored)));
		purchases.purchaseItem("sI135");
		purchases.restorePurchases("test");
		// Both signals have already fired when these calls return, so two outcomes exist at once.
		Assert.Equal(2, outcomes.Count);
		Assert.NotEqual((object)PurchaseManager.PurchaseState.Success, outcomes[0]);
		// Even a purchase the store completes stays unpaid: the server refuses its receipt and the
		// retry prompt comes up.
		Unibiller.CompletePurchaseForTest((string)AppConfig.IAPIds["sI135"]);
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<OkContinue>() != null, 500));
		// The count is unchanged: completing the purchase on the store raises neither signal
		// again.
		Assert.Equal(2, outcomes.Count);
		Assert.False(purchases.isPurchased("sI135"));
		Assert.False(purchases.hasPurchasedAnything());
		Assert.NotEqual("Paid", purchases.userSegment);
	}

	[Fact]
	public void WithoutNetworkTheGameTakesItsOfflinePath()
	{
		GameTest.NewDataFolder();
		List<bool> reported = new List<bool>();
		// The listener is added before NewApp, so the app's first report is caught; that single
		// report is false.
		NetAvailabiltyService.netAvailable.add(new Action<bool>(available => reported.Add(available)));
		App app = NewApp();
		Assert.Equal(new[] { false }, reported);
		app.storeManager.accountStore.insertDefaultPlayerIfEmpty();
		bool? synced = null;
		app.storeManager.offlineSyncService.allDataSynced.addOnce(new Action<bool>(result => synced = result));
		app.storeManager.offlineSyncService.syncAllData();
		// Without network the sync reports within 10.
		Assert.True(RunUntil(() => synced != null, 10));
		Assert.False(synced);
		// The account falls back to an anonymous offline login.
		Assert.True(app.storeManager.accountStore.isAnonymousOfflineLogin());
		Assert.NotNull(app.storeManager.accountStore.isLoggedIn());
	}
}
