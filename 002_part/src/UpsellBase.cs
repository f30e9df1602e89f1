/*
 * Base for racquet and shoe upsell popups. It picks a random item the player has not bought,
 * builds tile data for it and handles the close, buy and store buttons. create prefers the
 * requested kind, falls back to the other kind, and returns null when both are fully bought. start
 * must run before any button is pressed because it stores App.Instance() in app. Buying hooks
 * onPurchasedCallback, starts the store purchase and logs Flurry events.
 */
using System.Collections;
using System;
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class UpsellBase : MonoBehaviour
{
	[System.Serializable]
	public enum FlurryIdType
	{
		Initiated,		
		Confirmed,		
		Cancelled,
	}

	[System.Serializable]
	public enum UpsellType
	{
		Racquet,		
		Shoe,
	}

	public tk2dSprite detail;
	public tk2dSprite lowColor;
	public tk2dSprite highColor;
	public tk2dUIItem closeButton;
	public tk2dUIItem buyButton;
	public tk2dUIItem storeButton;
	public tk2dTextMesh statOneLabel;
	public tk2dUIProgressBar statOneBar;
	public tk2dTextMesh statOneValue;
	public tk2dTextMesh statTwoLabel;
	public tk2dUIProgressBar statTwoBar;
	public tk2dTextMesh statTwoValue;
	public tk2dTextMesh title;
	public tk2dTextMesh description;
	public CCText buttonText;
	[HideInInspector]
	public Signal0 popupDismissed;
	protected PopUp popUp;
	protected App app;
	
	protected TileData tileData;
	
	protected UpsellType upsellType;
	
	public UpsellBase()
	{
		popupDismissed = new Signal0();
	}
	
	static public UpsellBase create(UpsellType upsellType)
	{
		TileData collectionItem = null;
		UpsellBase customMenu = null;
		if (upsellType == UpsellBase.UpsellType.Shoe)
		{
			collectionItem = getShoeTileData();
			// Falls back to a racquet when every shoe is bought; the else branch does the reverse.
			collectionItem = ((collectionItem != null) ? collectionItem : getRacquetTileData());
		}
		else
		{
			collectionItem = getRacquetTileData();
			collectionItem = ((collectionItem != null) ? collectionItem : getShoeTileData());
		}
		if (collectionItem != null)
		{
			// The tile's runtime type decides which subclass is built, so a fallback item gets the
			// popup for its own kind.
			if ((collectionItem as RacquetTileData) != null)
			{
				customMenu = RacquetUpsell.create(UpsellBase.UpsellType.Racquet, collectionItem);
			}
			else
			{
				customMenu = ShoeUpsell.create(UpsellBase.UpsellType.Shoe, ((ShoeTileData)(collectionItem)));
			}
		}
		return customMenu;
	}
	
	protected virtual void start()
	{
		app = App.Instance();
		closeButton.OnClick += new Action(onCloseButtonPressed);
		buyButton.OnClick += new Action(onBuyButtonPressed);
		storeButton.OnClick += new Action(onStoreButtonPressed);
	}
	
	protected virtual void stop()
	{
		closeButton.OnClick -= new Action(onCloseButtonPressed);
		buyButton.OnClick -= new Action(onBuyButtonPressed);
		storeButton.OnClick -= new Action(onStoreButtonPressed);
	}
	
	private void onCloseButtonPressed()
	{
		stop();
		popupDismissed.dispatch();
		UnityEngine.Object.Destroy(gameObject);
	}
	
	private void onStoreButtonPressed()
	{
		// Opens ShoesMenu with both source labels so the store knows which scene the upsell came
		// from; this handler does not close the popup.
		app.pushView("ShoesMenu", new Hashtable{{"Game Mode", getFlurrySourceView()}, {"gaMode", getGameAnalyticsSourceView()}});
	}
	
	private void onBuyButtonPressed()
	{
		var flurryEvent = "IAP_tapped";
		var hash = new Boo.Lang.Hash();
		hash.Add("Game Mode", getFlurrySourceView());
		hash.Add("Days since install", timestamp.daysElapsedSince((uint)app.storeManager.settingsStore.retrieve("installDate")));
		hash.Add("Minutes in session", FlurryManager.getMinutesInSession());
		FlurryManager.logEvent(flurryEvent, (System.Collections.Hashtable)hash);
		// The callback is added before purchaseItem so that a result reported straight away is
		// still caught.
		app.storeManager.purchaseStore.onItemPurchased.add(onPurchasedCallback);
		// The purchase uses the tile's id converted to a string.
		app.storeManager.purchaseStore.purchaseItem(Convert.ToString(tileData.id));
		var flurryEvent2 = getFlurryId(upsellType, FlurryIdType.Initiated);
		var hash2 = new Boo.Lang.Hash();
		hash2.Add("Game Mode", getFlurrySourceView());
		hash2.Add("Upsell", true);
		FlurryManager.logEvent(flurryEvent2, (System.Collections.Hashtable)hash2);
	}
	
	private void onPurchasedCallback(PurchaseManager.PurchaseState status, string IapId)
	{
		var self_ = this;
		// The callback removes itself on every status, so each buy press handles exactly one
		// result.
		app.storeManager.purchaseStore.onItemPurchased.remove(onPurchasedCallback);
		if (status == PurchaseManager.PurchaseState.Success)
		{
			app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.swag");
			// Unhooks the buttons, raises popupDismissed and destroys the object. Unity defers
			// Destroy, so the analytics logging below still runs.
			self_.onCloseButtonPressed();
			var flurryEvent = getFlurryId(upsellType, FlurryIdType.Confirmed);
			var hash = new Boo.Lang.Hash();
			hash.Add("Item", IapId);
			FlurryManager.logEvent(flurryEvent, (System.Collections.Hashtable)hash);
			GAManager.logPurchase(((("Upsell" + ":")) + getFlurrySourceView()), getGAId(upsellType), IapId);
		}
		else
		{
			// Failed, Item_Not_Found, Error and Item_already_purchased each show a localized
			// message, and Cancelled only logs an event. Any other status does nothing beyond
			// removing the callback.
			if (status == PurchaseManager.PurchaseState.Failed)
			{
				app.messagePopup.show(StringsStore.Get("iapFailedError"));
			}
			else
			{
				if (status == PurchaseManager.PurchaseState.Item_Not_Found)
				{
					app.messagePopup.show(StringsStore.Get("iapItemNotFoundError"));
				}
				else
				{
					if (status == PurchaseManager.PurchaseState.Error)
					{
						app.messagePopup.show(StringsStore.Get("iapInternalError"));
					}
					else
					{
						if (status == PurchaseManager.PurchaseState.Item_already_purchased)
						{
							app.messagePopup.show(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
						}
						else
						{
							if (status == PurchaseManager.PurchaseState.Cancelled)
							{
								var flurryEvent = getFlurryId(upsellType, FlurryIdType.Cancelled);
								var hash = new Boo.Lang.Hash();
								hash.Add("Item", IapId);
								FlurryManager.logEvent(flurryEvent, (System.Collections.Hashtable)hash);
							}
						}
					}
				}
			}
		}
	}
	
	static public TileData getRacquetTileData()
	{
		var list = App.Instance().storeManager.configStore.retrieveAllRacquets();
		RacquetTileData item = null;
		// Goes backwards so that removing an entry does not shift the indexes still to be visited;
		// the removals change the list that retrieveAllRacquets returned.
		var i = (list.Count - 1);
		while (i >= 0)
		{
			if (App.Instance().storeManager.purchaseStore.isPurchased(list[i].id))
			{
				list.Remove(list[i]);
			}
			--i;
		}
		if (list.Count > 0)
		{
			// Integer Random.Range excludes the upper bound, so three items give an index of 0, 1
			// or 2.
			var rand = UnityEngine.Random.Range(0, list.Count);
			item = racquetToRacquetTileData(list[rand]);
		}
		return item;
	}
	
	static public TileData getShoeTileData()
	{
		var list = App.Instance().storeManager.configStore.retrieveAllShoes();
		ShoeTileData item = null;
		// Same backward removal of bought items as for racquets.
		var i = (list.Count - 1);
		while (i >= 0)
		{
			if (App.Instance().storeManager.purchaseStore.isPurchased(list[i].id))
			{
				list.Remove(list[i]);
			}
			--i;
		}
		if (list.Count > 0)
		{
			var rand = UnityEngine.Random.Range(0, list.Count);
			item = shoeToShoeTileData(list[rand]);
		}
		return item;
	}
	
	static private RacquetTileData racquetToRacquetTileData(Racquet racquet)
	{
		RacquetTileData tileData = null;
		tileData = new RacquetTileData(racquet.id, racquet.lowlightColour, racquet.highlightColour, false, 2.69f, Racquets.getDisplayNameFromRacquetId(racquet.id), racquet.displayAccuracy, racquet.displayPower, Racquets.getDescriptionFromRacquetId(racquet.id));
		tileData.inUse = false;
		return tileData;
	}
	
	static private ShoeTileData shoeToShoeTileData(Shoe shoe)
	{
		var playerAccount = App.Instance().storeManager.accountStore.playerAccount;
		var isSexFemale = playerAccount.female;
		ShoeTileData tileData = null;
		// Female accounts get the shoe's female reaction time and running speed, and all other
		// accounts get the male values.
		tileData = new ShoeTileData(shoe.id, shoe.color1, shoe.color2, false, 2.69f, Shoes.getDisplayNameFromShoeId(shoe.id), ((!isSexFemale) ? shoe.displayReactionTimeMale : shoe.displayReactionTimeFemale), ((!isSexFemale) ? shoe.displayRunningSpeedMale : shoe.displayRunningSpeedFemale), Shoes.getDisplayDescriptionFromShoeId(shoe.id));
		tileData.inUse = false;
		return tileData;
	}
	
	/// <summary>
	/// Returns the Flurry event name for the item kind and stage. Every type other than Racquet
	/// uses the shoe names, and null comes back only for a stage outside the enum.
	/// </summary>
	protected static string getFlurryId(UpsellType upsellType, FlurryIdType flurryIdType)
	{
		if (upsellType == UpsellBase.UpsellType.Racquet)
		{
			switch (flurryIdType)
			{
				case FlurryIdType.Initiated:
				{
					return "IAP_racquets_initiated";
				}
				case FlurryIdType.Confirmed:
				{
					return "IAP_racquets_confirmed";
				}
				case FlurryIdType.Cancelled:
				{
					return "IAP_racquets_cancelled";
				}
			}
		}
		else
		{
			switch (flurryIdType)
			{
				case FlurryIdType.Initiated:
				{
					return "IAP_shoes_initiated";
				}
				case FlurryIdType.Confirmed:
				{
					return "IAP_shoes_confirmed";
				}
				case FlurryIdType.Cancelled:
				{
					return "IAP_shoes_cancelled";
				}
			}
		}
		return null;
	}
	
	protected static string getGAId(UpsellType upsellType)
	{
		// Every type other than Racquet, including Shoe, maps to Shoes.
		return ((upsellType != UpsellBase.UpsellType.Racquet)) ? "Shoes" : "Racquet";
	}

	/// <summary>
	/// Maps the loaded scene name to a source label for Flurry; any other scene gives an empty
	/// string.
	/// </summary>
	static public string getFlurrySourceView()
	{
		var levelName = Application.loadedLevelName;
		if (levelName == "LiveEventEndView")
		{
			return "live";
		}
		else if (levelName == "PracticeMenu")
		{
			return "training";
		}
		else if (levelName == "TournamentEndView")
		{
			return "tour";
		}
		else
		{
			return string.Empty;
		}
	}

	/// <summary>
	/// Covers the same three scenes as getFlurrySourceView but gives the labels passed on as
	/// gaMode.
	/// </summary>
	static public string getGameAnalyticsSourceView()
	{
		var levelName = Application.loadedLevelName;
		if (levelName == "LiveEventEndView")
		{
			return "Challenge";
		}
		else if (levelName == "PracticeMenu")
		{
			return "Training";
		}
		else if (levelName == "TournamentEndView")
		{
			return "tournament";
		}
		else
		{
			return string.Empty;
		}
	}
}
