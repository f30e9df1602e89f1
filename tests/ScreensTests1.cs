using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static GameTest;

// The MainMenu, TourMenu and LiveMenu views through App on the stand-in engine: each is switched to by
// name, fills its list from the stores in prepare/start, and a click on a tile leads where its renderer says.
[Collection("Engine")]
public class ScreensTests1
{
	private static App boot()
	{
		GameTest.NewDataFolder();
		App app = NewApp();
		app.storeManager.accountStore.insertDefaultPlayerIfEmpty();
		app.storeManager.accountStore.switchAvatar(false);
		return app;
	}

	// Switches to the view and runs frames until its controller has started.
	private static T show<T>(App app, string view, object data) where T : ViewContainer
	{
		app.pushView(view, data);
		return Started<T>(view);
	}

	private static CenteredList list(ViewContainer view)
	{
		return (CenteredList)view.GetType().GetField("menu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
	}

	[Fact]
	public void MainMenuShowsTheModesAndItsLiveTileOpensTheLiveMenu()
	{
		App app = boot();
		MainMenu mainMenu = show<MainMenu>(app, "MainMenu", null);

		CenteredList menu = list(mainMenu);
		List<string> ids = new List<string>();
		foreach (ItemRenderer renderer in menu.itemRenderers)
			ids.Add((string)renderer.getData().id);
		Assert.Equal(new[] { MenuNames.practice, MenuNames.tour, MenuNames.live }, ids.GetRange(0, 3).ToArray());

		MainMenuItemRenderer live = (MainMenuItemRenderer)menu.itemRenderers[2];
		live.uiItem.OnClick();
		Loaded("LiveMenu");
	}

	[Fact]
	public void TourMenuListsTheToursAndAnOpenTourLeadsToItsIntroduction()
	{
		App app = boot();
		TourMenu tourMenu = show<TourMenu>(app, "TourMenu", null);

		CenteredList menu = list(tourMenu);
		Assert.True(menu.itemRenderers.Count > 1);
		TourItemRenderer first = (TourItemRenderer)menu.itemRenderers[0];
		Assert.Equal(TourTileData.State.Open, ((TourTileData)first.getData()).state);
		Assert.Equal(TourTileData.State.Closed, ((TourTileData)menu.itemRenderers[1].getData()).state);

		first.buttonUIItem.OnClick();
		Loaded("TourIntroductionView");
		Assert.Same(((TourTileData)first.getData()).tour, ((Hashtable)app.getCurrentViewData())["tour"]);
	}

	[Fact]
	public void LiveMenuListsTheStoredEventsAndPlayNowLeadsToTheIntroduction()
	{
		App app = boot();
		LiveEvent liveEvent = new LiveEvent();
		liveEvent.matchId = "level1";
		liveEvent.title = "Level 1";
		liveEvent.eventType = "level";
		liveEvent.description = string.Empty;
		liveEvent.splashImage = string.Empty;
		liveEvent.scoreDescription = string.Empty;
		liveEvent.venue = new VenueParams();
		liveEvent.venue.ambient = new string[0];
		liveEvent.gameType = new GameType();
		liveEvent.opponent = app.storeManager.tourStore.retrieveTours()[0].players[0] as PlayerConfig;
		// A daily event open until two seconds from now.
		LiveEvent daily = new LiveEvent { matchId = "daily1", title = "Daily 1", eventType = "daily", description = string.Empty,
			splashImage = string.Empty, scoreDescription = string.Empty, startTime = (int)timestamp.now() - 60,
			endTime = (int)timestamp.now() + 2, venue = liveEvent.venue, gameType = new GameType(), opponent = liveEvent.opponent };
		app.storeManager.liveStore.storeLiveEvents(new List<LiveEvent> { liveEvent, daily });

		LiveMenu liveMenu = show<LiveMenu>(app, "LiveMenu", null);

		CenteredList menu = list(liveMenu);
		// The daily's tile counts down (the menu's tiles rebuilt once its fetch answers); the app goes to the background
		// as the countdown runs out and comes back: the ended event's countdown stays at zero, not wrapped round to 49710 days.
		Host.Step(5);
		LiveItemRenderer dailyTile = (LiveItemRenderer)menu.itemRenderers.Find(r => Equals(r.getData().id, "daily1"));
		Assert.Equal(LiveTileData.State.Open, dailyTile.tileData.state);
		Host.Pause(true);
		System.Threading.Thread.Sleep(3500);
		Host.Pause(false);
		Host.Step(5);
		Assert.Equal(LiveTileData.State.Closed, dailyTile.tileData.state);
		Assert.Equal("0 Days 00h 00m 00s", dailyTile.counter.display.text);

		LiveItemRenderer eventTile = null;
		foreach (ItemRenderer renderer in menu.itemRenderers)
			if (Equals(renderer.getData().id, "level1"))
				eventTile = (LiveItemRenderer)renderer;
		Assert.NotNull(eventTile);
		Assert.Equal(LiveTileData.State.LevelOpen, eventTile.tileData.state);
		Assert.Equal("PastCondensedTile", menu.itemRenderers[menu.itemRenderers.Count - 1].getData().id);

		eventTile.button.OnClick();
		Loaded("LiveIntroductionView");
		Assert.Equal("level1", ((LiveEvent)((Hashtable)app.getCurrentViewData())["liveEvent"]).matchId);
	}
}
