/*
 * Shows the entry popup for a tour match and routes the player's choice. prepare reads the tour
 * from the current view data and the purchase settings, then creates one of three popups (play
 * with tokens, play with a wild card, or not enough tokens) and subscribes to its signals. Both
 * play paths store a TourRecord, take away the consumable and replace the view with DrawView,
 * passing on the same scene data. The purchase path listens for a single purchase result before
 * doing the same. dispose detaches whichever popup signals were subscribed.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class TourIntroductionView : ViewContainer {
	
	Tour tour;
	PurchaseStoreEncryptedDb purchaseStore;
	PlayTournamentWithToken playTournamentWithToken;
	PlayTournamentWithWildCard playTournamentWithWildCard;
	NotEnoughTokens notEnoughTokens;
	Hashtable sceneData;
	Signal1 wildCardPurchaseSuccess;
	Signal1 wildCardPurchaseFailure;
	Signal1 wildCardPurchaseStFailure;
	string seasonId;
	
	public override void prepare()
	{
		base.prepare();
		// The view data must be a Hashtable with a "tour" entry holding a Tour; otherwise tour is
		// null and tour.tokens below throws.
		sceneData = app.getCurrentViewData() as Hashtable;
		
		seasonId = app.storeManager.tourService.getCurrentSeasonId().ToString();
		PlayerConfig playerConfig = app.storeManager.accountStore.playerAccount.toPlayerConfig();
		tour = (sceneData["tour"]) as Tour;
		purchaseStore = (PurchaseStoreEncryptedDb)app.storeManager.purchaseStore.getPurchaseStore();
		
		//There are sufficient tokens
		double tokensRequired = purchaseStore.retrieveSetting("TokensForTournament");
		// Compares the tour's cost with the stored setting. With a setting of 5, a tour costing 3
		// shows the token popup, while one costing 7 falls through to the wild-card checks.
		if(tour.tokens <= tokensRequired) {
			playTournamentWithToken = PlayTournamentWithToken.create(tour.title, tour.description, tour.tokens,tour.points.winner, tour.titleColor1, tour.titleColor2, playerConfig);
			playTournamentWithToken.playTournament.add(playTournamentUsingToken);
		}
		else 
		{
			//Not enough tokens check for wild card
			double wildCardsRequired = purchaseStore.retrieveSetting("WildCardsForTournament");
				// Only the setting's value is tested. When it is positive, it is cast to int and
				// passed as the wild-card count.
				if(wildCardsRequired >0) 
				{
					//Has enough wild cards
					playTournamentWithWildCard = PlayTournamentWithWildCard.create(tour.title, tour.description, (int)wildCardsRequired, 1, tour.points.winner, tour.titleColor1, tour.titleColor2,playerConfig);
					playTournamentWithWildCard.playTournament.add(playTournamentUsingWildCards);
					
					FlurryManager.logEvent("Consume_wildcard_shown", new Hash {{"Tournament", tour.matchId}});
					GAManager.logTournamentEvent(tour.matchId,"consumeWildCardShown");
				}
				else 
				{
					//Doesn't have wild card
					FlurryManager.logEvent("Purchase_wildcard_or_earn_tokens_shown", new Hash {{"Tournament", tour.matchId}});
					
					GAManager.logTournamentEvent(tour.matchId,"purchaseWildcardOrTokens");
					
					// Offers two ways forward: buying a wild card, or earning tokens through
					// challenges.
					notEnoughTokens = NotEnoughTokens.create(playerConfig);
					notEnoughTokens.purchaseWildCard.add(purchaseWildCard);
					notEnoughTokens.earnThroughChallenge.add(earnThroughChallenges);
				}
		}
	}
	
	public override void start()
	{
		base.start();
	}
	
	public override void stop()
	{
		base.stop();
	}
	
	/// <summary>
	/// prepare creates at most one of the three popups, so each removal is guarded by null checks.
	/// </summary>
	public override void dispose()
	{
		if(playTournamentWithToken != null)
			if(playTournamentWithToken.playTournament != null)	
				playTournamentWithToken.playTournament.remove(playTournamentUsingToken);
		
		if(playTournamentWithWildCard != null)
			if(playTournamentWithWildCard.playTournament != null)
				playTournamentWithWildCard.playTournament.remove(playTournamentUsingWildCards);
		
		if(notEnoughTokens != null) 
		{
			if(notEnoughTokens.purchaseWildCard != null) 
				notEnoughTokens.purchaseWildCard.remove(purchaseWildCard);
			if(notEnoughTokens.earnThroughChallenge != null) 
				notEnoughTokens.earnThroughChallenge.remove(earnThroughChallenges);
		}
		
		
		base.dispose();
	}

	public override void handleBackButton() {
		app.popView();
	}
	
	void purchaseWildCard()
	{
		FlurryManager.logEvent("IAP_tapped", new Hash
			{{"Game Mode","tour"},
			 {"Days since install",timestamp.daysElapsedSince((uint)app.storeManager.settingsStore.retrieve("installDate"))},
			 {"Minutes in session",FlurryManager.getMinutesInSession()}});
		// Subscribing before purchaseItem makes sure the listener is in place when the result
		// arrives; the callback unsubscribes itself.
		app.storeManager.purchaseStore.onItemPurchased.add(onWildCardPurchaseCallback);
		
		app.storeManager.purchaseStore.purchaseItem("wildCard");
		FlurryManager.logEvent("IAP_wildcard_initiated", new Hash
			{{"Game Mode","tour"}});
	}
	
	void earnThroughChallenges()
	{
		app.pushView("LiveMenu");
	}
	
	void playTournamentUsingToken()
	{
		// The gender argument is 0 for a player who is not female and 1 for a female player; the
		// record stores the tour's token cost.
		TourRecord tourRecord = new TourRecord(seasonId, tour.matchId, !app.storeManager.accountStore.playerAccount.female ? 0 : 1, TourRecord.TourConsumable.TOKENS, tour.tokens, 1);	
		purchaseStore.storeTourRecord(tourRecord);
		// Deducts by storing a negative amount: a cost of 3 stores -3. The sync flag is then set
		// to 1 before SyncToken runs.
		purchaseStore.storeTokens(-tour.tokens);
		app.storeManager.settingsStore.store("TokenSyncRequired",(double)1);
		app.storeManager.tokenService.SyncToken();
		
		// A match id of "1" marks the start of a season, so the season-start events are logged.
		if(tour.matchId == "1") 
		{
			FlurryManager.logEvent("Season_start", new Hash {{"Season",tour.seasonId}});
			GAManager.logSeasonProgress(tour.seasonId, "start");
		}
		app.replaceView( "DrawView" ,sceneData );
	}
	
	void playTournamentUsingWildCards()
	{
		TourRecord tourRecord = new TourRecord(seasonId, tour.matchId, !app.storeManager.accountStore.playerAccount.female ? 0 : 1, TourRecord.TourConsumable.WILDCARDS, 1, 1);	
		
		purchaseStore.storeTourRecord(tourRecord);
		purchaseStore.storeWildCards(-1);
		
		if(tour.matchId == "1") 
		{
			FlurryManager.logEvent("Season_start", new Hash {{"Season",tour.seasonId}});
			GAManager.logSeasonProgress(tour.seasonId, "start");
		}
		app.replaceView("DrawView",sceneData);
	}
	
	void onWildCardPurchaseCallback(PurchaseManager.PurchaseState status, string IapId)
	{
		// Removed first, so each purchase attempt is handled exactly once whatever its outcome.
		app.storeManager.purchaseStore.onItemPurchased.remove(onWildCardPurchaseCallback);
		
		// Success credits 2 wild cards, flags them for sync, stores a one-wild-card TourRecord and
		// opens DrawView. Any other status leaves this view open: Cancelled is only logged, and
		// the other listed states show a localized popup.
		if(status == PurchaseManager.PurchaseState.Success){
			
			purchaseStore.storeWildCards(2);
			
			app.storeManager.settingsStore.store("WildCardSyncRequired",(double)1);
			app.storeManager.wildCardService.SyncWildCard();
			if(tour.matchId == "1") 
			{
				FlurryManager.logEvent("Season_start", new Hash {{"Season",tour.seasonId}});
				GAManager.logSeasonProgress(tour.seasonId, "start");
			}
			
			FlurryManager.logEvent("IAP_wildcard_confirmed", new Hash
				{{"Item",IapId}});				
			GAManager.logPurchase("tournament", "WildCard", IapId);

			TourRecord tourRecord = new TourRecord(seasonId, tour.matchId, !app.storeManager.accountStore.playerAccount.female ? 0 : 1, TourRecord.TourConsumable.WILDCARDS, 1, 1);	
			purchaseStore.storeTourRecord(tourRecord);			
			app.replaceView( "DrawView",sceneData);
			
		}
		else if(status == PurchaseManager.PurchaseState.Failed)
			app.messagePopup.show(StringsStore.Get("iapFailedError"));
		else if(status == PurchaseManager.PurchaseState.Item_Not_Found)
			app.messagePopup.show(StringsStore.Get("iapItemNotFoundError"));
		else if(status == PurchaseManager.PurchaseState.Error)
			app.messagePopup.show(StringsStore.Get("iapInternalError"));
		else if(status == PurchaseManager.PurchaseState.Item_already_purchased)
			app.messagePopup.show(StringsStore.Get("restorePurchasedItemOnBuyPressed"));
		else if(status == PurchaseManager.PurchaseState.Cancelled)
			FlurryManager.logEvent("IAP_wildcard_cancelled", new Hash
				{{"Item",IapId}});		
	}
}
