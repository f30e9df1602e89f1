using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hub view: a list of MainMenuItemRenderer tiles, one per mode (training with its level bars,
/// tour, live) plus a promo tile while PromoStore has a current promo, the player's name, the club
/// button, the logout button and the settings popup. A tile leads to its mode's menu.
/// </summary>
[Serializable]
public class MainMenu : ViewContainer {

	public GameObject scroller;
	public TextMesh playerName;
	public tk2dUIItem settingsButton;
	public tk2dUIItem clubButton;
	public LogoutHandler logoutHandler;

	private CenteredList menu;
	private List<MainMenuTileData> _menuItems;
	private SettingPopupController settingPopup;
	private TourLockedOverlay tourLockedOverlay;

	public override void prepare() {
		base.prepare();
		// Opened with no store manager, the app is initialised first so the stores below exist.
		if(app.storeManager == null){
			app.init();
		}
		PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
		playerName.text = player.displayName.ToUpper();
		logoutHandler.prepare(app, player);

		menu = new CenteredList(scroller);
		setMenuData();
	}

	public override void start() {
		base.start();
		// Each tile's handler is added here and removed in stop, so start and stop must stay paired.
		for(int i = 0; i < menu.itemRenderers.Count; i++) {
			MainMenuItemRenderer itemRenderer = (MainMenuItemRenderer)menu.itemRenderers[i];
			itemRenderer.selected.add(tileSelected);
		}
		settingsButton.OnClick += showSettings;
		clubButton.OnClick += showClubMenu;
		logoutHandler.start();
	}

	public override void stop() {
		for(int i = 0; i < menu.itemRenderers.Count; i++) {
			MainMenuItemRenderer itemRenderer = (MainMenuItemRenderer)menu.itemRenderers[i];
			itemRenderer.selected.remove(tileSelected);
		}
		settingsButton.OnClick -= showSettings;
		clubButton.OnClick -= showClubMenu;
		logoutHandler.stop();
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

	/// <summary>
	/// The hub is the bottom of the stack, so back leaves the app.
	/// </summary>
	public override void handleBackButton() {
		app.exitApp();
	}

	public virtual List<MainMenuTileData> menuItems {
		get {
			// Built once per view; the training level and the current promo are read from the
			// stores each time the view is loaded.
			if(_menuItems == null) {
				_menuItems = new List<MainMenuTileData>();
				_menuItems.Add(new MainMenuTileData(MenuNames.practice, app.storeManager.progressStore.getCurrentTrainingLevel()));
				_menuItems.Add(new MainMenuTileData(MenuNames.tour));
				_menuItems.Add(new MainMenuTileData(MenuNames.live));
				Promo promo = app.storeManager.promoStore.retrieveCurrent();
				if(promo != null) {
					// The renderer loads promo.imageUrl, which selectImageUrl sets for the device
					// language.
					promo.selectImageUrl(app.storeManager.stringsStore);
					_menuItems.Add(new MainMenuTileData(MenuNames.promo, promo));
				}
			}
			return _menuItems;
		}
	}

	private void setMenuData() {
		int currentPosition = (int)app.storeManager.settingsStore.retrieve(Id.mainMenuPosition);
		menu.setData(menuItems.ToArray());
		// The saved position is used only if inside the list.
		if(currentPosition >= 0 && currentPosition < menuItems.Count) {
			menu.scrollToIndexInstantly(currentPosition);
		}
	}

	private void tileSelected(MainMenuTileData data) {
		// Saving the position reopens the menu on this tile next time.
		app.storeManager.settingsStore.store(Id.mainMenuPosition, (double)menuItems.IndexOf(data));
		MinVersionStore minVersions = app.storeManager.minVersionStore;
		switch(data._id) {
			case MenuNames.practice:
				if(minVersions.isPracticeModeEnabled) showView("PracticeMenu");
				else showView("UpdateGame");
				break;
			case MenuNames.tour:
				if(!minVersions.isTourModeEnabled) showView("UpdateGame");
				// The tour opens once training reaches Pro, the level at which the training
				// progress sends the player on to the tour; before that the locked overlay offers
				// the training menu.
				else if(app.storeManager.progressStore.getCurrentTrainingLevel() < ProgressStore.TrainingLevel.Pro) showTourLockedOverlay();
				else showView("TourMenu");
				break;
			case MenuNames.live:
				if(minVersions.isLiveModeEnabled) showView("LiveMenu");
				else showView("UpdateGame");
				break;
			case MenuNames.promo:
				// Only a promo whose link redirects leaves the app; the others are shown only.
				if(data.promo.redirects && !string.IsNullOrEmpty(data.promo.link)) {
					Application.OpenURL(data.promo.link);
				}
				break;
		}
	}

	private void showView(string view) {
		// Handlers are removed before leaving so that a second tap cannot start a second
		// navigation.
		stop();
		app.pushView(view);
	}

	private void showTourLockedOverlay() {
		// One overlay at a time; it destroys itself when hidden.
		if(tourLockedOverlay) return;
		tourLockedOverlay = TourLockedOverlay.create();
		tourLockedOverlay.onShowTrainingMenu.add(showTrainingMenu);
		tourLockedOverlay.popUp.show();
	}

	private void showTrainingMenu() {
		showView("PracticeMenu");
	}

	private void showClubMenu() {
		showView("ClubMenu");
	}

	private void showSettings() {
		// The popup destroys itself on any of its buttons, so a new one is made on each press.
		if(settingPopup) return;
		settingPopup = (SettingPopupController)STUtils.createObject("Components/SettingPopup", typeof(SettingPopupController));
		settingPopup.prepare();
		settingPopup.start();
		settingPopup.changeTourButton.OnClick += showChangeTourMenu;
		settingPopup.logInButton.OnClick += showLogin;
	}

	private void showChangeTourMenu() {
		showView("ChangeTourMenu");
	}

	private void showLogin() {
		showView("Login");
	}
}
