/*
 * Picks and drives a promotional bundle popup that sells one clothes item, one racquet and one
 * shoe together. create first refreshes three static lists of owned clothes, racquet and shoe ids.
 * It then offers the requested pack unless the player already owns any of its items, and otherwise
 * falls back to the other packs in promotionNames order. Subclass factories build the popup, set
 * popUp and purcahseId, and call start, which fills the view through setData. The buy button
 * registers a purchase callback and starts the store purchase; closing, by button or after a
 * successful purchase, dispatches promotionClosed, drops the static lists and destroys the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class PromotionBundleBase : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Dispatched when the popup closes, just before all its listeners are removed and the object
	/// is destroyed.
	/// </summary>
	[HideInInspector]
	public Signal0 promotionClosed = new Signal0();
	public UnityEngine.GameObject specialOffer;
	public tk2dUIItem closeButton;
	public tk2dUIItem buyButton;
	public tk2dTextMesh racquetTitleLabel;
	public tk2dTextMesh racquetTitleValue;
	public tk2dTextMesh shoesTitleLabel;
	public tk2dTextMesh shoesTitleValue;
	public tk2dTextMesh clothesTitle;
	public tk2dUIProgressBar accuracyBar;
	public tk2dTextMesh accuracyLabel;
	public tk2dTextMesh accuracyValue;
	public tk2dUIProgressBar powerBar;
	public tk2dTextMesh powerLabel;
	public tk2dTextMesh powerValue;
	public tk2dUIProgressBar speedBar;
	public tk2dTextMesh speedLabel;
	public tk2dTextMesh speedValue;
	public tk2dSprite racquetHigh;
	public tk2dSprite racquetLow;
	public tk2dSprite shoeHigh;
	public tk2dSprite shoeLow;
	public UnityEngine.Transform maleClothe;
	public UnityEngine.Transform femaleClothe;
	public UnityEngine.TextMesh buyButtonText;
	/// <summary>
	/// Colour prefixed to the title labels by addColorToString.
	/// </summary>
	public UnityEngine.Color textColor;
	/// <summary>
	/// Set by the subclass factory before start, which hooks its hide to the close button.
	/// </summary>
	protected PopUp popUp;
	/// <summary>
	/// Store product id of the whole pack; subclasses must set it before base.start, which looks up
	/// its localized price.
	/// </summary>
	protected string purcahseId;
	/// <summary>
	/// Ids of clothes the player owns, filled by fetchPurchasedIAPs and shared by every bundle
	/// instance; set to null when a popup closes.
	/// </summary>
	[System.NonSerialized]
	private static System.Collections.Generic.List<string> clothes;
	/// <summary>
	/// Owned racquet ids, kept in the same way as clothes.
	/// </summary>
	[System.NonSerialized]
	private static System.Collections.Generic.List<string> racquets;
	/// <summary>
	/// Owned shoe ids, kept in the same way as clothes.
	/// </summary>
	[System.NonSerialized]
	private static System.Collections.Generic.List<string> shoes;
	/// <summary>
	/// Name of the screen that opened the popup, set by create and sent with analytics events.
	/// </summary>
	[HideInInspector]
	public string sourceView;
	
	[Serializable]
	public enum PromotionName
	{
		Beacher,
		Elite,
		Propack,
		Dominator
	}
	
	/// <summary>
	/// Wraps a typed handler so it can be added to the purchase store's onItemPurchased signal,
	/// which passes an argument array of state then product id. Equality and hash come from the
	/// wrapped delegate, so a fresh wrapper around the same instance method matches the registered
	/// one and can remove it.
	/// </summary>
	private class PurchaseCallbackCallable : Boo.Lang.ICallable
	{
		private readonly System.Action<PurchaseManager.PurchaseState, string> callback;
		
		public PurchaseCallbackCallable(System.Action<PurchaseManager.PurchaseState, string> callback)
		{
			this.callback = callback;
		}
		
		public object Call(object[] args)
		{
			// args[0] must be a PurchaseState and args[1] a string, or the casts throw.
			this.callback((PurchaseManager.PurchaseState)args[0], (string)args[1]);
			return null;
		}
		
		public override bool Equals(object obj)
		{
			PurchaseCallbackCallable other = obj as PurchaseCallbackCallable;
			return other != null && this.callback.Equals(other.callback);
		}
		
		public override int GetHashCode()
		{
			return this.callback.GetHashCode();
		}
	}
	
	/// <summary>
	/// Fallback order used by create when the requested pack cannot be offered.
	/// </summary>
	[System.NonSerialized]
	public static PromotionBundleBase.PromotionName[] promotionNames = new PromotionBundleBase.PromotionName[]{PromotionBundleBase.PromotionName.Beacher, PromotionBundleBase.PromotionName.Elite, PromotionBundleBase.PromotionName.Propack, PromotionBundleBase.PromotionName.Dominator};
	
	/// <summary>
	/// Returns the requested pack's popup if the player owns none of its items; otherwise tries the
	/// other packs in promotionNames order and returns the first one with no owned item, or null
	/// when every pack has one. Example: asking for Beacher while owning ultimaX900R skips Beacher
	/// and tries Elite (ultimaGS5, stickSpeed and its clothes). Dominator would also be skipped,
	/// since it shares that racquet.
	/// </summary>
	public static PromotionBundleBase create(PromotionBundleBase.PromotionName promotionName, string sourceView)
	{
		// Must run first, because itemsPurchasedFromPromotionBundle reads the static lists this
		// fills.
		PromotionBundleBase.fetchPurchasedIAPs();
		string text = PromotionBundleBase.clotheId(promotionName);
		string text2 = PromotionBundleBase.racquetId(promotionName);
		string text3 = PromotionBundleBase.shoeId(promotionName);
		PromotionBundleBase promotionBundleBase = null;
		if (!PromotionBundleBase.itemsPurchasedFromPromotionBundle(text, text2, text3))
		{
			promotionBundleBase = PromotionBundleBase.createPopup(promotionName);
			promotionBundleBase.sourceView = sourceView;
			return promotionBundleBase;
		}
		int i = 0;
		while (i < ((System.Array)PromotionBundleBase.promotionNames).Length)
		{
			// The requested pack was already checked above.
			if (PromotionBundleBase.promotionNames[i] != promotionName)
			{
				text = PromotionBundleBase.clotheId(PromotionBundleBase.promotionNames[i]);
				text2 = PromotionBundleBase.racquetId(PromotionBundleBase.promotionNames[i]);
				text3 = PromotionBundleBase.shoeId(PromotionBundleBase.promotionNames[i]);
				if (!PromotionBundleBase.itemsPurchasedFromPromotionBundle(text, text2, text3))
				{
					promotionBundleBase = PromotionBundleBase.createPopup(PromotionBundleBase.promotionNames[i]);
					promotionBundleBase.sourceView = sourceView;
					return promotionBundleBase;
				}
			}
			i++;
		}
		return null;
	}
	
	/// <summary>
	/// Rebuilds the three static lists from every configured id of each kind. It then removes each
	/// id the purchase store does not report as purchased.
	/// </summary>
	private static void fetchPurchasedIAPs()
	{
		if (PromotionBundleBase.clothes != null && PromotionBundleBase.racquets != null && PromotionBundleBase.shoes != null)
		{
			PromotionBundleBase.clothes.Clear();
			PromotionBundleBase.racquets.Clear();
			PromotionBundleBase.shoes.Clear();
		}
		ConfigStore configStore = App.Instance().storeManager.configStore;
		PromotionBundleBase.clothes = configStore.retrieveAllIds(ConfigStore.IdType.Clothe);
		PromotionBundleBase.racquets = configStore.retrieveAllIds(ConfigStore.IdType.Racquet);
		PromotionBundleBase.shoes = configStore.retrieveAllIds(ConfigStore.IdType.Shoe);
		// Walks backwards so that removing an entry does not shift the indices still to visit.
		int num = PromotionBundleBase.clothes.Count - 1;
		while (num >= 0)
		{
			string text = PromotionBundleBase.clothes[num];
			if (!App.Instance().storeManager.purchaseStore.isPurchased(text))
			{
				PromotionBundleBase.clothes.Remove(text);
			}
			num--;
		}
		int num2 = PromotionBundleBase.racquets.Count - 1;
		while (num2 >= 0)
		{
			string text2 = PromotionBundleBase.racquets[num2];
			if (!App.Instance().storeManager.purchaseStore.isPurchased(text2))
			{
				PromotionBundleBase.racquets.Remove(text2);
			}
			num2--;
		}
		int num3 = PromotionBundleBase.shoes.Count - 1;
		while (num3 >= 0)
		{
			string text3 = PromotionBundleBase.shoes[num3];
			if (!App.Instance().storeManager.purchaseStore.isPurchased(text3))
			{
				PromotionBundleBase.shoes.Remove(text3);
			}
			num3--;
		}
	}
	
	/// <summary>
	/// True if the player owns any one of the three items, so a single owned item rules the pack
	/// out. Lists are checked in clothes, shoes, racquets order, and the method stops at the first
	/// string match.
	/// </summary>
	private static bool itemsPurchasedFromPromotionBundle(string clotheId, string racquetId, string shoeId)
	{
		System.Collections.IEnumerator enumerator = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(PromotionBundleBase.clothes);
		while (enumerator.MoveNext())
		{
			object objectA = enumerator.Current;
			// Elements that are not already strings are coerced to string before comparing.
			var item = objectA is string ? (string)objectA : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(objectA, typeof(string));
			if (item.Equals(clotheId))
			{
				return true;
			}
		}
		System.Collections.IEnumerator enumerator2 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(PromotionBundleBase.shoes);
		while (enumerator2.MoveNext())
		{
			object objectB = enumerator2.Current;
			var item2 = objectB is string ? (string)objectB : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(objectB, typeof(string));
			if (item2.Equals(shoeId))
			{
				return true;
			}
		}
		System.Collections.IEnumerator enumerator3 = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(PromotionBundleBase.racquets);
		while (enumerator3.MoveNext())
		{
			object objectC = enumerator3.Current;
			var item3 = objectC is string ? (string)objectC : (string)Boo.Lang.Runtime.RuntimeServices.Coerce(objectC, typeof(string));
			if (item3.Equals(racquetId))
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Clothes id for the pack, prefixed F_ or M_ by the player's gender; Propack gives M_4 for a
	/// male player. A value outside the four names gives an empty string.
	/// </summary>
	public static string clotheId(PromotionBundleBase.PromotionName promotionName)
	{
		PromotionBundleBase.PromotionName promotionsName = promotionName;
		if (promotionsName != PromotionBundleBase.PromotionName.Beacher)
		{
			if (promotionsName != PromotionBundleBase.PromotionName.Elite)
			{
				if (promotionsName != PromotionBundleBase.PromotionName.Propack)
				{
					if (promotionsName != PromotionBundleBase.PromotionName.Dominator)
					{
						return string.Empty;
					}
					return !PromotionBundleBase.isFemale() ? "M_2" : "F_2";
				}
				return !PromotionBundleBase.isFemale() ? "M_4" : "F_4";
			}
			return !PromotionBundleBase.isFemale() ? "M_5" : "F_5";
		}
		return !PromotionBundleBase.isFemale() ? "M_9" : "F_9";
	}
	
	/// <summary>
	/// Racquet id for the pack; Beacher and Dominator share ultimaX900R. Unknown values give an
	/// empty string.
	/// </summary>
	public static string racquetId(PromotionBundleBase.PromotionName promotionName)
	{
		PromotionBundleBase.PromotionName promotionsName = promotionName;
		if (promotionsName != PromotionBundleBase.PromotionName.Beacher)
		{
			if (promotionsName != PromotionBundleBase.PromotionName.Elite)
			{
				if (promotionsName != PromotionBundleBase.PromotionName.Propack)
				{
					if (promotionsName != PromotionBundleBase.PromotionName.Dominator)
					{
						return string.Empty;
					}
					return "ultimaX900R";
				}
				return "cheetah";
			}
			return "ultimaGS5";
		}
		return "ultimaX900R";
	}
	
	/// <summary>
	/// Shoe id for the pack; Beacher and Dominator share stickResponders. Unknown values give an
	/// empty string.
	/// </summary>
	public static string shoeId(PromotionBundleBase.PromotionName promotionName)
	{
		PromotionBundleBase.PromotionName promotionsName = promotionName;
		if (promotionsName != PromotionBundleBase.PromotionName.Beacher)
		{
			if (promotionsName != PromotionBundleBase.PromotionName.Elite)
			{
				if (promotionsName != PromotionBundleBase.PromotionName.Propack)
				{
					if (promotionsName != PromotionBundleBase.PromotionName.Dominator)
					{
						return string.Empty;
					}
					return "stickResponders";
				}
				return "stickReact";
			}
			return "stickSpeed";
		}
		return "stickResponders";
	}
	
	/// <summary>
	/// Store product id: a per-pack prefix followed by f or m for the player's gender, or null for
	/// a value outside the four names.
	/// </summary>
	public static string getIAPId(PromotionBundleBase.PromotionName promotionName)
	{
		bool isFemale = PromotionBundleBase.isFemale();
		PromotionBundleBase.PromotionName promotionsName = promotionName;
		if (promotionsName == PromotionBundleBase.PromotionName.Beacher)
		{
			return Boo.Lang.Runtime.RuntimeServices.op_Addition("com.garteno.sticktennistour.beacher_pack_", !isFemale ? "m" : "f");
		}
		if (promotionsName == PromotionBundleBase.PromotionName.Elite)
		{
			return Boo.Lang.Runtime.RuntimeServices.op_Addition("com.garteno.sticktennistour.elite_pack_", !isFemale ? "m" : "f");
		}
		if (promotionsName == PromotionBundleBase.PromotionName.Propack)
		{
			return Boo.Lang.Runtime.RuntimeServices.op_Addition("com.garteno.sticktennistour.pro_pack_", !isFemale ? "m" : "f");
		}
		if (promotionsName != PromotionBundleBase.PromotionName.Dominator)
		{
			return null;
		}
		return Boo.Lang.Runtime.RuntimeServices.op_Addition("com.garteno.sticktennistour.dominator_pack_", !isFemale ? "m" : "f");
	}
	
	/// <summary>
	/// Maps a pack to its subclass factory; any value other than Beacher, Elite or Propack builds a
	/// DominatorBundle.
	/// </summary>
	private static PromotionBundleBase createPopup(PromotionBundleBase.PromotionName promotionName)
	{
		if (((System.Enum)promotionName).Equals(PromotionBundleBase.PromotionName.Beacher))
		{
			return BeacherPackBundle.create();
		}
		if (((System.Enum)promotionName).Equals(PromotionBundleBase.PromotionName.Elite))
		{
			return ElitePackBundle.create();
		}
		if (((System.Enum)promotionName).Equals(PromotionBundleBase.PromotionName.Propack))
		{
			return PropackBundle.create();
		}
		return DominatorBundle.create();
	}
	
	/// <summary>
	/// Unity does not call this, since its hook is Start, so the subclass factories call it after
	/// showing the popup. popUp and purcahseId must already be set.
	/// </summary>
	public virtual void start()
	{
		// The special-offer badge shows only while the network is available.
		this.specialOffer.SetActive(NetAvailabiltyService.isAvailable);
		// A close press runs onCloseButtonPressed before popUp.hide, in subscription order.
		this.closeButton.OnClick += new System.Action(this.onCloseButtonPressed);
		this.closeButton.OnClick += new System.Action(this.popUp.hide);
		this.buyButton.OnClick += new System.Action(this.OnBuyButtonPressed);
		// The label reads the localized buy word, a space and the pack's localized price.
		this.buyButtonText.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(StringsStore.Get("buy"), " "), App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName(this.purcahseId));
	}
	
	/// <summary>
	/// Removal works with new delegates because delegates with the same target and method compare
	/// equal.
	/// </summary>
	protected virtual void stop()
	{
		this.closeButton.OnClick -= new System.Action(this.onCloseButtonPressed);
		this.closeButton.OnClick -= new System.Action(this.popUp.hide);
		this.buyButton.OnClick -= new System.Action(this.OnBuyButtonPressed);
	}
	
	/// <summary>
	/// Fills the view from the config store's racquet, shoe and clothes for the pack, skipping each
	/// section whose item is not found. Stat rows are optional in the prefab and are filled only
	/// when both the value text and the bar are assigned.
	/// </summary>
	protected virtual void setData(PromotionBundleBase.PromotionName promotionName)
	{
		Racquet racquet = App.Instance().storeManager.configStore.retrieveRacquet(PromotionBundleBase.racquetId(promotionName));
		if (racquet != null)
		{
			this.racquetHigh.color = racquet.highlightColour;
			this.racquetLow.color = racquet.lowlightColour;
			if (this.accuracyValue != null && this.accuracyBar != null)
			{
				this.accuracyValue.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, racquet.displayAccuracy);
				// Bars are given the display value divided by 10.
				this.accuracyBar.Value = (float)(racquet.displayAccuracy / 10);
			}
			if (this.powerValue != null && this.powerBar != null)
			{
				this.powerValue.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, racquet.displayPower);
				this.powerBar.Value = (float)(racquet.displayPower / 10);
			}
		}
		Shoe shoe = App.Instance().storeManager.configStore.retrieveShoe(PromotionBundleBase.shoeId(promotionName));
		if (shoe != null)
		{
			this.shoeHigh.color = shoe.color1;
			this.shoeLow.color = shoe.color2;
			if (this.speedValue != null && this.speedBar != null)
			{
				// Speed uses the male running speed for either gender.
				this.speedValue.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, shoe.displayRunningSpeedMale);
				this.speedBar.Value = (float)(shoe.displayRunningSpeedMale / 10);
			}
		}
		Clothes clothes = App.Instance().storeManager.configStore.retrieveClothes(PromotionBundleBase.clotheId(promotionName));
		if (clothes != null)
		{
			// Shows only the figure matching the player's gender and tints its child sprites,
			// found by name, with the kit colours; those named children must exist under each
			// figure.
			bool isFemale = PromotionBundleBase.isFemale();
			((UnityEngine.Component)this.femaleClothe).gameObject.SetActive(isFemale);
			((UnityEngine.Component)this.maleClothe).gameObject.SetActive(!isFemale);
			if (isFemale)
			{
				(((UnityEngine.Component)this.femaleClothe.FindChild("dress")).GetComponent<tk2dSprite>()).color = clothes.kitColour;
				(((UnityEngine.Component)this.femaleClothe.FindChild("dressDetail")).GetComponent<tk2dSprite>()).color = clothes.kitSecondaryColour;
			}
			else
			{
				(((UnityEngine.Component)this.maleClothe.FindChild("shirt")).GetComponent<tk2dSprite>()).color = clothes.kitColour;
				(((UnityEngine.Component)this.maleClothe.FindChild("shirtDetail")).GetComponent<tk2dSprite>()).color = clothes.kitSecondaryColour;
				(((UnityEngine.Component)this.maleClothe.FindChild("shorts")).GetComponent<tk2dSprite>()).color = clothes.kitSecondaryColour;
			}
		}
		// Title labels get the colour prefix from addColorToString.
		this.racquetTitleLabel.text = this.addColorToString(Boo.Lang.Runtime.RuntimeServices.op_Addition(StringsStore.Get("racquet"), ":"));
		this.shoesTitleLabel.text = this.addColorToString(Boo.Lang.Runtime.RuntimeServices.op_Addition(StringsStore.Get("shoes"), ":"));
		this.specialOffer.SetActive(NetAvailabiltyService.isAvailable);
	}
	
	/// <summary>
	/// Dispatches promotionClosed while the object still exists, then clears and nulls the shared
	/// owned-id lists, removes every close listener and destroys the GameObject. This also runs
	/// after a successful purchase.
	/// </summary>
	protected virtual void onCloseButtonPressed()
	{
		this.promotionClosed.dispatch();
		if (PromotionBundleBase.clothes != null)
		{
			PromotionBundleBase.clothes.Clear();
			PromotionBundleBase.clothes = null;
		}
		if (PromotionBundleBase.racquets != null)
		{
			PromotionBundleBase.racquets.Clear();
			PromotionBundleBase.racquets = null;
		}
		if (PromotionBundleBase.shoes != null)
		{
			PromotionBundleBase.shoes.Clear();
			PromotionBundleBase.shoes = null;
		}
		this.promotionClosed.removeAll();
		// Unity destroys the object at the end of the frame, so code still running after this call
		// can read its fields.
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Logs a tap event with the source view, days since install and minutes in the session. It
	/// registers the purchase callback before starting the purchase, so a result reported during
	/// purchaseItem is not missed.
	/// </summary>
	protected virtual void OnBuyButtonPressed()
	{
		string eventId = "IAP_tapped";
		Boo.Lang.Hash eventParams = new Boo.Lang.Hash();
		eventParams.Add("Game Mode", this.sourceView);
		eventParams.Add("Days since install", timestamp.daysElapsedSince((uint)App.Instance().storeManager.settingsStore.retrieve("installDate")));
		eventParams.Add("Minutes in session", FlurryManager.getMinutesInSession());
		FlurryManager.logEvent(eventId, eventParams);
		App.Instance().storeManager.purchaseStore.onItemPurchased.add(new PurchaseCallbackCallable(this.onPromotionBundlePurchaseCallback));
		App.Instance().storeManager.purchaseStore.purchaseItem(this.purcahseId);
		// With getPromotionName returning pro, this is IAP_promotion_pro_initiated; the base null
		// gives IAP_promotion__initiated.
		string eventId2 = string.Format("IAP_promotion_{0}_initiated", this.getPromotionName());
		Boo.Lang.Hash eventParams2 = new Boo.Lang.Hash();
		eventParams2.Add("Game Mode", this.sourceView);
		FlurryManager.logEvent(eventId2, eventParams2);
	}
	
	/// <summary>
	/// Unregisters itself first, so each buy press handles one result. Success completes an
	/// achievement, closes the popup and logs confirmation. Failed, Item_Not_Found, Error and
	/// Item_already_purchased each show a localized message, Cancelled only logs, and any other
	/// state does nothing.
	/// </summary>
	protected virtual void onPromotionBundlePurchaseCallback(PurchaseManager.PurchaseState status, string IapId)
	{
		App.Instance().storeManager.purchaseStore.onItemPurchased.remove(new PurchaseCallbackCallable(this.onPromotionBundlePurchaseCallback));
		if (status == PurchaseManager.PurchaseState.Success)
		{
			App.Instance().storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.swag");
			// Logging after the close still works, since sourceView and getPromotionName stay
			// usable for the rest of this frame.
			this.onCloseButtonPressed();
			string eventId = string.Format("IAP_promotion_{0}_confirmed", this.getPromotionName());
			Boo.Lang.Hash eventParams = new Boo.Lang.Hash();
			eventParams.Add("Item", IapId);
			FlurryManager.logEvent(eventId, eventParams);
			GAManager.logPurchase(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Promotion", ":"), this.sourceView), this.getPromotionName(), IapId);
		}
		else if (status == PurchaseManager.PurchaseState.Failed)
		{
			App.Instance().messagePopup.show(StringsStore.Get("iapFailedError"));
		}
		else if (status == PurchaseManager.PurchaseState.Item_Not_Found)
		{
			App.Instance().messagePopup.show(StringsStore.Get("iapItemNotFoundError"));
		}
		else if (status == PurchaseManager.PurchaseState.Error)
		{
			App.Instance().messagePopup.show(StringsStore.Get("iapInternalError"));
		}
		else if (status == PurchaseManager.PurchaseState.Item_already_purchased)
		{
			App.Instance().messagePopup.show(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
		}
		else if (status == PurchaseManager.PurchaseState.Cancelled)
		{
			string eventId = string.Format("IAP_promotion_{0}_cancelled", this.getPromotionName());
			Boo.Lang.Hash eventParams = new Boo.Lang.Hash();
			eventParams.Add("Item", IapId);
			FlurryManager.logEvent(eventId, eventParams);
		}
	}
	
	/// <summary>
	/// Read on each call, so item ids and product ids follow the account's current gender flag.
	/// </summary>
	protected static bool isFemale()
	{
		return App.Instance().storeManager.accountStore.playerAccount.female;
	}
	
	/// <summary>
	/// Short pack name used in analytics event names; subclasses override it, and the base returns
	/// null.
	/// </summary>
	public virtual string getPromotionName()
	{
		return null;
	}
	
	/// <summary>
	/// Prefixes ^C and the RGBA hex of textColor so the label draws in that colour.
	/// </summary>
	protected virtual string addColorToString(string str)
	{
		return Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("^C", STCommon.RGBAToHex(this.textColor)), str);
	}
	
	/// <summary>
	/// Writes SAVE n% to the save label, where n is the share saved by the bundle over buying the
	/// three items singly. It is rounded to the nearest whole percent and then down to a multiple
	/// of 5. Example: items at 1.99, 2.99 and 2.99 sum to 7.97, and a bundle at 4.99 is 62.6% of
	/// that, so 37.4 rounds to 37 and shows SAVE 35%. Skipped offline, when the badge is hidden.
	/// </summary>
	protected virtual void computeSavingPercentage(PromotionBundleBase.PromotionName promotionPackName)
	{
		if (!NetAvailabiltyService.isAvailable)
		{
			return;
		}
		PurchaseManager purchaseStore = App.Instance().storeManager.purchaseStore;
		// The three items are priced by their item ids.
		double productPrice = purchaseStore.getProductPrice(PromotionBundleBase.clotheId(promotionPackName));
		double productPrice2 = purchaseStore.getProductPrice(PromotionBundleBase.racquetId(promotionPackName));
		double productPrice3 = purchaseStore.getProductPrice(PromotionBundleBase.shoeId(promotionPackName));
		double productPrice4 = purchaseStore.getProductPrice(this.purcahseId);
		double num = productPrice + productPrice2 + productPrice3;
		int num2 = UnityEngine.Mathf.RoundToInt((float)(100 - productPrice4 / num * 100));
		num2 = num2 / 5 * 5;
		// GameObject.Find searches the scene by path and finds only active objects.
		tk2dTextMesh component = GameObject.Find("SpecialOffer/text/save").GetComponent<tk2dTextMesh>();
		if (component != null)
		{
			component.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("SAVE ", num2), "%");
		}
	}
}
