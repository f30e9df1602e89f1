/*
 * Runs the racquet shop: a centred scrolling list of racquet tiles, built once from the config
 * store, with a display panel that follows the centred tile. A tile counts as bought when it is
 * purchased or is the avatar's current racquet, and in use only in the latter case.
 * buyButtonPressed either equips a bought racquet, saving the avatar locally and posting it, or
 * starts a store purchase whose callback updates the panel and logs analytics. Restoring purchases
 * rebuilds the view on success, and equipping stores the list position in "racquetMenuPosition"
 * for the next visit.
 */
using System.Collections.Generic;
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class RacquetsMenu : ViewContainer {
	
	private CenteredList menu;
	private List<RacquetTileData> _menuItems;
	private RacquetDisplayPanel display;
	/// <summary>
	/// The tile currently flagged inUse, kept so equipping another racquet can clear the old flag;
	/// it is set while menuItems is built and again in selectRacquet.
	/// </summary>
	private RacquetTileData  inUseData;
	public tk2dUIItem restorePurchasesButton;
	
	public override void prepare() {
		base.prepare();
		// Initialises the app when the store manager is missing, because building the list reads
		// the config, account, purchase and settings stores.
		if(app.storeManager == null){
			app.init();	
		}
		// Needs a scene object named "Scroller" and a RacquetDisplayPanel in the scene;
		// setMenuData must run before the panel is filled, since currentItem comes from the list's
		// data.
		menu = new CenteredList(GameObject.Find("Scroller"));
		display = GameObject.FindObjectOfType(typeof(RacquetDisplayPanel)) as RacquetDisplayPanel;
		setMenuData();
		display.setData((RacquetTileData)menu.currentItem.getData());
		
		restorePurchasesButton = STUtils.FindComponentIfObjectNotNull("RestorePurchasesButton", typeof(tk2dUIItem)) as tk2dUIItem;
	}
	
	public override void start() {
		base.start();
		this.menu.itemRendererChanged += displayRacquetInfo;
		// Reads the centred item again when the change handler is attached, so the panel matches
		// the list at that moment.
		display.setData((RacquetTileData)menu.currentItem.getData());
		
		// The restore button is optional; Unity's object truthiness lets the view run when no
		// "RestorePurchasesButton" is found.
		if(restorePurchasesButton){
			restorePurchasesButton.OnClick += onRestorePurchasesButtonPress;
		}
	}
	
	public override void stop() {
		this.menu.itemRendererChanged -= displayRacquetInfo;
		if(restorePurchasesButton){
			restorePurchasesButton.OnClick -= onRestorePurchasesButtonPress;
		}
		base.stop();
	}
	
	public virtual void displayRacquetInfo(RacquetItemRenderer oldRenderer, RacquetItemRenderer newRenderer) {
		var data = (RacquetTileData)newRenderer.getData();
		display.setData(data);
	}

	public override void dispose(){
		if(menu != null)
		{
			menu.dispose();
			menu = null;
		}

		if(_menuItems != null)
		{
			_menuItems.Clear();
			_menuItems = null;
		}

		base.dispose();
	}
	
	public override void handleBackButton() {
		this.app.popView();	
	}  

	/// <summary>
	/// Built on first read and cached until dispose clears it. One tile is added per racquet in the
	/// store's order, so index i in the list matches index i in racquets; the fixed false and 2.69f
	/// are passed to every tile.
	/// </summary>
	public virtual List<RacquetTileData> menuItems {
		get {
			if (_menuItems == null) {
				_menuItems = new List<RacquetTileData>();
				List<Racquet> racquets = this.app.storeManager.configStore.retrieveAllRacquets();
				STAvatar currentAvatar = this.app.storeManager.accountStore.retrievePlayerAvatar();
				for(int i=0; i < racquets.Count; i++) {
					Racquet racquet = racquets[i];
					_menuItems.Add(
						new RacquetTileData(
							racquet.id,
							racquet.lowlightColour,
							racquet.highlightColour,
							false,
							2.69f, 
							Racquets.getDisplayNameFromRacquetId(racquet.id),
							racquet.displayAccuracy,
							racquet.displayPower,
							Racquets.getDescriptionFromRacquetId(racquet.id)
						)
					);
					
					// The equipped racquet counts as bought and in use even without a purchase
					// record; any other racquet is bought only if purchaseStore reports it
					// purchased.
					if(_menuItems[i]._id.Equals(currentAvatar.racquet)){
						this._menuItems[i].bought = true;
						this._menuItems[i].inUse = true;
						this.inUseData = this._menuItems[i];
					} else if(this.app.storeManager.purchaseStore.isPurchased(racquet.id)) {
						this._menuItems[i].bought = true;
					}
				}
			}
			return _menuItems;
		}
	}
	
	private void setMenuData() {
		if(this.app.storeManager == null){
			this.app.init();	
		}
		// The saved position is used only when it is strictly between 0 and the tile count, so
		// with 5 racquets only the values 1 to 4 trigger a scroll.
		int currentPosition = (int)this.app.storeManager.settingsStore.retrieve("racquetMenuPosition");
		menu.setData(menuItems.ToArray());
		if(currentPosition > 0 && currentPosition < menuItems.Count) {
			menu.autoScrollToIndex(currentPosition); 
		}
	}
	
	/// <summary>
	/// Saves the list position, sets the avatar's racquet to the panel's racquetId, flags it for
	/// sync, saves it and posts it. It then moves the inUse flag from the previous tile to data and
	/// turns the panel button into a disabled in-use button.
	/// </summary>
	private void selectRacquet(RacquetTileData data) {
		this.app.storeManager.settingsStore.store("racquetMenuPosition", this.menu.currentPosition);
		
		STAvatar P = this.app.storeManager.accountStore.retrievePlayerAvatar();
		P.racquet = display.racquetId;
		P.syncRequired = true;
		this.app.storeManager.accountStore.savePlayerAvatar(P);

		this.app.storeManager.avatarService.postAvatar(P);

		if (this.inUseData != null) this.inUseData.inUse = false;
		display.buyButtonGraphic.SetSprite("170_inuse");
		display.buyButtonPushDownComponent.SetEnable(false);
		display.buttonLabel.text = StringsStore.Get("inUse"); 
		data.inUse = true;	
		this.inUseData = data;
	}

	private void onRacquetPurchaseCallBack(PurchaseManager.PurchaseState status, string IapId) {
			// Detaches at once so each purchase request is handled by a single callback.
			this.app.storeManager.purchaseStore.onItemPurchased -= onRacquetPurchaseCallBack;
		if(status == PurchaseManager.PurchaseState.Success) {
			// On success the panel's tile becomes bought, the centred renderer, cast to
			// RacquetItemRenderer, drops its price, and the button becomes a select button; the
			// purchase is logged with the "gaMode" label from the view data.
			display.data.bought = true;
			(this.menu.currentItem as RacquetItemRenderer).clearPrice();
			display.buyButtonGraphic.SetSprite("button_green_big_up");
			display.buyButtonPushDownComponent.SetEnable(true);
			display.buttonLabel.text = StringsStore.Get("fcSelectButton"); 
			this.app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.swag");
			
			// let's track purchases
			FlurryManager.logEvent("IAP_racquets_confirmed", new Hashtable{{"Item", IapId}});

			object gaMode = (this.app.getCurrentViewData() as Hashtable)["gaMode"];
			GAManager.logPurchase((string)gaMode,"Racquet",IapId);
		} else {
			// Each failure status shows its own message; Cancelled only logs an event, and any
			// status not listed here does nothing more.
			this.setErrorPopupBgElements();
			if(status == PurchaseManager.PurchaseState.Failed) {
				this.app.messagePopup.show(StringsStore.Get("iapFailedError"));
			} else if(status == PurchaseManager.PurchaseState.Item_Not_Found) {
				this.app.messagePopup.show(StringsStore.Get("iapItemNotFoundError"));
			} else if(status == PurchaseManager.PurchaseState.Error) {
				this.app.messagePopup.show(StringsStore.Get("iapInternalError"));
			} else if(status == PurchaseManager.PurchaseState.Item_already_purchased) {
				this.app.messagePopup.show(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
			} else if (status == PurchaseManager.PurchaseState.Cancelled) {
				//cancel hit :)
				FlurryManager.logEvent("IAP_racquets_cancelled", new Hashtable{{"Item", IapId}});
			}
		}
	}
	
	private void onPurchasesRestoredCallBack(bool success) {
		this.app.storeManager.purchaseStore.onPurchasesRestored -= onPurchasesRestoredCallBack;
		if(success) {
			// Replacing the view with itself rebuilds the tiles, so restored racquets show as
			// bought; the same view data is passed on.
			this.app.replaceView("RacquetsMenu", this.app.getCurrentViewData());
		} else {
			this.setErrorPopupBgElements();
			this.app.messagePopup.show(StringsStore.Get("iapPurchasesNotRestored"));
		}
	}
	
	public virtual void onRestorePurchasesButtonPress() {
		this.app.storeManager.purchaseStore.onPurchasesRestored += onPurchasesRestoredCallBack;
		this.app.storeManager.purchaseStore.restorePurchases("racquets");
	}
	
	public virtual void buyButtonPressed() {
		// Three cases: bought and in use does nothing, bought equips, and anything else starts a
		// purchase. The callback is attached before purchaseItem, so a result raised during that
		// call is still handled.
		if(display.data.bought && display.data.inUse) return;
		if(display.data.bought) {
			selectRacquet(display.data);			
		} else {
			Hashtable viewData = this.app.getCurrentViewData() as Hashtable;
			// track unlocking
			FlurryManager.logEvent("IAP_tapped", new Hashtable{{"Game Mode", viewData["Game Mode"]}, {"Days since install",timestamp.daysElapsedSince((uint)this.app.storeManager.settingsStore.retrieve("installDate"))}, {"Minutes in session", FlurryManager.getMinutesInSession()}});
			this.app.storeManager.purchaseStore.onItemPurchased += onRacquetPurchaseCallBack;
			this.app.storeManager.purchaseStore.purchaseItem((string)display.data.id);
			FlurryManager.logEvent("IAP_racquets_initiated", new Hashtable{{"Game Mode", viewData["Game Mode"]}, {"Upsell", false}});
		}
	}

	private void setErrorPopupBgElements() {
	}
}
