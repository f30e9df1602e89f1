using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The live events view: one LiveItemRenderer tile per event of LiveStore with its result from
/// ProgressStore, an offline tile while the net is away, and a condensed tile for the past events
/// whose results have been seen (it opens them in the list). Playing an event leads to its
/// introduction, a result to the event's end view. Opened with a match id (push notification), the
/// list scrolls to that event.
/// </summary>
[Serializable]
public class LiveMenu : ViewContainer {

	public GameObject scroller;

	private CenteredList menu;
	private List<LiveTileData> _menuItems;
	private List<LiveTileData> pastItems;
	private bool showingPastEvents;
	private bool listening;
	private LiveService liveService;
	private string matchId;

	public override void prepare() {
		base.prepare();
		// Opened with no store manager, the app is initialised first so the stores below exist.
		if(app.storeManager == null){
			app.init();
		}
		liveService = app.storeManager.liveService;
		// A push notification opens the menu with the event's match id as the view data.
		matchId = app.getCurrentViewData() as string;
		menu = new CenteredList(scroller);
		buildTiles(app.storeManager.liveStore.retrieveLiveEvents(), app.storeManager.progressStore.retrieveLiveEventResults());
		setMenuData();
	}

	public override void start() {
		base.start();
		listenToTiles(true);
		// The cached events are shown at once; the fetch (cached too when recent) rebuilds the
		// tiles when it completes.
		liveService.onEventDataFetch.add(eventDataFetched);
		liveService.fetchLiveEventData(false);
	}

	public override void stop() {
		listenToTiles(false);
		liveService.onEventDataFetch.remove(eventDataFetched);
		base.stop();
	}

	public override void dispose() {
		if(menu != null) {
			menu.dispose();
			menu = null;
		}
		if(_menuItems != null) {
			_menuItems.Clear();
			_menuItems = null;
		}
		if(pastItems != null) {
			pastItems.Clear();
			pastItems = null;
		}
		base.dispose();
	}

	/// <summary>
	/// Back from the past events returns to the current ones; otherwise it leaves the view.
	/// </summary>
	public override void handleBackButton() {
		if(showingPastEvents) {
			showingPastEvents = false;
			redraw();
		} else {
			app.popView();
		}
	}

	public virtual List<LiveTileData> menuItems {
		get { return showingPastEvents ? pastItems : _menuItems; }
	}

	private void buildTiles(List<LiveEvent> events, List<LiveEventResult> results) {
		_menuItems = new List<LiveTileData>();
		pastItems = new List<LiveTileData>();
		// While offline a connect tile leads the list; it hides itself when the net comes back.
		if(!NetAvailabiltyService.isAvailable) {
			LiveTileData offline = new LiveTileData();
			offline.state = LiveTileData.State.Offline;
			_menuItems.Add(offline);
		}
		if(events != null) {
			for(int i = 0; i < events.Count; i++) {
				LiveEvent liveEvent = events[i];
				LiveEventResult result = null;
				if(results != null) {
					result = results.Find(delegate(LiveEventResult r) { return r.matchId == liveEvent.matchId; });
				}
				LiveTileData tileData = new LiveTileData(liveEvent, result);
				// An event that ended unplayed has nothing to show.
				if(tileData.state == LiveTileData.State.Closed) continue;
				// A final result already seen belongs to the past events.
				if(tileData.state == LiveTileData.State.PastSynced && result.seen) pastItems.Add(tileData);
				else _menuItems.Add(tileData);
			}
		}
		_menuItems.Add(new LiveTileData(pastItems.Count));
	}

	private void setMenuData() {
		menu.setData(_menuItems.ToArray());
		int currentPosition = (int)app.storeManager.settingsStore.retrieve(Id.liveMenuPosition);
		if(!string.IsNullOrEmpty(matchId)) {
			menu.autoScrollToTileId(matchId);
		} else if(currentPosition >= 0 && currentPosition < _menuItems.Count) {
			menu.scrollToIndexInstantly(currentPosition);
		}
	}

	private void listenToTiles(bool listen) {
		if(listen == listening) {
			return;
		}
		listening = listen;
		for(int i = 0; i < menu.itemRenderers.Count; i++) {
			LiveItemRenderer itemRenderer = (LiveItemRenderer)menu.itemRenderers[i];
			if(listen) itemRenderer.selected.add(tileSelected);
			else itemRenderer.selected.remove(tileSelected);
		}
	}

	private void redraw() {
		bool wasListening = listening;
		listenToTiles(false);
		if(showingPastEvents) menu.setData(pastItems.ToArray());
		else setMenuData();
		listenToTiles(wasListening);
	}

	private void eventDataFetched(List<LiveEvent> events, List<LiveEventResult> results) {
		buildTiles(events, results);
		redraw();
	}

	/// <summary>
	/// What a tile leads to follows its button as the renderer labels it: connect, view all, play
	/// now / replay, or view result.
	/// </summary>
	private void tileSelected(LiveItemRenderer renderer) {
		LiveTileData data = (LiveTileData)renderer.getData();
		switch(data.state) {
			case LiveTileData.State.Offline:
				app.netAvailabiltyService.checkIsNetworkReachable();
				liveService.fetchLiveEventData(true);
				break;
			case LiveTileData.State.PastCondensedTile:
				if(pastItems.Count > 0) {
					showingPastEvents = true;
					redraw();
				}
				break;
			case LiveTileData.State.Open:
			case LiveTileData.State.LevelOpen:
			case LiveTileData.State.LevelLost:
				playEvent(data);
				break;
			case LiveTileData.State.PresentSynced:
				if(data.eventResult.opponentScore.greaterThan(data.eventResult.playerScore)) playEvent(data);
				else showResult(data);
				break;
			case LiveTileData.State.PresentNotSynced:
				if(!data.eventResult.hasWon) playEvent(data);
				else showResult(data);
				break;
			case LiveTileData.State.PastSynced:
			case LiveTileData.State.PastNotSynced:
				showResult(data);
				break;
		}
	}

	private void playEvent(LiveTileData data) {
		MatchConfig matchConfig = app.storeManager.liveStore.retrieveMatch(data.@event.matchId);
		if(matchConfig == null) return;
		storePosition(data);
		// Handlers are removed before leaving so that a second tap cannot start a second
		// navigation.
		stop();
		app.pushView("LiveIntroductionView", new Hashtable{{"liveEvent", data.@event}, {"matchConfig", matchConfig}});
		app.startMatch(matchConfig);
	}

	private void showResult(LiveTileData data) {
		storePosition(data);
		stop();
		app.pushView("LiveEventEndView", new Hashtable{{"matchId", data.@event.matchId}, {"liveEvent", data.@event}});
	}

	private void storePosition(LiveTileData data) {
		// Only a tile of the current list reopens the menu at its place.
		if(!showingPastEvents) {
			app.storeManager.settingsStore.store(Id.liveMenuPosition, (double)_menuItems.IndexOf(data));
		}
	}
}
