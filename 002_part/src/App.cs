/*
 * Acts as the one controller object that survives every scene load. It owns the StoreManager, a
 * stack of named views and the scene switches that show them, and it runs the flows for splash
 * start-up, push-notification deep links, sign-in, sign-out and platform auto-login. Each view
 * name is also a scene name and the prefix of the GameObject named name plus "Controller" that
 * holds its ViewContainer. Start-up runs init, then showSplash, then preparePostSplash to pick and
 * load the first view beneath the splash, then closeSplash to fade it in. Interstitial ads and the
 * rating prompt are decided around startMatch and endMatch from counters kept in the settings
 * store.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Boo.Lang;

[Serializable]
public class App : MonoBehaviour
{
	[NonSerialized]
	public StoreManager storeManager;

	/// <summary>
	/// Name of the view shown before view; showViewGeneric leaves it unchanged when the same view
	/// is shown again, and getPreviousViewId returns it.
	/// </summary>
	private String oldView;

	private Splash splash;

	private FullScreenLog logger;

	/// <summary>
	/// Name of the current view; it is also the scene name that showViewUpdate loads and the prefix
	/// used to find its controller.
	/// </summary>
	private String view;

	/// <summary>
	/// Sum of tokens from addEarnedToken calls until resetEarnedTokens; init zeroes it too.
	/// </summary>
	private int tokensEarned;

	private bool thirdBossMatch;

	/// <summary>
	/// Hashtable with keys "view" (scene name) and "data" (view data) for the first screen after
	/// the splash; loadLevelUnderSplash pushes and loads it, and closeSplash fades it in.
	/// </summary>
	private Hashtable postSplashView;

	private MessagePopup _messagePopup;

	private BlackFadeTransition menuTransition;

	private FadeUnderTransition underTransition;

	public ActivityIndicator autoLoginIndicator;

	public ActivityIndicator activityIndicator;

	public AsyncActivityIndicator asyncActivityIndicator;

	public bool isMatchResumed;

	public bool isSoomlaProfileInitialised;

	/// <summary>
	/// Instance signal cleared by removeNetListener on dispose; the network checks in this class
	/// listen on the static NetAvailabiltyService.netAvailable instead.
	/// </summary>
	private Signal2 netAvailable;

	/// <summary>
	/// Player to sign in after the current one is flushed; signInAsAnotherPlayer sets it and
	/// flushPlayerData uses and clears it.
	/// </summary>
	private STPlayer siginInAsPlayer;

	/// <summary>
	/// Stack of view names and their data; every navigation method changes it before the transition
	/// starts.
	/// </summary>
	private ViewStack viewStack;

	private MenuBannerAd menuBannerAd;

	private bool showMenuBannerAdTested;

	private String[] viewsWithAds;

	private InterstitialAdView interstitialAdView;

	private bool isTherePushNotification;

	/// <summary>
	/// Remote notifications fetched by checkForPushNotification; only the first entry is handled,
	/// and closeSplash clears this field and isTherePushNotification.
	/// </summary>
	private System.Collections.Generic.List<IDictionary> pushNotificationData;

	/// <summary>
	/// Set in returnFromBackground; when true, a notification found during post-splash preparation
	/// does not switch the view.
	/// </summary>
	private bool hasReturnedFromBackground;

	/// <summary>
	/// True while the forced-logout popup from a decryption failure is open; preparePostSplash does
	/// nothing during that time.
	/// </summary>
	private bool isEncryptionFailed;

	public NetAvailabiltyService netAvailabiltyService;

	/// <summary>
	/// Pending auto-login flags; while one is true, the matching check method returns at once, and
	/// removeAutoLoginConflictHandlers resets both.
	/// </summary>
	private bool gameCenterAutoLoginRequired;

	private bool googlePlusAutoLoginRequired;

	/// <summary>
	/// Callback run with no arguments when the auto-login chain ends, whether it succeeds, finds no
	/// stored login or finds the network offline.
	/// </summary>
	private ICallable autoLoginCallback;

	/// <summary>
	/// Set by endMatch when the rating prompt is due; the next startView shows the prompt once in
	/// place of the banner check.
	/// </summary>
	private bool showRatingPrompt;

	private bool isGameCenterAutoLoginConflict;

	private OkContinue autoLoginConflictPopup;

	private bool isOffline;

	// Signal
	internal readonly Signal1 _logoutStatus;

	private bool redirectToMainMenu;

	/// <summary>
	/// viewStack and the logout signal are created in the constructor, so they exist before Awake
	/// or init run; isOffline takes the static availability flag as it is at construction.
	/// </summary>
	public App()
	{
		viewStack = new ViewStack();
		viewsWithAds = (new String[] { 
			"MainMenu", "ClubMenu", "PracticeMenu", "TourMenu", "LiveMenu", "ChangeAppearanceScene", "TrophyCabinet", "ClothesMenu", "RacquetsMenu", "ShoesMenu"
		 });
		isOffline = !NetAvailabiltyService.isAvailable;
		// The logout signal carries one bool: true once player data is flushed after a successful
		// sync, false when sign-out fails.
		_logoutStatus = new Signal1(typeof(bool));
	}

	public virtual Signal1 onlogoutStatusUpdate
	{
		get { return _logoutStatus; }
	}

	/// <summary>
	/// Must run before any navigation or sign-in call, since almost every method here reads
	/// storeManager. updateServerURLs comes after storeManager.init because it reads the account
	/// store.
	/// </summary>
	public virtual void init()
	{
		EncryptionHelper.DecryptionFailed += onDecryptionFailed;
		EncryptionHelper.PlayerIdChanged += updateDBWithPlayerId;
		
		storeManager = new StoreManager();
		storeManager.init(this);
		this.updateServerURLs();

		netAvailabiltyService = new NetAvailabiltyService();

		tokensEarned = 0;
		thirdBossMatch = false;
		netAvailabiltyService.checkIsNetworkReachable();
		storeManager.offlineSyncService.syncAllData();
		isSoomlaProfileInitialised = false;
	}

	/// <summary>
	/// Handles a player id change in the encryption layer. The old id is read before SetPlayerId
	/// replaces it. Old purchases are removed while that id is still current and are stored again
	/// after the new id is set. Last, the account saved under the old id is deleted.
	/// </summary>
	private void updateDBWithPlayerId(String newPlayerId)
	{
		String oldPlayerId = EncryptionHelper.getPlayerId();
		PurchaseStoreEncryptedDb purchaseStoreEncryptedDb = null;
		purchaseStoreEncryptedDb = (PurchaseStoreEncryptedDb)storeManager.purchaseStore.getPurchaseStore();
		purchaseStoreEncryptedDb.removeOldPurchases();
		EncryptionHelper.SetPlayerId(newPlayerId);
		purchaseStoreEncryptedDb.storePurchases();
		storeManager.accountStore.deletePlayerWithPlayerId(oldPlayerId);
	}

	/// <summary>
	/// Runs on a decryption failure. It unsubscribes first, so further failures do not open more
	/// popups while this one is up, and isEncryptionFailed holds off preparePostSplash. Pressing OK
	/// closes the popup, clears the flag, subscribes again and forces a logout that wipes local
	/// player data.
	/// </summary>
	private void onDecryptionFailed()
	{
		isEncryptionFailed = true;
		EncryptionHelper.DecryptionFailed -= onDecryptionFailed;
		ForceLogoutPopup kg = ForceLogoutPopup.create();
		kg.okButton.OnUp += delegate() {
			Destroy(kg);
			isEncryptionFailed = false;
			EncryptionHelper.DecryptionFailed += this.onDecryptionFailed;
			this.forceLogout();
		};
	}

	/// <summary>
	/// Routes a notification's menuDeeplink value to a start screen. Null data, a missing key, an
	/// unknown value or a mode that is switched off all fall back to the main menu, and that
	/// fallback loads even when shouldSwitchView is false. The live and tour branches load their
	/// screen only when shouldSwitchView is true.
	/// </summary>
	private void handlePushNotification(IDictionary data, bool shouldSwitchView)
	{
		if (data == null || !data.Contains("menuDeeplink"))
		{
			showMainMenuFromPushNotification();

		}
		else {
			string matchId = string.Empty;
			object key = data["menuDeeplink"];

			if (object.Equals(key, "liveEventTile"))
			{
				if (storeManager.minVersionStore.isLiveModeEnabled)
				{
					storeManager.liveService.fetchLiveEventData(true);
					if (shouldSwitchView)
					{
						// matchId may arrive as a non-string; Convert.ChangeType turns, for
						// example, the number 42 into "42".
						matchId = (String)(data["matchId"] as string ?? (string)Convert.ChangeType(data["matchId"], typeof(string)));
						showLiveMenuFromPushNotification(matchId);
					}

				}
				else
				{
					showMainMenuFromPushNotification();
				}
			}
			else if (object.Equals(key, "liveResultsScreen"))
			{
				if (storeManager.minVersionStore.isLiveModeEnabled)
				{
					storeManager.liveService.fetchLiveEventData(true);
					if (shouldSwitchView)
					{
						matchId = (String)(data["matchId"] as string ?? (string)Convert.ChangeType(data["matchId"], typeof(string)));
						showLiveResultScreenFromPushNotification(matchId);
					}
				}
				else
				{
					showMainMenuFromPushNotification();
				}
			}
			else if (object.Equals(key, "tourMainMenu"))
			{
				// The tour deep link needs tour mode on and a training level above 3, so a player
				// at level 3 goes to the main menu.
				if ((storeManager.minVersionStore.isTourModeEnabled) && ((int)storeManager.progressStore.getCurrentTrainingLevel() > 3))
				{
					// Zeroes the stored tour-events fetch timestamp; this happens even when
					// shouldSwitchView is false.
					storeManager.settingsStore.store("tourEventsFetchTimeStamp", 0);
					if (shouldSwitchView)
					{
						showTourMenuFromPushNotification();
					}
				}
				else
				{
					showMainMenuFromPushNotification();
				}
			}
			else
			{
				showMainMenuFromPushNotification();
			}
		}
	}

	/// <summary>
	/// Fetches remote notifications only when none are cached, so repeated calls reuse the first
	/// result until closeSplash clears it; isTherePushNotification shows whether any were found.
	/// </summary>
	public virtual void checkForPushNotification()
	{
		log("checkForPushNotification()");
		if (pushNotificationData == null)
			pushNotificationData = PushNotificationRegisteration.getRemoteNotifications();
		if (pushNotificationData != null)
			isTherePushNotification = true;
		else
			isTherePushNotification = false;
	}

	public virtual int getEarnedToken()
	{
		return tokensEarned;
	}

	public virtual bool isThirdBossMatch()
	{
		return thirdBossMatch;
	}

	/// <summary>
	/// Tokens add up across calls, but each call overwrites the boss flag: adding 5 with true and
	/// then 3 with false leaves 8 and false.
	/// </summary>
	public virtual void addEarnedToken(int tokensEarned, bool thirdBossMatch)
	{
		this.tokensEarned += tokensEarned;
		this.thirdBossMatch = thirdBossMatch;
	}

	public virtual void resetEarnedTokens() 
	{
		this.tokensEarned = 0;
		this.thirdBossMatch = false;
	}

	/// <summary>
	/// Finds the scene object named viewName plus "Controller", so "MainMenu" looks up
	/// "MainMenuController"; returns null when no such object exists.
	/// </summary>
	public virtual ViewContainer getViewContainer(String viewName)
	{
		String containerName = viewName + "Controller";
		GameObject view = GameObject.Find(containerName);
		return view ? view.GetComponent<ViewContainer>() : null;
	}

	/// <summary>
	/// Disposes the account, localized rank and events stores, then pauses a running game or
	/// tutorial; any other view gets its own enterBackground call.
	/// </summary>
	public virtual void enterBackground()
	{
		if (storeManager != null)
		{
			if (storeManager.accountStore != null)
				storeManager.accountStore.dispose();
			if (storeManager.playerLocalizedRankStore != null)
				storeManager.playerLocalizedRankStore.dispose();
			if (storeManager.eventsStore != null)
				storeManager.eventsStore.dispose();
		}

		ViewContainer viewContainer = this.getViewContainer(view);
		if (viewContainer != null)
		{
			if (viewContainer as GameViewBase != null)
				(viewContainer as GameViewBase).pauseGame();
			else if (viewContainer as TutorialView != null)
				(viewContainer as TutorialView).pauseGame();
			else
				viewContainer.enterBackground();
		}
	}

	/// <summary>
	/// The callback is registered with addOnce before the check starts, so it is in place for the
	/// next result and is dropped after one call.
	/// </summary>
	public virtual void checkInternetAvailability(ICallable externalCallback)
	{
		NetAvailabiltyService.netAvailable.addOnce(externalCallback);
		netAvailabiltyService.checkIsNetworkReachable();
	}

	public virtual void checkInternetAvailability(Delegate externalCallback)
	{
		checkInternetAvailability(new CallableDelegate(externalCallback));
	}

	/// <summary>
	/// Points the server URLs at the logged-in player, if any; with no login, the server player id
	/// stays as it was.
	/// </summary>
	private void updateServerURLs()
	{
		PlayerAccount player = storeManager.accountStore.isLoggedIn();
		if (player != null)
			Server.updatePlayerId(player.playerId);
	}

	/// <summary>
	/// When the Splash scene is loaded, only the flag is cleared. In any other scene the stores
	/// resume. A game view re-runs prepareForMatch with its mode, so an interstitial can be
	/// prepared again, and then resumes. A tutorial resumes, and any other view gets
	/// returnFromBackground. The auto-login chain and the network check then run again.
	/// </summary>
	public virtual void returnFromBackground()
	{
		if (Application.loadedLevelName == "Splash")
			hasReturnedFromBackground = false;
		else
			hasReturnedFromBackground = true;
		if (hasReturnedFromBackground)
		{
			if (storeManager != null)
				storeManager.returnFromBackground();
			ViewContainer viewContainer = this.getViewContainer(view);

			if (viewContainer != null)
			{
				if (viewContainer as GameViewBase != null)
				{
					String storedMatchMode = string.Empty;
					if(view == "PracticeGameView")
						storedMatchMode = "practice";
					 this.prepareForMatch((viewContainer as GameViewBase).getGameMode());
					(viewContainer as GameViewBase).resumeGame();
				}
				else if (viewContainer as TutorialView != null)
					(viewContainer as TutorialView).resumeGame();
				else
					viewContainer.returnFromBackground();
			}
			if (netAvailabiltyService != null)
			{
				this.checkGameCenterAutoLogin(null);
				netAvailabiltyService.checkIsNetworkReachable();
			}
		}
	}

	private void removeNetListener()
	{
		if (netAvailable != null)
		{
			netAvailable.removeAll();
			netAvailable = null;
		}
	}

	/// <summary>
	/// Looked up by name on every access, so it is null until the current view's scene contains its
	/// controller.
	/// </summary>
	public virtual ViewContainer currentView
	{
		get { return getViewContainer(view);  }
	}

	/// <summary>
	/// Records a previous view and its data in the stack and in oldView without changing the view
	/// on screen.
	/// </summary>
	public virtual void setOldView(String view, object data)
	{
		this.viewStack.setPreviousView(view, data);
		oldView = view;
	}

	public virtual void exitApp()
	{
		Application.Quit();
	}

	private void showInterstitial()
	{
		Debug.Log("Push I View");
		this.pushView("InterstitialAdView");
	}

	public virtual void showMenuBannerAd()
	{
		this.setMenuBannerAdVisibility();
	}

	private void setMenuBannerAdVisibility()
	{
	}

	/// <summary>
	/// A purchase stops a pending or loaded interstitial unless the ad view is flagged as the
	/// post-purchase one.
	/// </summary>
	public virtual void purchaseStateChanged(bool purchaseMade)
	{
		if (purchaseMade && interstitialAdView && !interstitialAdView.isPostPurchaseId)
			killInterstitialAd();
	}

	public virtual void pushView(String newView)
	{
		pushView(newView, null);
	}

	/// <summary>
	/// Each navigation method updates viewStack first and then calls showViewGeneric, so the stack
	/// already names the new view when the transition starts.
	/// </summary>
	public virtual void pushView(String newView, object viewData)
	{
		viewStack.pushView(newView, viewData);
		showViewGeneric(newView);
	}

	public virtual void popView()
	{
		viewStack.popView();
		showViewGeneric(viewStack.currentView);
	}

	/// <summary>
	/// Clears the stack down to its root, then replaces that root with newView.
	/// </summary>
	private void popToRoot(String newView, object viewData)
	{
		viewStack.popToRoot();
		this.replaceView(newView, viewData);
	}

	private void popToRoot(String newView)
	{
		popToRoot(newView, null);
	}

	/// <summary>
	/// Unwinds the stack to an earlier view and shows it again.
	/// </summary>
	public virtual void popToView(String oldView)
	{
		viewStack.popToView(oldView);
		showViewGeneric(oldView);
	}

	public virtual void replaceView(String newView)
	{
		replaceView(newView, null);
	}

	public virtual void replaceView(String newView, object viewData)
	{
		viewStack.replaceView(newView, viewData);
		showViewGeneric(newView);
	}

	private void playSoundAfterTour(string viewName)
	{
		if (viewName.Equals("TourMenu") && !AudioManager.Instance().isPlaying())
			AudioManager.Instance().playSound("menu-sound");
	}

	/// <summary>
	/// Hands the transition three coroutines. C# iterator bodies do not run until they are first
	/// stepped, so they read view and oldView as set below, not as they were when created. oldView
	/// changes only when the view changes: showing MainMenu again while on MainMenu keeps the
	/// earlier oldView. The offline sync service is initialised again on every switch.
	/// </summary>
	private void showViewGeneric(String newView)
	{
		if (menuTransition == null)
			menuTransition = BlackFadeTransition.Instance();
		menuTransition.begin = showViewBegin() as IEnumerator;
		menuTransition.midPoint = showViewUpdate() as IEnumerator;
		menuTransition.complete = showViewComplete() as IEnumerator;
		if (newView != view)
			oldView = view;
		this.view = newView;
		menuTransition.transit(oldView, newView);
		storeManager.offlineSyncService.init(this);
	}

	/// <summary>
	/// First stage: disables the outgoing view's controller component before the scene changes.
	/// </summary>
	private IEnumerator showViewBegin()
	{
		stopView(oldView);
		yield return null;
	}

	/// <summary>
	/// Does nothing when the named view has no controller object in the current scene.
	/// </summary>
	private void stopView(String viewName)
	{
		String containerName = viewName + "Controller";

		GameObject view = GameObject.Find(containerName);

		if (view)
			view.GetComponent<ViewContainer>().enabled = false;
	}

	/// <summary>
	/// A pending rating prompt is shown once and then cleared; otherwise the banner visibility
	/// check runs. The new view's controller is enabled after that.
	/// </summary>
	private void startView(String viewName)
	{
		RateGame rg;
		if (showRatingPrompt)
		{
			rg = RateGame.create(this);
			rg.show();
			showRatingPrompt = false;
		}
		else
			this.setMenuBannerAdVisibility();
		String containerName = viewName + "Controller";
		GameObject view = GameObject.Find(containerName);

		if (view)
			view.GetComponent<ViewContainer>().enabled = true;
	}

	/// <summary>
	/// Middle stage: disposes the old container, empties the image and strings caches, forces a
	/// garbage collection and unloads unused assets before loading the scene named by view. It then
	/// polls once per frame until the new controller exists and reports prepared, so the last stage
	/// never enables a view that is not ready.
	/// </summary>
	private IEnumerator showViewUpdate()
	{
		ViewContainer viewContainer = getViewContainer(oldView);
		if (viewContainer != null)
			viewContainer.dispose();
		ImageDownloader.clearCache();
		StringsStore.clearCache();
		GC.Collect();
		Resources.UnloadUnusedAssets();
		
		Application.LoadLevel(view);
		
		yield return null;
		
		ViewContainer newViewContainer = getViewContainer(view);
		while (newViewContainer == null || !newViewContainer.prepared)
		{
			yield return null;
			newViewContainer = getViewContainer(view);
		}
	}

	/// <summary>
	/// Last stage: enables the new view's controller.
	/// </summary>
	private IEnumerator showViewComplete()
	{
		startView(view);
		yield return null;
	}

	/// <summary>
	/// Must run before preparePostSplash and closeSplash, which both use splash.
	/// </summary>
	public virtual void showSplash()
	{
		splash = FindObjectOfType<Splash>();
		view = "Splash";
		splash.enabled = true;
	}

	/// <summary>
	/// Disposes the store manager, drops the transition, the net listener and all logout listeners;
	/// storeManager is null afterwards, so most other methods can no longer be called.
	/// </summary>
	public virtual void dispose()
	{
		storeManager.dispose();
		storeManager = null;
		menuTransition = null;
		removeNetListener();
		onlogoutStatusUpdate.removeAll();
	}

	public virtual void startupComplete()
	{
		splash.appStarted();
	}

	/// <summary>
	/// Picks the view after sign-in. No avatar gives TourSelectionMenu, and an unfinished tutorial
	/// gives TutorialView. Otherwise the stack is popped once. If Login is then current, it is
	/// popped too and MainMenu is chosen. If AnonymousLogin is current, it is popped and the view
	/// below it is chosen. Any other current view is returned as it is. An exception, such as a
	/// null or non-STPlayer user, gives MainMenu.
	/// </summary>
	public virtual string getPostSignInView()
	{
		String viewName = null;
		PlayerAccount user = storeManager.accountStore.isLoggedIn();
		try
		{
			if (((STPlayer)user).avatar == null)
				viewName = "TourSelectionMenu";

			else if(storeManager.settingsStore.retrieve("tutorialCompleted") != 1)
			{
				viewName = "TutorialView";
			}
			else
			{
				viewStack.popView();
				string currentView = viewStack.currentView;
				if(currentView == "Login")
				{
					viewStack.popView();
					viewName = "MainMenu";
				}
				else if(currentView == "AnonymousLogin")
				{
					viewStack.popView();
					viewName = viewStack.currentView;
				}
				else
					viewName = viewStack.currentView;
			}
		}
		catch (Exception e) 
		{
			Debug.LogError(e);
			viewName = "MainMenu";
		}
		return viewName;
	}

	/// <summary>
	/// Builds the first screen after the splash or sign-in as a view name plus data. No login gives
	/// TourSelectionMenu at once. Otherwise the analytics user id is set, and the avatar and
	/// tutorial flags decide as in getPostSignInView. A stored match whose restart data loads
	/// leaves the view empty inside the try; after it, the match is prepared, the view becomes
	/// RestartGameView with that data and isMatchResumed is set. Any exception clears stored
	/// matches and falls back to MainMenu.
	/// </summary>
	private Hashtable getPostSplashView()
	{
		Hashtable hashView = new Hashtable();
		hashView["view"] = String.Empty;
		hashView["data"] = null;
		RestoredMatchData restoredMatchData = null;

		storeManager.purchaseStore.purchaseStateChanged.add(this.purchaseStateChanged);
		try
		{
			PlayerAccount user = storeManager.accountStore.isLoggedIn();
			if (user == null)
			{
				hashView["view"] = "TourSelectionMenu";
				return hashView;
			}


			if (!String.IsNullOrEmpty(user.playerId))
				FlurryManager.setUserID(user.playerId);

			if (((STPlayer)user).avatar == null)
				hashView["view"] = "TourSelectionMenu";

			else if(storeManager.settingsStore.retrieve("tutorialCompleted") == 1)
			{
				if(storeManager.matchConfigurator.hasStoredMatch())
				{
					restoredMatchData = storeManager.matchConfigurator.getRestartMatchData();
					if(restoredMatchData == null)
						hashView["view"] = "MainMenu";
				}
				else
					hashView["view"] = "MainMenu";
			}
			else
			{
				hashView["view"] = "TutorialView";
			}
		}
		catch (Exception e) 
		{
			Debug.LogError(e);
			storeManager.matchConfigurator.clearAll();
			hashView["view"] = "MainMenu";
		}
		if (restoredMatchData != null)
		{
			this.prepareForMatch(restoredMatchData.match.gameMode);
			hashView["view"] = "RestartGameView";
			hashView["data"] = restoredMatchData;
			isMatchResumed = true;
		}
		return hashView;
	}

	/// <summary>
	/// Does nothing while the decryption-failure popup is pending.
	/// </summary>
	public virtual void preparePostSplash()
	{
		if(!isEncryptionFailed)
		{
			log("preparePostSplash()");
			preparePostSplash2();
		}
	}
	/// <summary>
	/// Without a notification, the normal start path runs. With one, a restorable match wins: the
	/// notification is handled without switching view, and then the normal path runs, which picks
	/// the restart screen. With no restorable match, the notification picks the screen and switches
	/// to it only if the app did not come back from the background.
	/// </summary>
	public virtual void preparePostSplash2()
	{
		checkForPushNotification();
		if (!isTherePushNotification)
		{   this.preparePostSplashNoNotificationURL();   }
		else
		{
			bool isRestartMatchFound = storeManager.matchConfigurator.hasStoredMatch();
			if(isRestartMatchFound)
				isRestartMatchFound = storeManager.matchConfigurator.getRestartMatchData() != null;
			//Restart match should have higher priority for showing match restart screen after notification click.
			if(isRestartMatchFound)
			{
				this.handlePushNotification(pushNotificationData[0], false);
				this.preparePostSplashNoNotificationURL();
			}
			else
				this.handlePushNotification(pushNotificationData[0], !hasReturnedFromBackground);
		}
	}

	/// <summary>
	/// A changed build URL for a logged-in player forces a logout through a popup before any view
	/// loads; otherwise the post-splash view is chosen and loaded.
	/// </summary>
	private void preparePostSplashNoNotificationURL() {
		if (buildURLMismatch()) {
			ForceLogoutPopup kh = ForceLogoutPopup.create();

			kh.okButton.OnUp += delegate() {
				Destroy(kh);
				this.forceLogout();
			};
		} else {
			loadSplashView();
		}
	}

	/// <summary>
	/// Chooses the start view, loads its scene beneath the splash, then tells the splash the app is
	/// ready.
	/// </summary>
	private void loadSplashView() {
		postSplashView = getPostSplashView();
		loadLevelUnderSplash();
		splash.appReady();
	}

	/// <summary>
	/// Compares the stored build URL with the constant and stores the constant whenever they
	/// differ, so the next launch matches. A difference counts as a mismatch only when a player is
	/// logged in and a URL had been stored; a fresh install with no stored value returns false.
	/// </summary>
	private bool buildURLMismatch() {
		String storedBuildURL = storeManager.settingsStore.retrieveString("buildURL");
		bool matches = ("http://www.build-server.example" == storedBuildURL);
		if (matches) {
			return false;
		} else {
			storeManager.settingsStore.storeString("buildURL", "http://www.build-server.example");
			bool valid = ((storeManager.accountStore.isLoggedIn() != null) && (!String.IsNullOrEmpty(storedBuildURL)));
			return (valid ? true : false);
		}
	}

	/// <summary>
	/// Pushes the chosen view and its data, keeps the splash object alive through the scene change
	/// and loads the scene named by the view; a non-string view value is converted before it goes
	/// on the stack.
	/// </summary>
	private void loadLevelUnderSplash()
	{
		viewStack.pushView((String)(postSplashView["view"] as string ?? (string)Convert.ChangeType(postSplashView["view"], typeof(string))), postSplashView["data"]);
		DontDestroyOnLoad(splash.gameObject);
		Application.LoadLevel(postSplashView["view"] as string);
	}

	/// <summary>
	/// Clears the cached notifications so they are not handled again, then fades from the splash to
	/// the view loaded beneath it.
	/// </summary>
	public virtual void closeSplash()
	{
		isTherePushNotification = false;
		pushNotificationData = null;
		showViewUnderSplash((String)(postSplashView["view"] as string ?? (string)Convert.ChangeType(postSplashView["view"], typeof(string))));
	}

	/// <summary>
	/// The fade component is added to the splash object, so it is destroyed along with it in
	/// showUnderSplashComplete. Unlike showViewGeneric, this method always overwrites oldView.
	/// </summary>
	protected virtual void showViewUnderSplash(String newView)
	{
		underTransition = splash.gameObject.AddComponent<FadeUnderTransition>();
		underTransition.begin = showUnderSplashBegin() as IEnumerator;
		underTransition.complete = showUnderSplashComplete() as IEnumerator;
		oldView = view;
		this.view = newView;
		underTransition.transit(oldView, newView);
	}

	/// <summary>
	/// Moves the splash progress bar from 0.7 toward 1 over an expected two seconds while the new
	/// view prepares. After one second the bar is at Lerp(0.7, 1, 0.5) = 0.85, and because
	/// Mathf.Lerp clamps, a slow view leaves it at 1. The bar is set to 1 once the view is ready,
	/// however fast that happens.
	/// </summary>
	private IEnumerator showUnderSplashBegin()
	{
		stopView(oldView);
		splash.loadProgress = 0.7f;
		yield return null;
		float counter = 0;
		float expectedDuration = 2;
		ViewContainer newViewContainer = getViewContainer(this.view);
		while (!newViewContainer.prepared) 
		{
			counter += Time.deltaTime;
			splash.loadProgress = Mathf.Lerp(0.7f, 1,counter/expectedDuration);
			yield return null;
		}
		splash.loadProgress = 1f;
		yield return null;
	}

	/// <summary>
	/// Removes the splash, enables the new view and starts the platform auto-login chain with no
	/// callback.
	/// </summary>
	private IEnumerator showUnderSplashComplete() {
		Destroy(splash.gameObject);
		startView(view);
		checkGameCenterAutoLogin(null);
		yield return null;
	}

	[DuckTyped()]
	public virtual object getCurrentViewData()
	{
		return viewStack.currentViewData;
	}

	[DuckTyped()]
	public virtual object consumeCurrentViewData()
	{
		return viewStack.consumeCurrentViewData();
	}

	/// <summary>
	/// Creates the popup once and moves only its z to the message-popup depth: a position (1, 2, 5)
	/// with depth 3 becomes (1, 2, 3). Its intensity is set back to 3 on every access.
	/// </summary>
	public virtual  MessagePopup messagePopup {
		get {
			if (!_messagePopup) {
				_messagePopup = MessagePopup.create(string.Empty);
				float depth = MenuDisplayDepths.messagePopup;
				_messagePopup.gameObject.transform.localPosition = (_messagePopup.gameObject.transform.localPosition 
				                                                    - new Vector3(0.0f, 0.0f, _messagePopup.gameObject.transform.localPosition.z))
					+ new Vector3(0.0f, 0.0f, depth);
			}
			_messagePopup.GetComponent<PopUp>().intensity = 3;
			return _messagePopup;
		}
	}
	
	/// <summary>
	/// Creates the indicator once at the activity-indicator depth, using the same z replacement as
	/// messagePopup, and shows it on every call.
	/// </summary>
	public virtual void showServerWaitIndicator()
	{
		if (!activityIndicator) {
			activityIndicator = ActivityIndicator.create();
			float depth = MenuDisplayDepths.activityIndicator;
			activityIndicator.transform.localPosition = (activityIndicator.transform.localPosition 
			                                                - new Vector3(0.0f, 0.0f, activityIndicator.transform.localPosition.z))
				+ new Vector3(0.0f, 0.0f, depth);
		}
		activityIndicator.show();
		Debug.Log("showServerWaitIndicator");
	}
	
	public virtual void hideServerWaitIndicator()
	{
		if (activityIndicator)
			activityIndicator.hide();
	}
	
	/// <summary>
	/// Uses its own indicator at the auto-login conflict depth, so hiding it leaves the server wait
	/// indicator alone.
	/// </summary>
	public virtual void showAutoLoginWaitIndicator()
	{
		if (!autoLoginIndicator) {
			autoLoginIndicator = ActivityIndicator.create();
			float depth = MenuDisplayDepths.autoLoginConflictActivityIndicator;
			autoLoginIndicator.transform.localPosition = (autoLoginIndicator.transform.localPosition 
			                                                - new Vector3(0.0f, 0.0f, autoLoginIndicator.transform.localPosition.z))
				+ new Vector3(0.0f, 0.0f, depth);
		}
		autoLoginIndicator.show();
		Debug.Log("showServerWaitIndicator");
	}

	public virtual void hideAutoLoginWaitIndicator()
	{
		if (autoLoginIndicator)
			autoLoginIndicator.hide();
	}

	public virtual void showAsyncActivityIndicator()
	{
		if (!asyncActivityIndicator)
		{
			asyncActivityIndicator = AsyncActivityIndicator.create();
		}
		asyncActivityIndicator.show();
	}

	public virtual void hideAsyncActivityIndicator()
	{
		if (asyncActivityIndicator)
			asyncActivityIndicator.hide();
	}

	public virtual void startMatch(MatchConfig match)
	{
		this.prepareForMatch(match.gameMode);
	}
	
	/// <summary>
	/// Prepares an interstitial when one will be due at the end of the match; the match count is
	/// computed here but not saved. Offline, only a blocked-load event is logged, tagged Free when
	/// nothing was bought and Paid otherwise. Online, an ad manager loader is added if its manager
	/// object is missing, and a single InterstitialAdView is created, kept across scene loads and
	/// reused.
	/// </summary>
	private void prepareForMatch(String matchMode)
	{
		if (this.shouldShowInterstitial(true))
		{
			if (!NetAvailabiltyService.isAvailable)
			{
				FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadBlocked_Ramping", 
				                             (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));
			}
			else
			{
				if (GameObject.Find("MoPubManager") == null)
					new GameObject("a").AddComponent<MoPubManagerLoader>();
				if (!interstitialAdView)
				{
					GameObject interstitialViewControllerHolder = new GameObject("InterstitialAdViewController");
					interstitialAdView = interstitialViewControllerHolder.AddComponent<InterstitialAdView>();
					DontDestroyOnLoad(interstitialAdView);
				}
				interstitialAdView.prepareAd(matchMode);
			}
		}
	}

	/// <summary>
	/// There are three outcomes. If the match was not forfeited and a rating is due, the prompt is
	/// flagged for the next startView and the interstitial is dropped. Boss matches other than
	/// advanced bosses (advanced ones count only on replay), tour and live matches count toward the
	/// interstitial and show it when it is due and ready. Every other match drops the ad. A loaded
	/// ad that goes unused is logged before it is killed.
	/// </summary>
	public virtual void endMatch(bool won, bool forfeited, MatchConfig match)
	{
		if (!forfeited && this.shouldShowRating(won, match))
		{
			showRatingPrompt = true;
			if (interstitialAdView && !interstitialAdView.failed())
			{   FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_NotUsed", 
			                                         (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));   }
			killInterstitialAd();
		}
		else if ((GameModes.isBoss(match.id) &&
		          (!GameModes.isAdvancedBoss(match.id) || match.isReplay))
		         || match.gameMode == "tour" || match.gameMode == "live")
		{
			if (this.shouldShowInterstitial(false))
			{
				if (interstitialAdView && interstitialAdView.ready())
				{
					// The match view is popped before the interstitial is pushed, and the early
					// return skips the final popView, which would otherwise pop the ad view.
					popView();
					this.showInterstitial();
					return;
				}
				else if (interstitialAdView && !interstitialAdView.failed())
				{
					if (interstitialAdView.ready())
					{   FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_NotUsed", 
					                                         (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));   }

					else 
					{   FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_NotReady", 
					                                         (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));   }
				}
				killInterstitialAd();
			}
		}
		else
		{
			if (interstitialAdView && !interstitialAdView.failed())
			{   FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_NotUsed",
			                                         (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));   }
			killInterstitialAd();
		}
		popView();			
	}

	/// <summary>
	/// Adds one to the stored match count, and only a match-end call saves it. Ads are due on even
	/// counts from 2 to 10 and on every count above 11: a stored 3 gives 4 and true, a stored 10
	/// gives 11 and false, and a stored 11 gives 12 and true. Since prepareForMatch does not save,
	/// a match start and its end see the same number.
	/// </summary>
	private bool shouldShowInterstitial(bool isMatchStart)
	{
		int matchesPlayed = (int) (storeManager.settingsStore.retrieve("matchesPlayed") + 1);
		if (!isMatchStart)
			storeManager.settingsStore.store("matchesPlayed", matchesPlayed);
		bool k = false;
		if (matchesPlayed > 1 && matchesPlayed < 11 && matchesPlayed % 2 == 0
		    || matchesPlayed > 11)
			k = true;
		return (k ? true : false);
	}

	/// <summary>
	/// Stops loading and playback, disposes the ad view and drops the reference, so the next
	/// prepareForMatch creates a new one.
	/// </summary>
	public virtual void killInterstitialAd()
	{
		if (interstitialAdView)
		{
			interstitialAdView.stopPrepareAd();
			interstitialAdView.stop();
			interstitialAdView.dispose();
			interstitialAdView = null;
		}
	}

	public virtual void cancelMatch()
	{
		popView();
	}

	/// <summary>
	/// A rating is considered only when it is allowed for the current app version, has not been
	/// completed and has been shown fewer than 3 times. Practice needs an advanced boss match, tour
	/// needs level 5 or higher, and live needs a won-event count that is a positive multiple of 5,
	/// such as 5 or 10. In those cases the result is whether the match was won; otherwise it is
	/// false.
	/// </summary>
	private bool shouldShowRating(bool won, MatchConfig matchConfig){
		if(!storeManager.ratingStore.shouldShowRatingForCurrentAppVersion())
			return false;
		if(storeManager.settingsStore.retrieve("ratingComplete") == 1)
			return false;
		double timesRatingShown = storeManager.settingsStore.retrieve("timesRatingShown");
		if (timesRatingShown < 3) {
			if (matchConfig.gameMode == "practice") {
				if (GameModes.isBoss(matchConfig.id) && GameModes.isAdvance(matchConfig.id))
					return won;
			} else if (matchConfig.gameMode == "tour") {
				if (matchConfig.gameLevel >= 5)
					return won;
			} else if (matchConfig.gameMode == "live") {
				int wonCount = storeManager.progressStore.retrieveWonLiveEventsCount();
				if (wonCount > 0 && wonCount % 5 == 0)
					return won;
			}
		} else if (timesRatingShown >= 3)
			return false;
		return false;
	}

	/// <summary>
	/// Pops the ad view and drops the reference without disposing it.
	/// </summary>
	public virtual void endInterstitialAd()
	{
		popView();
		interstitialAdView = null;
	}

	/// <summary>
	/// The first completion saves the flag and resets the stack to MainMenu; a replayed tutorial
	/// just returns to the previous view.
	/// </summary>
	public virtual void endTutorial()
	{
		if (storeManager.settingsStore.retrieve("tutorialCompleted") != 1) {
			storeManager.settingsStore.store("tutorialCompleted", 1);
			popToRoot("MainMenu");
		} else {
			popView();
		}
	}

	public virtual void signInCompletedSuccessfully(STPlayer stPlayer)
	{
		signInCompletedSuccessfully(stPlayer, true);
	}

	/// <summary>
	/// Saves the player with their tokens and wild cards, and sets the server player id only if
	/// none is set yet. Progress, friends, rankings and tour results are fetched unless a
	/// tour-switch sync is pending. The push token is registered again for this player, and
	/// trophies are fetched. With redirection, the post-sign-in view replaces the current one;
	/// purchases are then restored, tagged "mainMenu" or "relogin" according to that choice.
	/// </summary>
	public virtual void signInCompletedSuccessfully(STPlayer stPlayer, bool redirectToMainMenu)
	{
		storeManager.accountStore.savePlayer(stPlayer);
		storeManager.accountStore.updateTokensAndWildCards(stPlayer);
		if (string.IsNullOrEmpty(Server.playerId))
			Server.updatePlayerId(stPlayer.playerId);
		if(!storeManager.accountStore.retrievePlayer().switchTourSyncRequired)
		{
			storeManager.trainingService.fetchProgress();
			storeManager.garteNoService.fetchFollowedFriends(true);
			storeManager.rankingService.resetRanking();
			storeManager.tourService.fetchTournamentResults();
		}
		
		if(!(String.IsNullOrEmpty(PushNotificationRegisteration.token)))
			PushNotificationService.registerUser(stPlayer.playerId, PushNotificationRegisteration.token, storeManager.stringsStore.getDeviceLanguage());
		storeManager.trophyService.fetchTrophies(true);

		if(redirectToMainMenu)
			signInCompletedSuccessfully();
		storeManager.purchaseStore.restorePurchases(!redirectToMainMenu ? "relogin" : "mainMenu", true);
	}

	private void onPurchasesRestoredCallBack(bool success)
	{
		storeManager.purchaseStore.onPurchasesRestored.remove(onPurchasesRestoredCallBack);
		if(redirectToMainMenu)
			signInCompletedSuccessfully();
	}

	public virtual void signInCompletedSuccessfully()
	{
		// Calls getPostSplashView, which may prepare a stored match for restart, and replaces the
		// current view with its choice.
		String postLoginView = (String)(getPostSplashView()["view"] as string ?? (string)Convert.ChangeType(getPostSplashView()["view"], typeof(string)));
		this.replaceView(postLoginView);
	}
	
	public virtual void offlineSignIn()
	{
		offlineSignIn(true);
	}

	/// <summary>
	/// Marks the player as offline anonymous; with redirection, the chosen view is shown without
	/// changing the stack.
	/// </summary>
	public virtual void offlineSignIn(bool redirection)
	{
		Debug.Log("offlineSignIn");
		storeManager.accountStore.markPlayerOfflineAnonymous(true, true);
		if (redirection)
		{
			String postLoginView = (String)(getPostSplashView()["view"] as string ?? (string)Convert.ChangeType(getPostSplashView()["view"], typeof(string)));
			showViewGeneric(postLoginView);
		}
	}

	/// <summary>
	/// Remembers the player to sign in next, then runs the sign-out path; flushPlayerData signs
	/// that player in instead of showing TourSelectionMenu.
	/// </summary>
	public virtual void signInAsAnotherPlayer(STPlayer siginInAsPlayer)
	{
		this.siginInAsPlayer = siginInAsPlayer;
		this.checkInternetAvailability(this.signOut2);
		this.showServerWaitIndicator();
	}

	/// <summary>
	/// Anonymous players get the anonymous login view instead of being signed out; others are
	/// signed out after a network check.
	/// </summary>
	public virtual void signOut()
	{
		if(storeManager.accountStore.retrievePlayer().isAnonymous)
		{
			this.pushView("AnonymousLogin");
		}
		else
		{
			this.showServerWaitIndicator();
			this.checkInternetAvailability(this.signOut2);
		}
	}

	/// <summary>
	/// Offline, sign-out fails at once with an error popup and a false logout status. Online, all
	/// data is synced first, and checkDataSynced finishes the sign-out.
	/// </summary>
	public virtual void signOut2(bool netAvailable)
	{
		if(!netAvailable)
		{
			messagePopup.show(StringsStore.Get("logoutError1"));
			this.hideServerWaitIndicator();
			onlogoutStatusUpdate.dispatch(false);
		}
		else
		{
			storeManager.offlineSyncService.allDataSynced.add(this.checkDataSynced);
			storeManager.offlineSyncService.syncAllData();
		}
	}

	/// <summary>
	/// Removes itself, so it runs once per sync. Player data is flushed only after a successful
	/// sync; the logout signal reports the outcome either way.
	/// </summary>
	private void checkDataSynced(bool check)
	{
		storeManager.offlineSyncService.allDataSynced.remove(this.checkDataSynced);
		Debug.Log("checkDataSynced:"+check.ToString());
		if (check)
		{
			this.flushPlayerData();
			onlogoutStatusUpdate.dispatch(true);
		}
		else
		{
			onlogoutStatusUpdate.dispatch(false);
			messagePopup.show(StringsStore.Get("logoutError2"));
		}
		this.hideServerWaitIndicator();
	}

	/// <summary>
	/// Flushes without waiting for a sync; all sync listeners are removed first, so a pending
	/// checkDataSynced cannot flush a second time.
	/// </summary>
	public virtual void forceLogout()
	{
		storeManager.offlineSyncService.allDataSynced.removeAll();
		this.flushPlayerData();
	}

	/// <summary>
	/// Clears the analytics user id and registers the push token again with no player. It logs out
	/// of each social service that exists, disposes the network services, and flushes and disposes
	/// the stores, purchases and stored matches. Then it resets the encryption player id and the
	/// server URLs. Navigation comes last: with no pending player, the Splash scene replaces its
	/// view with TourSelectionMenu and any other scene pops to root with it, while a pending player
	/// is signed in and cleared.
	/// </summary>
	private void flushPlayerData()
	{
		FlurryManager.setUserID(string.Empty);
		if (!(String.IsNullOrEmpty(PushNotificationRegisteration.token)))
			PushNotificationService.registerUser(string.Empty, PushNotificationRegisteration.token, storeManager.stringsStore.getDeviceLanguage());
		if (storeManager.facebookService != null)
			storeManager.facebookService.logout();
		if (storeManager.gameCenterService != null)
			storeManager.gameCenterService.logout();
		if (storeManager.googlePlayService != null)
			storeManager.googlePlayService.logout();
		storeManager.tourService.dispose();
		storeManager.liveService.dispose();
		storeManager.trainingService.dispose();
		storeManager.rankingService.dispose();
		storeManager.offlineSyncService.dispose();
		storeManager.accountStore.flush();
		storeManager.progressStore.flush();
		storeManager.settingsStore.flushUserSettings();
		storeManager.eventsStore.flush();
		storeManager.tourStore.flush();
		storeManager.liveStore.flush();
		storeManager.playerTourRankStore.flush();
		storeManager.playerLocalizedRankStore.flush();
		storeManager.accountStore.dispose();
		storeManager.playerLocalizedRankStore.dispose();
		storeManager.eventsStore.dispose();
		storeManager.purchaseStore.flush();
		storeManager.matchConfigurator.clearAll();
		EncryptionHelper.CheckAndSetPlayerId(string.Empty);
		Server.clearUrls();
		if(siginInAsPlayer == null)
		{
			if (Application.loadedLevelName == "Splash")
			{
				Hashtable tourCareerHashView = new Hashtable();
				tourCareerHashView["view"] = "TourSelectionMenu";
				tourCareerHashView["data"] = null;
				this.postSplashView = tourCareerHashView;
				String data = (String)(this.postSplashView["view"] as string ?? (string)Convert.ChangeType(this.postSplashView["view"], typeof(string)));
				this.replaceView(data);
			}
			else{
				this.popToRoot("TourSelectionMenu");
			}
		}
		else
		{
			this.signInCompletedSuccessfully(siginInAsPlayer);
			siginInAsPlayer = null;
		}
		NetAvailabiltyService.netAvailable.remove(this.checkIfOfflineAutoLoginRequired);
	}

	/// <summary>
	/// Fetches notifications again when one is opened while the app runs, and handles the first one
	/// without switching view, provided the store manager exists.
	/// </summary>
	public virtual  void pushNotificationOnInvokeRecieved(string emptyMessage)
	{
		log("pushNotificationOnInvokeRecieved");
		pushNotificationData = PushNotificationRegisteration.getRemoteNotifications();
		if (pushNotificationData != null)
			isTherePushNotification = true;
		if (this.storeManager != null)
			this.handlePushNotification(pushNotificationData[0], false);
	}
	
	/// <summary>
	/// Each deep-link helper replaces postSplashView, loads that scene beneath the splash and marks
	/// the splash ready, so the splash from showSplash must still exist.
	/// </summary>
	private void showLiveMenuFromPushNotification(string matchId)
	{
		log("showLiveMenuFromPushNotification( " + matchId + " )");
		this.postSplashView = new Hashtable();
		this.postSplashView["view"] = "LiveMenu";
		this.postSplashView["data"] = matchId;
		this.loadLevelUnderSplash();
		splash.appReady();
	}
	
	private void showLiveResultScreenFromPushNotification(string matchId)
	{
		log("showLiveResultScreenFromPushNotification( " + matchId + " )");
		this.postSplashView = new Hashtable();
		this.postSplashView["view"] = "LiveEventEndView";
		// The result view gets its match id in a hash, and LiveMenu is pushed first so it sits
		// beneath the result view in the stack.
		this.postSplashView["data"] = new Hash { { "matchId", matchId } };
		viewStack.pushView("LiveMenu", null);
		this.loadLevelUnderSplash();
		splash.appReady();
	}
	
	private void showTourMenuFromPushNotification()
	{
		this.postSplashView = new Hashtable();
		this.postSplashView["view"] = "TourMenu";
		this.loadLevelUnderSplash();
		splash.appReady();
	}
	
	private void showMainMenuFromPushNotification()
	{
		this.postSplashView = new Hashtable();
		this.postSplashView["view"] = "MainMenu";
		this.loadLevelUnderSplash();
		splash.appReady();
	}
	
	public virtual void openAppStore()
	{
		string appUrl = "market://details?id=APP_PACKAGE_ID";
		Application.OpenURL(appUrl);
	}

	[NonSerialized]
	private static App instance;

	/// <summary>
	/// Returns the cached instance, else an App found in the scene, else a new App on a new object
	/// named App.
	/// </summary>
	public static App Instance()
	{
		if(instance == null)
		{
			Debug.Log("App.Instance");
			instance = FindObjectOfType(typeof(App)) as App;

			if (instance == null) 
			{
				GameObject appHolder = new GameObject("App");
				instance = appHolder.AddComponent<App>();
			}
		}
		return instance;
	}

	/// <summary>
	/// The first App becomes the instance and survives scene loads; any later App destroys its own
	/// object. Children of the App object would survive scene loads as well, hence the error log.
	/// </summary>
	public virtual void Awake()
	{
		if (instance == null) {
			instance = this;
			if (instance.transform.childCount != 0) {
				Debug.LogError("You should not attach anything to the App object. " + "The App will not get destroyed between scene switches and any children will persist as well.");
			}
			if (Application.isPlaying) {
				DontDestroyOnLoad(gameObject);
			}
		}
		else if (instance != this) {
			Debug.Log("Discarding unnecessary App instance.");
			Destroy(gameObject);
		}
	}
	
	public virtual void destroyActivityIndicator() 
	{
		if(activityIndicator)
		{
			Destroy(activityIndicator.gameObject);
			activityIndicator=null;
		}
	}

	/// <summary>
	/// The encryption events are static, so without unsubscribing they would keep calling into this
	/// destroyed component.
	/// </summary>
	public virtual void OnDestroy()
	{
		storeManager = null;
		_messagePopup = null;
		activityIndicator = null;
		asyncActivityIndicator = null;
		EncryptionHelper.DecryptionFailed -= onDecryptionFailed;
		EncryptionHelper.PlayerIdChanged -= updateDBWithPlayerId;
	}

	/// <summary>
	/// Creates a full-screen log on a persistent object the first time it is needed.
	/// </summary>
	public virtual void log(String message)
	{
		if (!logger)
		{
			GameObject loggerHolder = new GameObject("logger");
			DontDestroyOnLoad(loggerHolder);
			logger = loggerHolder.AddComponent<FullScreenLog>();
		}
		logger.log(message);
	}

	public virtual void removeAllLoginHandlers()
	{
		if (storeManager != null)
		{
			if (storeManager.garteNoService != null) 
			{   storeManager.garteNoService.dispose();                         }
			if (storeManager.facebookService != null) 
			{   storeManager.facebookService.dispose();                            }
			if (storeManager.googlePlayService != null)
			{   storeManager.googlePlayService.dispose();                          }
			if (storeManager.gameCenterService != null)
			{   storeManager.gameCenterService.dispose();                          }
		}
	}

	public virtual string getPreviousViewId()
	{
		return oldView;
	}

	/// <summary>
	/// Starts the auto-login chain, Game Center first. A check that is already pending returns at
	/// once. A stored gcLoginId makes the check pending: the wait indicator shows, and the network
	/// result decides the next step in checkIfOfflineAutoLoginRequired. Without a stored id or a
	/// store manager, the chain goes on to the Google check.
	/// </summary>
	public virtual void checkGameCenterAutoLogin(ICallable callback)
	{
		if (gameCenterAutoLoginRequired)
			return;
		if (storeManager != null)
		{
			gameCenterAutoLoginRequired = !string.IsNullOrEmpty(storeManager.settingsStore.retrieveString("gcLoginId"));
			autoLoginCallback = callback;
			if (gameCenterAutoLoginRequired) {
				showAutoLoginWaitIndicator();
				if (netAvailabiltyService != null) {
					NetAvailabiltyService.netAvailable.add(this.checkIfOfflineAutoLoginRequired);
					netAvailabiltyService.checkIsNetworkReachable();
				}
				return;
			}
		}
		checkGooglePlusAutoLogin(autoLoginCallback);
	}

	private void performGCLogin()
	{
		storeManager.gameCenterService.onLogin.add(onGCLogin);
		storeManager.gameCenterService.login();
	}

	/// <summary>
	/// The Google check follows the same pattern. If a Game Center check is also pending, its
	/// network listener is already in place, so the indicator and listener are not added again.
	/// With nothing pending, the indicator hides and the callback runs with no arguments.
	/// </summary>
	private void checkGooglePlusAutoLogin(ICallable callback)
	{
		if (googlePlusAutoLoginRequired)
			return;
		if (storeManager != null)
		{
			googlePlusAutoLoginRequired = !string.IsNullOrEmpty(storeManager.settingsStore.retrieveString("gpgLoginId"));
			autoLoginCallback = callback;
			if (googlePlusAutoLoginRequired) {
				if (netAvailabiltyService != null && !gameCenterAutoLoginRequired) {
					showAutoLoginWaitIndicator();
					NetAvailabiltyService.netAvailable.add(this.checkIfOfflineAutoLoginRequired);
					netAvailabiltyService.checkIsNetworkReachable();
				}
				return;
			}
		}
		hideAutoLoginWaitIndicator();
		if (autoLoginCallback != null)
			autoLoginCallback.Call(new object[0]);
	}

	private void performGPGLogin()
	{
		storeManager.googlePlayService.onLogin.add(onGPGLogin);
		storeManager.googlePlayService.login();
	}

	/// <summary>
	/// Removes itself after one result. A stored id that differs from the signed-in one, including
	/// when no one is signed in, opens the conflict popup with the stored name and the current
	/// display name. A matching id clears the Game Center flag and moves on to the Google check.
	/// </summary>
	private void onGCLogin(int result)
	{
		storeManager.gameCenterService.onLogin.remove(onGCLogin);
		String newGCLoginId = (storeManager.gameCenterService.playerId);
		if (storeManager.settingsStore.retrieveString("gcLoginId") != newGCLoginId)
		{
			showAutoLoginConflictPopup(true, storeManager.settingsStore.retrieveString("gcLoginName"), storeManager.gameCenterService.userDisplayName);
		}
		else
		{
			gameCenterAutoLoginRequired = false;
			checkGooglePlusAutoLogin(autoLoginCallback);
		}
	}

	/// <summary>
	/// A matching id ends the chain: the flag clears, the indicator hides and the callback runs.
	/// </summary>
	private void onGPGLogin(int result)
	{
		storeManager.googlePlayService.onLogin.remove(onGPGLogin);
		String newGPGLoginId = (storeManager.googlePlayService.playerId);
		if (storeManager.settingsStore.retrieveString("gpgLoginId") != newGPGLoginId)
		{
			showAutoLoginConflictPopup(false, storeManager.settingsStore.retrieveString("gpgLoginName"), storeManager.googlePlayService.userDisplayName);
		}
		else
		{
			googlePlusAutoLoginRequired = false;
			hideAutoLoginWaitIndicator();
			if (autoLoginCallback != null)
				autoLoginCallback.Call(new object[0]);
		}
	}

	/// <summary>
	/// Only one popup is built at a time. The title names the service. An empty conflictId gives
	/// the sign-in-required message with the stored name; otherwise the conflict message shows both
	/// names. OK retries, cancel signs out and background touches are ignored.
	/// </summary>
	public virtual void showAutoLoginConflictPopup(bool isGameCenter, string existingId, string conflictId)
	{
		hideAutoLoginWaitIndicator();
		if (autoLoginConflictPopup == null)
		{
			autoLoginConflictPopup = OkContinue.create(true, true);
			float depth = MenuDisplayDepths.autoLoginConflictPopup;
			autoLoginConflictPopup.gameObject.transform.position = (autoLoginConflictPopup.gameObject.transform.position 
			                                                        - new Vector3(0, 0, autoLoginConflictPopup.gameObject.transform.position.z))
				+ new Vector3(0, 0, depth);
			autoLoginConflictPopup.ok.add(autoLoginRetry);
			autoLoginConflictPopup.cancel.add(autoLoginLogout);
			autoLoginConflictPopup.backgroundTouched.add(autoLoginBgTouched);
			isGameCenterAutoLoginConflict = isGameCenter;
			string title = string.Format(StringsStore.Get("autoLoginConflictTitle"), ((!isGameCenter) ? "Google Plus" : "Game Center"));
			String message = string.Empty;
			if (isGameCenter) {
				if (string.IsNullOrEmpty(conflictId))
					message = string.Format(StringsStore.Get("gcAutoLoginSignInRequiredMessage"), existingId);
				else
					message = string.Format(StringsStore.Get("gcAutoLoginConflictMessage"), existingId, conflictId);
			} else {
				if (string.IsNullOrEmpty(conflictId))
					message = string.Format(StringsStore.Get("gpgAutoLoginSignInRequiredMessage"), existingId);
				else
					message = string.Format(StringsStore.Get("gpgAutoLoginConflictMessage"), existingId, conflictId);
			}
			string okTitle = StringsStore.Get("autoLoginRetryButtonTitle");
			string cancelTitle = StringsStore.Get("logoutTitle");
			autoLoginConflictPopup.show(title, message, okTitle, cancelTitle);
		}
	}

	/// <summary>
	/// Clearing the handlers also resets both pending flags, so the check for the conflicting
	/// service runs again instead of returning early.
	/// </summary>
	private void autoLoginRetry()
	{
		this.removeAutoLoginConflictHandlers();
		if (isGameCenterAutoLoginConflict)
			this.checkGameCenterAutoLogin(autoLoginCallback);
		else
			this.checkGooglePlusAutoLogin(autoLoginCallback);
	}

	private void autoLoginLogout()
	{
		this.removeAutoLoginConflictHandlers();
		signOut();
	}

	private void autoLoginBgTouched()
	{
		//Do Nothing
	}

	/// <summary>
	/// Nulls the popup so the next conflict builds a new one.
	/// </summary>
	private void removeAutoLoginConflictHandlers()
	{
		autoLoginConflictPopup.ok.remove(autoLoginRetry);
		autoLoginConflictPopup.cancel.remove(autoLoginLogout);
		autoLoginConflictPopup.backgroundTouched.remove(autoLoginBgTouched);
		autoLoginConflictPopup = null;
		gameCenterAutoLoginRequired = false;
		googlePlusAutoLoginRequired = false;
	}

	/// <summary>
	/// Online, a pending Game Center login runs after a one-second delay; otherwise a pending
	/// Google login runs at once. Invoke finds the method by its name string, so renaming
	/// performGCLogin breaks the delayed call. Offline, the indicator hides and the callback runs
	/// once and is cleared, while the pending flags stay set.
	/// </summary>
	public virtual void checkIfOfflineAutoLoginRequired(bool netAvailable)
	{
		if (netAvailable == true) {
			if (gameCenterAutoLoginRequired)
			{
				Invoke("performGCLogin", 1.0f);
			}
			else if(googlePlusAutoLoginRequired)
			{
				performGPGLogin();
			}
		}
		isOffline = !netAvailable;
		if (isOffline)
		{
			hideAutoLoginWaitIndicator();
			if (autoLoginCallback != null) {
				autoLoginCallback.Call(new object[0]);
				autoLoginCallback = null;
			}
		}
	}

	public virtual string getPreviousView(int n) 
	{
		return viewStack.getNthLastView(n);
	}

	/// <summary>
	/// A loaded ad that was never shown is logged as unused when the app quits.
	/// </summary>
	public virtual void OnApplicationQuit()
	{
		if (interstitialAdView && !interstitialAdView.failed())
		{
			FlurryManager.logEvent(string.Format("MoPub_{0}_Interstitial_LoadSuccess_NotUsed", 
			                             (!storeManager.purchaseStore.hasPurchasedAnything()) ? "Free":"Paid"));
		}
		Debug.Log("App: QUIT");
	}

}
