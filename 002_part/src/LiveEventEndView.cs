/*
 * Shows the end-of-match screen for a live event. prepare loads the event, its stored result and a
 * match config from the current view data or the stores, and fetches them from the live service
 * first when either the event or the result is missing. sceneDataReady then shows an offline
 * result and either submits the result to the service or displays it at once. The three submit
 * callbacks each detach all three handlers and show the returned, stored or empty result. start
 * wires the panel's share, continue and replay buttons. Facebook sharing goes through a
 * SocialController login before a screenshot coroutine runs, while Twitter sharing posts directly.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using UnityEngine;
using Hash = Boo.Lang.Hash;

[Serializable]
public class LiveEventEndView : ViewContainer
{
	/// <summary>
	/// Panel that renders the result and raises the button events; every display, layout switch and
	/// share step goes through it.
	/// </summary>
	public LiveEventEnd liveEventPanel;
	
	/// <summary>
	/// Filled by setSceneData or onEventDataFetch; the submit callbacks, share texts and isReplay
	/// all read these fields later.
	/// </summary>
	private LiveEvent liveEvent;
	private LiveEventResult liveEventResult;
	private MatchConfig matchConfig;
	private LiveService liveService;
	/// <summary>
	/// Only set once a Facebook share starts; postLoginhandler and dispose detach its handlers, and
	/// dispose also releases it.
	/// </summary>
	private SocialController socialController;
	
	public override void prepare() {
		base.prepare();
		
		liveService = app.storeManager.liveService;
		
		// Runs before any data is loaded, so prepare(false) is only a placeholder; sceneDataReady
		// calls prepare again with the real isReplay value.
		liveEventPanel.clearResultDisplay();
		liveEventPanel.prepare(false);

		setSceneData();
		checkForUpsellPopups();
	}

	void sceneDataReady() {
		setBackgroundColour(liveEvent.backgroundColour);
		liveEventPanel.prepare(isReplay());
		liveEventPanel.displayOfflineResult(liveEvent, liveEventResult, matchConfig);
		// Submits when the result is flagged for sync, or when a daily or token event's result is
		// still in progress after the event ended; e.g. a daily event with endTime 1000, now()
		// 1200 and isInProgress true submits. Otherwise the result is shown without a server round
		// trip.
		if(liveEventResult != null &&
			(liveEventResult.syncRequired ||
			((liveEvent.isDaily || liveEvent.isToken) && 
				(liveEventResult.isInProgress && timestamp.now() > liveEvent.endTime)))) {
			app.showAsyncActivityIndicator();
			// Handlers are attached before submitResult, so a callback raised during the call is
			// still caught; each callback removes all three.
			liveService.onResultSubmit += onResultSubmit;
			liveService.onResultSubmitConflict += onResultSubmitConflict;
			liveService.onResultSubmitTimeout += onResultSubmitTimeout;
			liveService.submitResult(liveEventResult, liveEvent.isDaily, liveEvent.isToken);
		} else
			displayResult(liveEvent, liveEventResult, matchConfig);
	}
	
	/// <summary>
	/// Always true for an event that is neither daily nor token; for daily or token events it needs
	/// a final or resubmitted result, or one still in progress that is neither forfeited nor won. A
	/// null result gives false. liveEvent is only read when the earlier result checks fail.
	/// </summary>
	bool isReplay() {
		return liveEventResult != null && 
			((liveEventResult.isInProgress &&
			!liveEventResult.isForfeited &&
			!liveEventResult.hasWon) ||
			liveEventResult.isFinal ||
			liveEventResult.isResubmitted ||
			!(liveEvent.isDaily || liveEvent.isToken));
	}

	void setSceneData() {
		Hashtable viewData = app.getCurrentViewData() as Hashtable;
		// A missing matchId key leads to a store lookup with string.Empty.
		string matchId = viewData.ContainsKey("matchId") ? viewData["matchId"] as string : string.Empty;
		
		// A liveEvent in the view data takes precedence over the store lookup; the result is
		// always read from progressStore by the event's matchId.
		liveEvent = viewData.ContainsKey("liveEvent") ?
			viewData["liveEvent"] as LiveEvent :
			app.storeManager.liveStore.retrieveLiveEvent(matchId);
		liveEventResult = liveEvent != null ? app.storeManager.progressStore.retrieveLiveEventResult(liveEvent.matchId) : null;
		
		// A matchConfig from the view data is used as is; otherwise createMatchConfig builds one,
		// which stays blank when the event or the result is null.
		matchConfig = viewData.ContainsKey("matchConfig") ?
			viewData["matchConfig"] as MatchConfig :
			createMatchConfig(liveEvent, liveEventResult);
		
		if(liveEvent == null || liveEventResult == null) {
			app.showAsyncActivityIndicator();
			// addOnce registers the handler for a single call; onEventDataFetch then repeats the
			// lookups.
			liveService.onEventDataFetch.addOnce(onEventDataFetch);
			liveService.fetchLiveEventData(true);
		} else
			sceneDataReady();
	}
	
	/// <summary>
	/// Ignores the lists it is passed and re-reads everything through the view data and the stores.
	/// </summary>
	void onEventDataFetch(List<LiveEvent> events, List<LiveEventResult> results) {
		app.hideAsyncActivityIndicator();
		
		Hashtable viewData = app.getCurrentViewData() as Hashtable;
		string matchId = viewData.ContainsKey("matchId") ? viewData["matchId"] as string : string.Empty;
		
		liveEvent = viewData.ContainsKey("liveEvent") ?
			viewData["liveEvent"] as LiveEvent :
			app.storeManager.liveStore.retrieveLiveEvent(matchId);
		// Unlike setSceneData, a missing event here leaves the view.
		if(liveEvent == null) {
			handleBackButton();
			return;
		}
		// The result may still be null here; sceneDataReady then skips submission and displays a
		// null result.
		liveEventResult = app.storeManager.progressStore.retrieveLiveEventResult(liveEvent.matchId);
		
		matchConfig = viewData.ContainsKey("matchConfig") ?
			viewData["matchConfig"] as MatchConfig :
			createMatchConfig(liveEvent, liveEventResult);
		
		sceneDataReady();
	}
	
	/// <summary>
	/// Id, player and opponent are set only when both the event and the result exist.
	/// </summary>
	MatchConfig createMatchConfig(LiveEvent liveEvent, LiveEventResult liveEventResult) {
		MatchConfig matchConfig = new MatchConfig();

		if(liveEvent != null && liveEventResult != null) {
			matchConfig.id = liveEvent.matchId;
			matchConfig.player = app.storeManager.accountStore.retrievePlayer().toPlayerConfig();
			matchConfig.opponent = liveEvent.opponent;
		}
		
		return matchConfig;
	}
	
	public virtual void onResultSubmit(LiveEventResult result) {
		app.hideAsyncActivityIndicator();
		
		liveService.onResultSubmit -= onResultSubmit;
		liveService.onResultSubmitConflict -= onResultSubmitConflict;
		liveService.onResultSubmitTimeout -= onResultSubmitTimeout;
		
		// A null result from the service falls back to the locally stored one.
		if(result != null)
			displayResult(liveEvent, result, matchConfig);
		else
			displayResult(liveEvent, liveEventResult, matchConfig);
	}

	public virtual void onResultSubmitConflict(LiveEventResult result) {
		app.hideAsyncActivityIndicator();
		
		liveService.onResultSubmit -= onResultSubmit;
		liveService.onResultSubmitConflict -= onResultSubmitConflict;
		liveService.onResultSubmitTimeout -= onResultSubmitTimeout;
		
		displayResult(liveEvent, result, matchConfig);
	}
	
	public virtual void onResultSubmitTimeout(LiveEventResult result) {
		app.hideAsyncActivityIndicator();
		
		liveService.onResultSubmit -= onResultSubmit;
		liveService.onResultSubmitConflict -= onResultSubmitConflict;
		liveService.onResultSubmitTimeout -= onResultSubmitTimeout;
		
		// Unlike the other two callbacks, a timeout shows the panel with no result at all.
		displayResult(liveEvent, null, matchConfig);
	}
	
	/// <summary>
	/// The liveEvent parameter shadows the field. A result is marked seen when it is final or
	/// resubmitted, or when it is a win on an event that is neither daily nor token and needs no
	/// sync.
	/// </summary>
	void displayResult(LiveEvent liveEvent, LiveEventResult liveResult, MatchConfig matchConfig) {
		if(liveResult != null) {	
			if(liveResult.isFinal || liveResult.isResubmitted || (liveResult.hasWon && !liveEvent.isDaily && !liveEvent.isToken && !liveResult.syncRequired))
				app.storeManager.progressStore.markLiveResultSeen(liveEvent.matchId);
		}
	
		liveEventPanel.displayResult(liveEvent, liveResult, matchConfig);
		liveEventPanel.start();
	}

	void replayButtonPressed() {
		// This view is replaced by the intro view, which receives the same event and config that
		// startMatch uses.
		app.replaceView("LiveIntroductionView", new Hash() { {"liveEvent", liveEvent}, {"matchConfig", matchConfig}});
		app.startMatch(matchConfig);
	}
	
	void continueButtonPressed() {
		handleBackButton();
	}
	
	public override void start() {
		base.start();
		setButtonClicks(true);
	}
	
	/// <summary>
	/// Also detaches the one-shot fetch handler, so a late reply cannot drive this view after it
	/// stops.
	/// </summary>
	public override void stop() {
		if(liveService != null) {
			liveService.onEventDataFetch -= onEventDataFetch;
			liveService.onResultSubmit -= onResultSubmit;
			liveService.onResultSubmitConflict -= onResultSubmitConflict;
			liveService.onResultSubmitTimeout -= onResultSubmitTimeout;
		}

		base.stop();
	}

	public override void dispose() {
		base.dispose();
		if(socialController != null) {
			socialController.onPostLogin -= postLoginhandler; 
			socialController.onStart -= start;
			socialController.onStop -= stop;
			socialController.dispose();
			socialController = null;
		}		
		if(app.storeManager.facebookService != null) {
			app.storeManager.facebookService.onScreenshotPosted -= fbscreenshotPosted;
		}
	}

	public override void handleBackButton() {
		app.popView();
	}
	
	/// <summary>
	/// False when there is no result; it only selects the win or lose label for share tracking.
	/// </summary>
	bool won {
		get{return liveEventResult != null && liveEventResult.hasWon;}
	}

	void facebookButtonClick() {
		if(app.storeManager.facebookService == null) {
			app.messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
			return;
		}		
		// The controller's onStart and onStop drive this view's own start and stop while the login
		// runs.
		socialController = new SocialController();
		socialController.onPostLogin += postLoginhandler;
		socialController.onStart += start;
		socialController.onStop += stop;
		socialController.socialServiceButtonClick(app.storeManager.facebookService, app);
	}

	void postLoginhandler(SocialService selectedService, object obj){ 
		if(socialController != null) {
			socialController.onPostLogin -= postLoginhandler; // remove the delegate as don't need it any more
			socialController.onStart -= start;
			socialController.onStop -= stop;
		}
		app.hideServerWaitIndicator();		
		bool showAvatarLoginSuccessPopup = false;		
		// The type must match exactly, so a subclass of STPlayer is not treated as a signed-in
		// player.
		if(obj.GetType() == typeof(STPlayer))
		{
			STPlayer stPlayer = obj as STPlayer;
			// A different player triggers a full sign-in, with an avatar popup if the avatar is
			// null; the same player only gets its display name updated.
			if(stPlayer.playerId != app.storeManager.accountStore.retrievePlayer().playerId){
				showAvatarLoginSuccessPopup = (stPlayer.avatar == null);
				app.signInCompletedSuccessfully(stPlayer, showAvatarLoginSuccessPopup);
			}
			else{ // matches the existing player
				app.storeManager.accountStore.updatePlayerDisplayName(stPlayer.displayName);
			}
		}
	
		// The screenshot share is skipped whenever the avatar popup is to be shown.
		if(!showAvatarLoginSuccessPopup)
			StartCoroutine(CaptureAndShareScreenOnFacebook());
	}	
	
	IEnumerator CaptureAndShareScreenOnFacebook()
	{
		app.destroyActivityIndicator();
		// When posting is not possible, the view is restarted and nothing is captured.
		if(!app.storeManager.facebookService.canPostScreenshotToFB())
		{
			start();
			yield break;
		}			
		showScreenShotView();
		// Waiting for the end of the frame lets the screenshot layout finish rendering before it
		// is captured.
		yield return new WaitForEndOfFrame();
			
		// The handler is attached before the post so its callback is caught; fbscreenshotPosted
		// detaches it again.
		app.storeManager.facebookService.onScreenshotPosted += fbscreenshotPosted;
		app.storeManager.facebookService.postScreenshotToFB(getFormattedLocalizedString(StringsStore.Get("bragLiveReultsInFacebook")), "http://www.gamestudio.example/", name, "screenshotPostedToFB");
	}
	
	void fbscreenshotPosted(string error, bool cancelled)
	{
		start();
		app.storeManager.facebookService.onScreenshotPosted -= fbscreenshotPosted;
		// Tracking only runs when there is no error and the user did not cancel.
		if(string.IsNullOrEmpty(error) && !cancelled)
		{
			string eventName = "FB_share_match";
			Hashtable eventData = new Hash() {  {"Result", won ? "win" : "lose"}, {"Game Mode", "live"} };;
			FlurryManager.logEvent(eventName, eventData);			
		}
		showNormalView();
	}
		
	void twitterButtonClick() {
		if(app.storeManager.twitterService == null) {
			app.messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
			return;
		}
		StartCoroutine("CaptureAndShareScreenOnTwitter");
	}

	/// <summary>
	/// Unlike the Facebook path, there is no login step, and a failure shows a message and restores
	/// the layout.
	/// </summary>
	IEnumerator CaptureAndShareScreenOnTwitter() {
		if(app.storeManager.twitterService.canPostScreenshotToTwitter()) 
		{
			showScreenShotView();
			yield return new WaitForEndOfFrame();
			app.storeManager.twitterService.postScreenshotToTwitter(getFormattedLocalizedString(StringsStore.Get("bragLiveReultsInTwitter")), "http://www.gamestudio.example/", name, "screenshotPostedToTwitter");
		}
		else
		{			
			app.messagePopup.show(StringsStore.Get("cannotPostScreenshot"));
			showNormalView();
		}
	}
			
	void showScreenShotView(){
		// The back button is hidden while the panel is in screenshot layout; showNormalView shows
		// it again.
		backButton.gameObject.SetActive(false);
		liveEventPanel.showScreenShotView();
	}
		
	void showNormalView(){
		backButton.gameObject.SetActive(true);
		// isReplay is evaluated again each time the normal layout is restored.
		liveEventPanel.showNormalView(isReplay());
	}

	/// <summary>
	/// Its name is passed as a string to the Facebook post call; it restores the layout and records
	/// the share.
	/// </summary>
	public virtual void screenshotPostedToFB()
	{
		showNormalView();		
		string eventName = "FB_share_match";
		Hashtable eventData = new Hash() {  {"Result", won ? "win" : "lose"},{"Game Mode", "live"} };
		FlurryManager.logEvent(eventName, eventData);
	}
		
	public virtual void screenshotPostedToTwitter()
	{
		showNormalView();		
		string eventName = "Twitter_share_match";
		Hashtable eventData = new Hash() {  {"Result", won ? "win" : "lose"},{"Game Mode", "live"} };
		FlurryManager.logEvent(eventName, eventData);
	}
	
	void setButtonClicks(bool enable) {
		if(enable) {
			liveEventPanel.onFacebookShare += facebookButtonClick;
			liveEventPanel.onTwitterShare += twitterButtonClick;
			liveEventPanel.onContinue += continueButtonPressed;
			liveEventPanel.onReplay += replayButtonPressed;
		} else {
			liveEventPanel.onFacebookShare -= facebookButtonClick;
			liveEventPanel.onTwitterShare -= twitterButtonClick;
			liveEventPanel.onContinue -= continueButtonPressed;
			liveEventPanel.onReplay -= replayButtonPressed;
		}
	}

	/// <summary>
	/// Needs both liveEventResult and liveEvent to be loaded, because it substitutes the position
	/// and the title.
	/// </summary>
	string getFormattedLocalizedString(string localizedString)
	{
		return localizedString.Replace("[POSITION]", liveEventResult.position.ToString()).Replace("[EVENT NAME]", liveEvent.title);
	}
}
