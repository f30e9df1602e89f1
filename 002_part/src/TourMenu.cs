using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tour view: one TourItemRenderer tile per tournament of the season, from TourStore's tour
/// list, the saved draws and the stored results. An open tournament leads to its introduction
/// (entry by token or wild card), one in progress to its draw, and an unsynced result is synced
/// from its tile.
/// </summary>
[Serializable]
public class TourMenu : ViewContainer {

	public GameObject scroller;

	private CenteredList menu;
	private List<TourTileData> _menuItems;
	private bool listening;

	public override void prepare() {
		base.prepare();
		// Opened with no store manager, the app is initialised first so the stores below exist.
		if(app.storeManager == null){
			app.init();
		}
		menu = new CenteredList(scroller);
		setMenuData();
	}

	public override void start() {
		base.start();
		listenToTiles(true);
		// A tour list that arrives later (first download) or results fetched from the server
		// rebuild the tiles.
		app.storeManager.tourStore.toursDownloadCompleted.add(toursUpdated);
		app.storeManager.tourService.onTournamentResultsFetched.add(resultsUpdated);
	}

	public override void stop() {
		listenToTiles(false);
		app.storeManager.tourStore.toursDownloadCompleted.remove(toursUpdated);
		app.storeManager.tourService.onTournamentResultsFetched.remove(resultsUpdated);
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
		base.dispose();
	}

	public override void handleBackButton() {
		app.popView();
	}

	/// <summary>
	/// Null while the tour list is still being downloaded.
	/// </summary>
	public virtual List<TourTileData> menuItems {
		get {
			if(_menuItems == null) {
				List<Tour> tours = app.storeManager.tourStore.retrieveTours();
				if(tours == null) {
					return null;
				}
				int seasonId = app.storeManager.tourService.getCurrentSeasonId();
				_menuItems = new List<TourTileData>();
				// Each tournament opens once the one before it is completed; the first is always
				// open (TourTileData works out the state).
				bool previousTourCompleted = false;
				for(int i = 0; i < tours.Count; i++) {
					Tour tour = tours[i];
					tour.seasonId = seasonId;
					TourDrawStatus drawStatus = app.storeManager.tourStore.retrieveDrawStatus(tour);
					TournamentResult result = app.storeManager.progressStore.retrieveTourResult(seasonId, int.Parse(tour.matchId));
					TourTileData tileData = new TourTileData(tour, drawStatus, result, previousTourCompleted);
					_menuItems.Add(tileData);
					previousTourCompleted = tileData.isCompleted;
				}
			}
			return _menuItems;
		}
	}

	private void setMenuData() {
		if(menuItems == null || menuItems.Count == 0) {
			return;
		}
		menu.setData(menuItems.ToArray());
		// The list opens on the first tournament still to be played or synced.
		for(int i = 0; i < menuItems.Count; i++) {
			if((menuItems[i].state != TourTileData.State.Closed && !menuItems[i].isCompleted) || menuItems[i].state == TourTileData.State.PresentNotSynced) {
				menu.scrollToIndexInstantly(i);
				break;
			}
		}
	}

	private void listenToTiles(bool listen) {
		if(listen == listening) {
			return;
		}
		listening = listen;
		for(int i = 0; i < menu.itemRenderers.Count; i++) {
			TourItemRenderer itemRenderer = (TourItemRenderer)menu.itemRenderers[i];
			if(listen) itemRenderer.selected.add(tourSelected);
			else itemRenderer.selected.remove(tourSelected);
		}
	}

	private void toursUpdated(List<Tour> tours) {
		rebuild();
	}

	private void resultsUpdated() {
		rebuild();
	}

	private void rebuild() {
		bool wasListening = listening;
		listenToTiles(false);
		_menuItems = null;
		setMenuData();
		listenToTiles(wasListening);
	}

	private bool isPaid(Tour tour) {
		TourRecord record = ((PurchaseStoreEncryptedDb)app.storeManager.purchaseStore.getPurchaseStore()).retrieveTourRecord();
		return record != null && record.seasonId == tour.seasonId.ToString() && record.tournamentId == tour.matchId
			&& record.isFemale == (app.storeManager.accountStore.playerAccount.female ? 1 : 0);
	}

	private void tourSelected(TourItemRenderer renderer) {
		TourTileData data = (TourTileData)renderer.getData();
		Hashtable viewData = new Hashtable{{"tour", data.tour}, {"drawStatus", data.drawStatus}};
		switch(data.state) {
			case TourTileData.State.Open:
				// Entry (token, wild card or not enough tokens) is settled in the introduction,
				// which then replaces itself with the draw and stores the paid entry; a paid
				// tournament goes to its draw.
				stop();
				app.pushView(isPaid(data.tour) ? "DrawView" : "TourIntroductionView", viewData);
				break;
			case TourTileData.State.InProgress:
				// The entry was paid when the draw started, so the draw is shown straight away.
				stop();
				app.pushView("DrawView", viewData);
				break;
			case TourTileData.State.PresentNotSynced:
				renderer.syncResults();
				break;
		}
	}
}
