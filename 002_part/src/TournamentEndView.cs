/*
 * Shows the end-of-tour result screen. prepare reads the tour and the won and forfeit flags from
 * the current view data, then looks up the stored result for the tour's season and match. It fills
 * the points, SWR and SRR text meshes with points, tokens and rank, or with one error message when
 * no result is stored. It also loads the player's avatar model asynchronously. For a result whose
 * tournamentId is 28, it swaps the ongoing-season view for a newly created end-of-season rank
 * view. Button handlers are attached in start and removed in stop, and the share flows remove them
 * while a screenshot is taken and posted; showNormalView puts them back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class TournamentEndView : ViewContainer
{
	public GameObject onGoingSeasonView;
	
	/// <summary>
	/// Created in prepare only for the tournamentId 28 case, replacing onGoingSeasonView, which is
	/// deactivated.
	/// </summary>
	public RankUpdated endSeasonView;
	public tk2dTextMesh reachedRound;
	public tk2dTextMesh eventTitle;
	public tk2dTextMesh status;
	public tk2dTextMesh performancePoints;
	public tk2dTextMesh tourPoints;
	public tk2dTextMesh totalPoints;
	private Tour tour;
	private TournamentResult tourResult;
	private TourService tourService;

	private tk2dUIItem facebookButton;
	private tk2dUIItem twitterButton;
	public tk2dUIItem continueButton;
	
	private FacebookService facebookService;
	private TwitterService twitterService;

	private tk2dTextMesh week;
	private tk2dTextMesh playerName;
	
	private tk2dTextMesh points;
	private tk2dTextMesh SWR;
	private tk2dTextMesh SRR;
	
	private tk2dUIItem pointsHelp;
	private tk2dUIItem SWRHelp;
	private tk2dUIItem SRRHelp;

	public PlayerStatsHelp playerStatsHelp;
	
	/// <summary>
	/// Passed as the link argument with both the Facebook and the Twitter screenshot posts.
	/// </summary>
	private string garteNoURL = "http://www.gamemaker.example/";
	
	public PlayerAccount playerAccount;
	public STPlayerTourRank tourRank;
	
	/// <summary>
	/// Used only to fill the "Result" value ("win" or "lose") of the share analytics events.
	/// </summary>
	private bool won;
	/// <summary>
	/// Passed to TourConfig.getTokensAchieved, so a forfeit can change the tokens shown.
	/// </summary>
	private bool forfeit;
	
	private SocialController socialController;

	public override void prepare()
	{
		base.prepare();
		// GameObject.Find returns null when no object has that name, and GetComponent then throws,
		// so these named objects must exist in the loaded scene.
		points = GameObject.Find ("Points").GetComponent<tk2dTextMesh>();
		SWR = GameObject.Find ("SWR").GetComponent<tk2dTextMesh>();
		SRR = GameObject.Find ("SRR").GetComponent<tk2dTextMesh>();
		playerAccount = app.storeManager.accountStore.retrievePlayer();
		tourRank = App.Instance().storeManager.playerTourRankStore.loadPlayerRankFromDB(playerAccount);
		
		// The view data must be a Hashtable holding "tour"; Convert.ToBoolean turns a missing
		// "won" or "forfeit" entry (null) into false.
		Hashtable viewData = app.getCurrentViewData() as Hashtable;
		tour = viewData["tour"] as Tour;
		won = Convert.ToBoolean( viewData["won"] );
		forfeit = Convert.ToBoolean( viewData["forfeit"] );
		
		setBackgroundColour(tour.backgroundColour);

		// The result is keyed by season id and the numeric match id; int.Parse throws if matchId
		// is not an integer string.
		tourResult = app.storeManager.progressStore.retrieveTourResult(tour.seasonId, int.Parse(tour.matchId));
		tourService = app.storeManager.tourService;
		if(tourResult == null) {
			displayResult(StringsStore.Get("resultNotAvailableError"));
		} else {
			// Tokens are computed here and stored on the result because displayResult(tour,
			// result) reads tokensAcheived rather than computing it.
			tourResult.tokensAcheived = TourConfig.getTokensAchieved(tourResult.result,forfeit);
			displayResult(tour, tourResult);
		}
		facebookService = App.Instance().storeManager.facebookService;
		twitterService = App.Instance().storeManager.twitterService;
		facebookButton = GameObject.Find ("FacebookShareButton").GetComponent<tk2dUIItem>();
		twitterButton = GameObject.Find ("TwitterShareButton").GetComponent<tk2dUIItem>();
		playerName =  GameObject.Find ("PlayerName").GetComponent<tk2dTextMesh>();
		playerName.text = playerAccount.displayName;
		// Subscribed before createAsync is called so the created model is not missed;
		// characterLoaded removes the subscription after the first model.
		CharacterModel.modelCreated += characterLoaded;
		CharacterModel.createAsync( playerAccount.avatar, CharacterModel.model7 );
		
		// The null check is needed because the earlier branch leaves tourResult null when no
		// stored result exists.
		if(tourResult != null && tourResult.tournamentId == 28)
		{
			onGoingSeasonView.SetActive(false);
			// The title is the end-of-season string, a space and the season id, for example season
			// 5 gives "<title> 5"; the trophy count comes from the settings store and is cast to
			// int.
			endSeasonView = RankUpdated.create(app,String.Format("{0} {1}",StringsStore.Get("endOfSeasonTitle"),tourResult.seasonId),tourResult.rank, tourResult.cumlativePoints, (int)app.storeManager.settingsStore.retrieve("tourTrophiesCount"), null);
		}
		
		checkForUpsellPopups();
	}

	/// <summary>
	/// Each submit outcome handler removes all three handlers, so only the first outcome reported
	/// is handled.
	/// </summary>
	private void onResultSubmit(TournamentResult result)
	{
		tourService.onResultSubmit-=onResultSubmit;
		tourService.onResultSubmitConflict-=onResultSubmitConflict;
		tourService.onResultSubmitTimeout-=onResultSubmitTimeout;
		if(result!=null)displayResult(tour, result);
	}
	
	private void onResultSubmitConflict(TournamentResult originalResult)
	{
		tourService.onResultSubmit-=onResultSubmit;
		tourService.onResultSubmitConflict-=onResultSubmitConflict;
		tourService.onResultSubmitTimeout-=onResultSubmitTimeout;
		displayResult(tour, null);
	}
	
	private void onResultSubmitTimeout(TourResult timedOutResult)
	{
		tourService.onResultSubmit-=onResultSubmit;
		tourService.onResultSubmitConflict-=onResultSubmitConflict;
		tourService.onResultSubmitTimeout-=onResultSubmitTimeout;
		displayResult(tour, null);
	}
	
	/// <summary>
	/// Writes the same message into all three fields, for example the result-not-available error.
	/// </summary>
	private void displayResult(string message)
	{
		app.hideAsyncActivityIndicator();
		points.text = message;
		SWR.text = message;
		SRR.text = message;

	}
	
	/// <summary>
	/// SWR shows tokens and SRR shows rank, each as a localized title, a space and the number; a
	/// rank of 3 shows "&lt;rankAchievedTitle&gt; 3".
	/// </summary>
	private void displayResult(Tour tour, TournamentResult tourResult)
	{
		app.hideAsyncActivityIndicator();
		
		SWR.text = StringsStore.Get("tokensAchievedTitle") + " " +tourResult.tokensAcheived.ToString();
		SRR.text = StringsStore.Get("rankAchievedTitle") + " " +tourResult.rank.ToString();
		
		points.text = StringsStore.Get("pointsAchievedTitle") + " " +tourResult.points.ToString();
	}

	public override void start()
	{
		base.start();
		// Events accept duplicate += subscriptions, so each start must be balanced by a stop;
		// otherwise every button press would fire its handler twice.
		setButtonClicks(true);
	}

	public override void stop()
	{
		// tourService is set only in prepare, so it can be null here if prepare did not run.
		if (tourService != null)
		{
			tourService.onResultSubmit-=onResultSubmit;
			tourService.onResultSubmitConflict-=onResultSubmitConflict;
			tourService.onResultSubmitTimeout-=onResultSubmitTimeout;
		}
		setButtonClicks(false);
		base.stop();
	}
	
	/// <summary>
	/// The help items are skipped when null, but the Facebook, Twitter and continue items must be
	/// set or this throws.
	/// </summary>
	private void setButtonClicks(bool enable)
	{
		if(enable) 
		{
			if(pointsHelp != null)pointsHelp.OnClick += pointsHelpButtonPress;
			if(SRRHelp != null)SRRHelp.OnClick += SRRHelpButtonPress;
			if(SWRHelp != null)SWRHelp.OnClick += SWRHelpButtonPress;
			facebookButton.OnClick += facebookButtonClick;
			twitterButton.OnClick += twitterButtonClick;
			continueButton.OnClick+=handleBackButton;
		} else
		{
			if(pointsHelp != null)pointsHelp.OnClick -= pointsHelpButtonPress;
			if(SRRHelp != null)SRRHelp.OnClick -= SRRHelpButtonPress;
			if(SWRHelp != null)SWRHelp.OnClick -= SWRHelpButtonPress;
			facebookButton.OnClick -= facebookButtonClick;
			twitterButton.OnClick -= twitterButtonClick;
			continueButton.OnClick-=handleBackButton;
		}
	}
	
	public override void handleBackButton()
	{
		continueToTourMenu();
	}

	private void continueToTourMenu()
	{
		// Returns to the view named "TourMenu" instead of just popping this one.
		app.popToView ("TourMenu");
	}

	public override void dispose()
	{
		base.dispose();
		// Removes the controller's hooks into start and stop in case login never completed, then
		// releases it.
		if(socialController!=null)
		{
			socialController.onPostLogin-=postLoginhandler;
			socialController.onStart-=start;
			socialController.onStop-=stop;
			socialController.dispose();
			socialController = null;
		}
		// The cast to SocialService reaches onScreenshotPosted, which
		// CaptureAndShareScreenOnFacebook subscribes to.
		if(facebookService != null)((SocialService)facebookService).onScreenshotPosted-=fbscreenshotPosted;
	}
	
	private void pointsHelpButtonPress() 
	{
		playerStatsHelp.title = StringsStore.Get("pointsHelpTitle");  
		playerStatsHelp.message = StringsStore.Get("pointsHelpMessage"); 
		playerStatsHelp.show();
	}
	
	private void SRRHelpButtonPress()
	{
		playerStatsHelp.title = StringsStore.Get("srrHelpTitle");  
		playerStatsHelp.message = StringsStore.Get("srrHelpMessage"); 
		playerStatsHelp.show();
	}
	
	private void SWRHelpButtonPress()
	{
		playerStatsHelp.title = StringsStore.Get("swrHelpTitle");  
		playerStatsHelp.message = StringsStore.Get("swrHelpMessage"); 
		playerStatsHelp.show();
	}
	
	/// <summary>
	/// Places the model at a different offset for female and male avatars, then scales it to 0.9 on
	/// every axis.
	/// </summary>
	private void characterLoaded(CharacterModel character) 
	{
		CharacterModel.modelCreated-=characterLoaded;
		if(playerAccount.female) 
		{	character.transform.localPosition = new Vector3(-9.5f,-2,0);		
		}else 
		{	character.transform.localPosition = new Vector3(-11,-3,0);	
		}
		character.transform.localScale = Vector3.one * 0.9f;
	}
	
	private void facebookButtonClick()
	{
		if(facebookService == null) App.Instance().messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
		else
		{
			// Buttons are detached while sharing. The controller's onStart and onStop events call
			// this view's start and stop, so they can reattach and detach the buttons during the
			// login flow.
			setButtonClicks(false);
			socialController = new SocialController(); 
			socialController.onPostLogin+=postLoginhandler;
			socialController.onStart+=start;
			socialController.onStop+=stop;
			socialController.socialServiceButtonClick(facebookService, app);
		}
	}
	
	/// <summary>
	/// When login returns an STPlayer with a different playerId, the app signs in as that player,
	/// who counts as new when it has no avatar. The same playerId only updates the display name.
	/// Sharing continues unless the player is new.
	/// </summary>
	private void postLoginhandler(SocialService selectedService, object obj)
	{
		if(socialController!=null)
		{
			socialController.onPostLogin-=postLoginhandler;
			socialController.onStart-=start;
			socialController.onStop-=stop;
		}
		app.hideServerWaitIndicator();
		var isNewPlayer = false;
		if(obj.GetType() == typeof(STPlayer))
		{
			var user = obj as STPlayer;
			if(user.playerId != app.storeManager.accountStore.retrievePlayer().playerId)
			{
				isNewPlayer = user.avatar==null;
				app.signInCompletedSuccessfully(user, isNewPlayer);
			}else app.storeManager.accountStore.updatePlayerDisplayName(user.displayName);
		}
		if(!isNewPlayer)
		{
			StartCoroutine(CaptureAndShareScreenOnFacebook());
		}
	}
	
	/// <summary>
	/// If posting is not possible, start reattaches the buttons removed in facebookButtonClick.
	/// Otherwise the buttons are hidden and the coroutine waits for the end of the frame, so the
	/// hidden state is rendered before the screenshot is taken.
	/// </summary>
	IEnumerator CaptureAndShareScreenOnFacebook()
	{
		app.destroyActivityIndicator();
		if(!app.storeManager.facebookService.canPostScreenshotToFB()) 
		{
			start();
			yield break;
		}
		showScreenShotView();
		yield return new WaitForEndOfFrame();
		((SocialService)facebookService).onScreenshotPosted+=fbscreenshotPosted;
		// Passes the brag message, the link, this object's name and the name of the
		// screenshotPostedToFB method.
		facebookService.postScreenshotToFB(StringsStore.Get("bragMessageEndTourFacebook"), garteNoURL, name, "screenshotPostedToFB");
	}
	
	/// <summary>
	/// base.start is called here rather than this class's start, so the buttons are reattached by
	/// showNormalView at the end; the analytics event is logged only for a post with no error that
	/// was not cancelled.
	/// </summary>
	private void fbscreenshotPosted(string error,bool cancelled)
	{
		base.start();
		((SocialService)facebookService).onScreenshotPosted-=fbscreenshotPosted;
		if(string.IsNullOrEmpty(error) && !cancelled)
		{
			var eventName = "FB_share_match";
			var flurryParams = new Hashtable(){
				{"Result" , won ? "win" : "lose"},
				{"Game Mode" , "tour"},
			};
			FlurryManager.logEvent(eventName, flurryParams);
		}
		showNormalView();
	}
	
	private void twitterButtonClick()
	{
		if(twitterService == null) App.Instance().messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
		else
		{
			setButtonClicks(false);
			// The coroutine is started by name, so it must keep the exact method name
			// CaptureAndShareScreenOnTwitter.
			StartCoroutine("CaptureAndShareScreenOnTwitter");
		}
	}
	
	/// <summary>
	/// The buttons are hidden one frame before posting. When posting is impossible, a message is
	/// shown and showNormalView restores the buttons and the clicks.
	/// </summary>
	IEnumerator CaptureAndShareScreenOnTwitter()
	{
		showScreenShotView();
		yield return new WaitForEndOfFrame();
		if(twitterService.canPostScreenshotToTwitter()) 
		{
			// The last argument names screenshotPostedToTwitter, which restores the view and logs
			// the share.
			twitterService.postScreenshotToTwitter(StringsStore.Get("bragMessageEndTourTwitter"), garteNoURL, name, "screenshotPostedToTwitter");
		} else
		{
			App.Instance().messagePopup.show(StringsStore.Get("cannotPostScreenshot"));
			showNormalView();
		}
	}
	
	private void showScreenShotView()
	{
		// All three buttons must exist; if any one is null, none of them are hidden or shown.
		if(backButton != null && facebookButton != null && twitterButton != null)
		{
			backButton.gameObject.SetActive(false);
			facebookButton.gameObject.SetActive(false);
			twitterButton.gameObject.SetActive(false);
		}
	}
	
	private void showNormalView()
	{
		if(backButton != null && facebookButton != null && twitterButton != null)
		{
			backButton.gameObject.SetActive(true);
			facebookButton.gameObject.SetActive(true);
			twitterButton.gameObject.SetActive(true);
		}
		// Runs even when the buttons were not shown again, matching the setButtonClicks(false)
		// done when a share began.
		setButtonClicks(true);
	}
	
	/// <summary>
	/// Restores the buttons, then logs "FB_share_match" with the win or lose result and the tour
	/// game mode.
	/// </summary>
	public virtual void screenshotPostedToFB()
	{
		showNormalView();
		var eventName = "FB_share_match";
		var flurryParams = new Hashtable(){
			{"Result" , won ? "win" : "lose"},
			{"Game Mode" , "tour"},
		};
		FlurryManager.logEvent(eventName, flurryParams);
	}
	
	/// <summary>
	/// Restores the buttons, then logs "Twitter_share_match" with the same result and game-mode
	/// values as the Facebook event.
	/// </summary>
	public virtual void screenshotPostedToTwitter()
	{
		showNormalView();
		var eventName = "Twitter_share_match";
		var flurryParams = new Hashtable(){
			{"Result" , won ? "win" : "lose"},
			{"Game Mode" , "tour"},
		};
		FlurryManager.logEvent(eventName, flurryParams);
	}
	
}
