/*
 * Wraps Unibill in-app purchasing by subscribing to Unibiller events and starting purchases and
 * restores. Every completed purchase receipt goes to storeManager's iapVerificationService before
 * it is recorded in a local PurchaseStore. Results go out through onItemPurchased (a PurchaseState
 * plus an id), purchaseStateChanged (whether anything is owned) and onPurchasesRestored. Together,
 * isRestoreInProgress and isSilentVerificationInProgress decide which callback runs after
 * verification and whether the wait indicator appears. They also decide whether verification
 * listeners are dropped after each answer. unlockAvatarItems re-verifies receipts for equipped
 * items that Unibill reports but local storage lacks.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using Unibill;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using System.Collections.Generic;

[Serializable]
public class PurchaseManager
{
	/// <summary>
	/// Sent as the first argument of onItemPurchased.
	/// </summary>
	[Serializable]
	public enum PurchaseState
	{
	    Success = 0
		,Cancelled
		,Failed
		,Item_Not_Found
		,Error
		,Item_already_purchased
	}

    private OkContinue retryPopup = null;
    private MessagePopup restorePopup = null;
    /// <summary>
    /// Carries the result of hasPurchasedAnything.
    /// </summary>
    public Signal1 purchaseStateChanged = new Signal1(typeof(bool));
	public Signal2 onItemPurchased = new Signal2(typeof(PurchaseState), typeof(string));
	public Signal1 onPurchasesRestored = new Signal1(typeof(bool));
	
	private StoreManager storeManager;
	/// <summary>
	/// The caller's tag, logged as "Item" with the IAP_restored event.
	/// </summary>
	private string restoreInitiatedAt;
	private PurchaseStore storage; 
	private readonly double updateInterval = (double)1;
	private double updateIntervalCounter = (double)0;
	private int newBallRateInSec = 0;
	private int currentBallCap = 0;
	/// <summary>
	/// Set only by onBillerReady. Every purchase, price and restore call returns a default until it
	/// is true.
	/// </summary>
	private bool isInit;
	private bool isRestoreInProgress = false;
	
	/// <summary>
	/// True while the receipts queued by unlockAvatarItems are still being verified. It suppresses
	/// the wait indicator and the retry popup, and it keeps the listeners attached until the last
	/// receipt has an answer.
	/// </summary>
	private bool isSilentVerificationInProgress = false;
    /// <summary>
    /// Maps a store id to a receipt awaiting silent verification. It is created lazily and loses
    /// entries on each success or failure.
    /// </summary>
    private Dictionary<string, string> slientVerReceipts;
    private bool unibillInitStarted = false;
	private bool isSlientRestore = false;

	public PurchaseManager(StoreManager storeManager)
	{
		this.storeManager = storeManager;
	    // Without the inventory resource, Unibill is never initialised and storage stays null.
	    if(Resources.Load("unibillInventory.json") == null)
			Debug.LogError("Unibill Error: You must define your purchasable inventory within the inventory editor!");
		else
		{
			init();
			storage = new PurchaseStoreEncryptedDb(storeManager.configStore);
		}
	}
	
	private void init()
	{
		// Prevents the Unibiller events from being subscribed twice.
		if(unibillInitStarted) return;
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.onPurchaseCancelled += onPurchaseCancelled;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onPurchaseCompleteEvent += onPurchaseCompleted;
		Unibiller.onPurchaseRefunded += onPurchaseRefunded;
		
		// Initialisation completes later, in onBillerReady. Until then isInit stays false.
		Unibiller.Initialise(null);
		unibillInitStarted = true;
	}

	private void onBillerReady(UnibillState state)
	{
        // SUCCESS_WITH_ERRORS still counts as ready.
        if (state == UnibillState.SUCCESS || state == UnibillState.SUCCESS_WITH_ERRORS)
        {
			Debug.Log("Unibill: onBillerReady:" + state);
            isInit = true;
        }
		else
		{
			Debug.LogError("Unibill Error: Unibill could not initialize successfully");
            isInit = false;
		}
	}
	
	private void onTransactionsRestored(bool success)
	{
		Debug.Log("Transactions restored.");
		// Cleared first so that later purchases take the normal verification path.
		isRestoreInProgress = false;
		
		if(success)
		{
			Hash eventParams = new Hash();
			eventParams.Add("Item", restoreInitiatedAt);
			FlurryManager.logEvent("IAP_restored", eventParams);
			// Dispatched once for the whole restore, because recordPurchase skips this signal
			// while a restore is running.
			purchaseStateChanged.dispatch(hasPurchasedAnything());
			onPurchasesRestored.dispatch(true);
			// restorePurchases shows the indicator only for non-silent restores, so it is hidden
			// only in that case.
			if(!isSlientRestore) App.Instance().hideServerWaitIndicator();
		}
		else
		{
			onPurchasesRestored.dispatch(false);
			if(!isSlientRestore) App.Instance().hideServerWaitIndicator();
		}
	}
	
	private void onPurchaseCompleted(PurchaseEvent e)
	{
		Debug.Log("Purchase OK: " + e.PurchasedItem.Id);
		Debug.Log("Receipt: " + e.Receipt);
		Debug.Log(System.String.Format("{0} has now been purchased {1} times, typeof {2}", e.PurchasedItem.name, Unibiller.GetPurchaseCount(e.PurchasedItem), UnityRuntimeServices.GetTypeOf(e.Receipt)));
		
		// A normal purchase reports Success through onPurchaseCompleted2. During a restore, the
		// verified receipt is only recorded, with no onItemPurchased signal.
		if(!isRestoreInProgress)
		{
			// Clearing the flag brings back the wait indicator and the retry popup for this
			// purchase.
			isSilentVerificationInProgress = false;
			verifyReciptWithGarteNo(e.Receipt, e.PurchasedItem.Id, onPurchaseCompleted2);
		}
		else
		{
			verifyReciptWithGarteNo(e.Receipt, e.PurchasedItem.Id, recordPurchase);
		}
	}
	
	private void onPurchaseCompleted2(string purchaseItemId)
	{
		// Success is dispatched before recordPurchase writes to storage.
		onItemPurchased.dispatch(PurchaseState.Success, purchaseItemId);
		recordPurchase(purchaseItemId);
	}
	
	private void onPurchaseCancelled(PurchasableItem item)
	{
		onItemPurchased.dispatch(PurchaseState.Cancelled, item.Id);
		App.Instance().hideServerWaitIndicator();
	}
	
	private void onPurchaseFailed(PurchasableItem item)
	{
		onItemPurchased.dispatch(PurchaseState.Failed, item.Id);
		App.Instance().hideServerWaitIndicator();
		Hash eventParams = new Hash();
		eventParams.Add("Item", item.Id);
		FlurryManager.logEvent("IAP_failed", eventParams);
	}
	
	private void onPurchaseRefunded(PurchasableItem item)
	{
		// The local record is removed before listeners learn the new ownership state.
		storage.remove(item.Id);
		
		purchaseStateChanged.dispatch(hasPurchasedAnything());
		App.Instance().hideServerWaitIndicator();
	}
	
	public virtual string getLocalizedProductPrice(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			// Caller ids are mapped through AppConfig.IAPIds to store ids. The result is an empty
			// string when not ready, offline, the id is unknown or there is no price string.
			PurchasableItem product = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			if (!RuntimeServices.EqualityOperator(product, null) && product.localizedPriceString != null)
			{
				return product.localizedPriceString;
			}
		}
		return string.Empty;
	}
	
	public virtual double getProductPrice(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			if (!RuntimeServices.EqualityOperator(product, null))
			{
				return Convert.ToDouble(product.priceInLocalCurrency);
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Unlike the price lookups, this method takes the store id directly, without mapping.
	/// </summary>
	public virtual string getLocalizedProductCurrency(string iAppId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(iAppId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(iAppId);
			if (!RuntimeServices.EqualityOperator(product, null))
			{
				return product.isoCurrencySymbol;
			}
		}
		return null;
	}
	
	public virtual float getLocalizedProductAmount(string iAppId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(iAppId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(iAppId);
			if (!RuntimeServices.EqualityOperator(product, null))
			{
				return (float)product.priceInLocalCurrency;
			}
		}
		return 0;
	}

	public virtual PurchaseStore getPurchaseStore()
	{
		return storage;
	}
	
	public virtual string getLocalizedProductPriceWithoutCountryName(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			if (!RuntimeServices.EqualityOperator(product, null) && product.localizedPriceString != null && product.isoCurrencySymbol != null)
			{
				// Removes every occurrence of the currency code. For example, "USD 0.99" with code
				// "USD" becomes " 0.99", keeping the leading space.
				return product.localizedPriceString.Replace(product.isoCurrencySymbol, string.Empty);
			}
		}
		return string.Empty;
	}
	
	public virtual bool isPurchasedFromUnibill(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			if (!RuntimeServices.EqualityOperator(product, null))
			{
				// Uses Unibill's own purchase count, not the local storage that isPurchased reads.
				return Unibiller.GetPurchaseCount(product as PurchasableItem) > 0;
			}
		}
		return false;
	}
	
	public virtual string getReceiptFromUnibill(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			PurchasableItem product = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			if (!RuntimeServices.EqualityOperator(product, null))
			{
				return product.receipt;
			}
		}
		return null;
	}
	
	public virtual bool isPurchased(string purchasableId)
	{
		// These three default items always count as owned and are never looked up.
		if(purchasableId.Equals("stickBasic") || purchasableId.Equals("standard") || purchasableId.Equals("M_F_standard"))
			return true;
		
		// Reads local storage only.
		return getPurchased(AppConfig.IAPIds[purchasableId] as string);
	}
	
	private void checkAvatarItemStatus(string purchasableId)
	{
		if(purchasableId.Equals("stickBasic") || purchasableId.Equals("standard") || purchasableId.Equals("M_F_standard"))
			return;
		
		if(RuntimeServices.EqualityOperator(slientVerReceipts, null)) slientVerReceipts = new Dictionary<string, string>();
		// Queues only items that local storage lacks but Unibill holds a non-empty receipt for.
		// The queue is keyed by store id, so an item appears once.
		if(!getPurchased(AppConfig.IAPIds[purchasableId] as string))
		{
			var receipt = getReceiptFromUnibill(purchasableId);
			if(!string.IsNullOrEmpty(receipt))
			{
				slientVerReceipts[AppConfig.IAPIds[purchasableId] as string] = receipt;
			}
		}
	}
	
	public virtual void unlockAvatarItems(STAvatar stAvatar)
	{	
		// Set before queuing so that the verification calls below neither show the wait indicator
		// nor raise the retry popup.
		isSilentVerificationInProgress = true;
		checkAvatarItemStatus(stAvatar.shoes);
		checkAvatarItemStatus(stAvatar.racquet);
		checkAvatarItemStatus(stAvatar.clothes);
		
		if(!RuntimeServices.EqualityOperator(slientVerReceipts, null) && slientVerReceipts.Count > 0)
		{
			// Keys are copied first because a success or failure callback removes entries from
			// slientVerReceipts.
			System.Collections.Generic.List<string> keysToBe = new System.Collections.Generic.List<string>();
			foreach(string key in slientVerReceipts.Keys)
			{
				keysToBe.Add(key);
			}
			
			foreach(string key in keysToBe)
		    {
			    // Each call attaches the verification handlers again.
			    verifyReciptWithGarteNo(slientVerReceipts[key], key, unlockAvatarItemSuccessCallback);
		    }
			
			keysToBe.Clear();
			keysToBe = null;
		}
	}
	
	private void unlockAvatarItemSuccessCallback(string productId)
	{
		// Records the store id that was verified, then drops it from the queue.
		storage.purchase(productId);
		silentVerRemoveHandlers(productId);
	}
	
	private void silentVerRemoveHandlers(string productId)
	{
		try
		{
			slientVerReceipts.Remove(productId);
			// Listeners are removed only after the last queued receipt has been answered.
			if(slientVerReceipts.Count == 0 && isSilentVerificationInProgress)
			{
				removeReceiptVerificationListeners();
				isSilentVerificationInProgress = false;
			}
		}
		catch(Exception)
		{
		}
	}
	
	public virtual void restorePurchases(string restoreInitiatedAt)
	{
		// A plain restore is not silent, so it shows and hides the wait indicator.
		restorePurchases(restoreInitiatedAt, false);
	}
	
	public virtual void restorePurchases(string restoreInitiatedAt, bool isSlientRestore)
	{
		// When not ready or offline, nothing happens and onPurchasesRestored is not dispatched.
		if(isInit && NetAvailabiltyService.isAvailable)
		{			
			this.restoreInitiatedAt = restoreInitiatedAt;
			this.isSlientRestore = isSlientRestore;
			if(!isSlientRestore) App.Instance().showServerWaitIndicator();
			isRestoreInProgress = true;
			Unibiller.restoreTransactions();
		}
	}

	public virtual void purchaseItem(string purchasableId)
	{
		if(isInit && NetAvailabiltyService.isAvailable && !string.IsNullOrEmpty(purchasableId))
		{
			PurchasableItem products = Unibiller.GetPurchasableItemById(AppConfig.IAPIds[purchasableId] as string);
			// A non-consumable that Unibill already counts as bought is reported as
			// Item_already_purchased without opening the store flow.
			if (!RuntimeServices.EqualityOperator(products, null) && products.PurchaseType == PurchaseType.NonConsumable && isPurchasedFromUnibill(purchasableId))
			{
				onItemPurchased.dispatch(PurchaseState.Item_already_purchased, AppConfig.IAPIds[purchasableId]);
			}
			else if (!RuntimeServices.EqualityOperator(products, null))
			{
				// The cancel, fail, refund or verification handlers hide the indicator later.
				App.Instance().showServerWaitIndicator();
				Unibiller.initiatePurchase(products as PurchasableItem, string.Empty);
			}
			else
			{
				onItemPurchased.dispatch(PurchaseState.Item_Not_Found, AppConfig.IAPIds[purchasableId]);
			}
		}
		else
		{
			onItemPurchased.dispatch(PurchaseState.Error, AppConfig.IAPIds[purchasableId]);
		}
	}
	
    public virtual void flush()
    {
        // Tournament entries are removed before the full reset.
        storage.remove("TokensForTournament");
        storage.remove("WildCardsForTournament");
        removeAllPurchases();
    }

	public virtual void removeAllPurchases()
	{
		// Clears Unibill's transactions and local records, and abandons any pending silent
		// verifications.
		Unibiller.clearTransactions();
		storage.resetAllPurchases();
		removeReceiptVerificationListeners();
		isSilentVerificationInProgress = false;
		if(slientVerReceipts != null) slientVerReceipts.Clear();
		slientVerReceipts = null;
	}

	private bool getPurchased(string id)
	{
		return storage.isPurchased(id);
	}

	private void recordPurchase(string id)
	{
		bool isBundled = false;
		// A bundle's IAP id records its clothes, racquet and shoe items instead of the bundle id
		// itself.
		foreach(PromotionBundleBase.PromotionName name in PromotionBundleBase.promotionNames) 
		{
			if(id.Equals(PromotionBundleBase.getIAPId(name))) 
			{
				var clotheId = PromotionBundleBase.clotheId(name);
				var racquetId = PromotionBundleBase.racquetId(name);
				var shoeId = PromotionBundleBase.shoeId(name);
				
				storage.purchase(AppConfig.IAPIds[clotheId] as string);
				storage.purchase(AppConfig.IAPIds[racquetId] as string);
				storage.purchase(AppConfig.IAPIds[shoeId] as string);
				
				isBundled = true;
			}
		}
		
		if(!isBundled) storage.purchase(id);
		
		// During a restore, onTransactionsRestored sends one combined dispatch instead.
		if(!isRestoreInProgress) purchaseStateChanged.dispatch(hasPurchasedAnything());
	}
	
	public virtual bool hasPurchasedAnything()
	{
		return (bool)storage.purchaseMade;
	}
	
	[Boo.Lang.DuckTyped]
	public virtual object isFirstPurchase()
	{
		return storage.isFirstPurchaseMade;
	}
	
	private void verifyReciptWithGarteNo(string receipt, string iappId, Delegate successCallback)
	{
		// Wraps the delegate so that every verification path passes an ICallable.
		verifyReciptWithGarteNo(receipt, iappId, new CallableDelegate(successCallback));
	}

	private void verifyReciptWithGarteNo(string receipt, string iappId, ICallable successCallback)
	{
		// The indicator is shown only for ordinary purchases.
		if(!isRestoreInProgress && !isSilentVerificationInProgress)
		App.Instance().showServerWaitIndicator();
		// The service hands successCallback back to receiptVerificationSuccess, which invokes it
		// with the product id.
		storeManager.iapVerificationService.onVerificationSuccess.add(receiptVerificationSuccess);
		storeManager.iapVerificationService.onVerificationFailed.add(receiptVerificationFailure);
		storeManager.iapVerificationService.verifyReceipt(storeManager.accountStore.retrievePlayer().playerId, receipt, iappId, successCallback);
	}
	
	private void receiptVerificationSuccess(string productId, ICallable successCallback)
	{
		// During restores or silent verification the listeners stay attached, because more
		// receipts may still answer.
		if(!isRestoreInProgress && !isSilentVerificationInProgress)
		removeReceiptVerificationListeners();
		if(!RuntimeServices.EqualityOperator(successCallback, null))
		successCallback.Call(new object[]{
			productId});
		
		if(!isRestoreInProgress && !isSilentVerificationInProgress)
		App.Instance().hideServerWaitIndicator();
	}
	
	private void receiptVerificationFailure(Hashtable productDetails, string error, bool isKnownError)
	{
		// A failed silent verification is just dropped from the queue, with no popup.
		if(isSilentVerificationInProgress)
		{
			silentVerRemoveHandlers(productDetails["productId"] as string);
			return;
		}

		if(!isRestoreInProgress) removeReceiptVerificationListeners();
		App.Instance().hideServerWaitIndicator();
		string errorMessage = null;
		// Known errors are string keys. An unknown error, or a key with no text, falls back to the
		// generic message.
		if(isKnownError)
			errorMessage = StringsStore.Get(error);
		if(string.IsNullOrEmpty(errorMessage))
			errorMessage = StringsStore.Get("receiptVerificationUnknownError");
		showRetryPopup(errorMessage, productDetails);
	}
	
	private void removeReceiptVerificationListeners()
	{
		storeManager.iapVerificationService.onVerificationSuccess.remove(receiptVerificationSuccess);
		storeManager.iapVerificationService.onVerificationFailed.remove(receiptVerificationFailure);
	}
	
	private void showRetryPopup(string message, Hashtable productDetails)
	{
		// Only one retry popup exists at a time. Failures that arrive while it is open get no
		// popup of their own.
		if(retryPopup == null)
		{
			retryPopup = OkContinue.create(true);
			retryPopup.ok.addOnce(delegate()
			{
				// Retry re-verifies using the receipt, product id and callback carried in the
				// failure details.
				verifyReciptWithGarteNo(productDetails["receipt"] as string, productDetails["productId"] as string, productDetails["successCallback"] as ICallable);
				productDetails.Clear();
				productDetails = null;
				retryPopup = null;
			});
            retryPopup.cancel.addOnce(delegate()
			{
                // Cancelling during a restore ends the restore as failed.
                if (isRestoreInProgress) onTransactionsRestored(false);
				retryPopup = null;
			});
			retryPopup.show(string.Empty, message, StringsStore.Get("receiptVerificationRetry"), StringsStore.Get("receiptVerificationCancel"));
		}
    }

    private void showRestorePrompt()
    {
        if (restorePopup == null)
        {
            restorePopup = MessagePopup.create(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
            restorePopup.ok.addOnce(delegate()
            {
                GameObject.Destroy(restorePopup.gameObject);
                restorePopup = null;
            });
        }
    }

	public virtual void saveUserSegment(JSONArray segment)
	{
		if(segment == null) return;
		
		foreach(JSONClass product in segment)
		{
			var iAppId = product["productId"];
			// Any one valid IAP product marks the user as "Paid". The loop then stops.
			if(AppConfig.isValidIAPId(iAppId))
			{
				storage.saveUserSegment("Paid");
				break;
			}
		}
	}
	
	public virtual string userSegment{get{return storage.userSegment as string;}}
}
