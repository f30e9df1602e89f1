/*
 * Lets the player pick the men's or women's tour. It shows a neutral male and a neutral female
 * character, then syncs data, updates the tour on the server and switches the avatar before moving
 * on. prepare finds the buttons and loads both characters. start may launch a Google Play sign-in
 * on a first run and hooks the click handlers, which stop unhooks. A gender tap starts a callback
 * chain: offline data sync, then checkDataSynced, updateTourOnServer, tourUpdatedOnServer and
 * saveAvatarAndContinue, each removing its listener as it fires. The class also serves the
 * ChangeTourMenu scene, where isSwitchTour changes sign-in, logging and achievement handling.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class TourSelectionMenu : ViewContainer
{
    private tk2dUIItem menTourBtn;
    private tk2dUIItem womenTourBtn;
    private tk2dUIItem existingPlayerBtn;
    /// <summary>
    /// Chosen gender: false for men, true for women. It is read by the server tour selection, the
    /// default avatar switch and the logged event's Tour parameter.
    /// </summary>
    private bool selectedFemale;
    public Transform maleTransform;
    public Transform femaleTransform;
    private PlayerAccount playerAccount;
    private Signal1 successHandler;
    private Signal1 failure;
    private Signal1 stfailure;
    private SocialController socialController;
    /// <summary>
    /// Set on the first existing-user tap, so later taps return early and AnonymousLogin is pushed
    /// only once.
    /// </summary>
    private bool clicked;
    private bool btnClicked;

    public override void prepare()
    {
        base.prepare();
        // The app is initialised when its store manager is missing, because the lines below read
        // accountStore through it.
        if (RuntimeServices.EqualityOperator(app.storeManager, null))
            app.init();
        menTourBtn = GameObject.Find("MenButton").GetComponent<tk2dUIItem>();
        womenTourBtn = GameObject.Find("WomenButton").GetComponent<tk2dUIItem>();
        existingPlayerBtn = (tk2dUIItem)STUtils.FindComponentIfObjectNotNull("ExistingUserButton", typeof(tk2dUIItem));
        playerAccount = app.storeManager.accountStore.retrievePlayer();
        // The existing-user button may be absent; when present it is shown only for anonymous
        // accounts.
        if (existingPlayerBtn)
            existingPlayerBtn.gameObject.SetActive(playerAccount.isAnonymous);
        // The listener is added before createAsync so the result reaches characterLoaded. The male
        // config comes first and the female second, which sets the array indices used there.
        CharacterModel.modelCreatedMultiple.add(characterLoaded);
        CharacterModel.createAsync(new STAvatar[] { getNeutralMaleConfig(), getNeutralFemaleConfig() }, new string[] { CharacterModel.model3, CharacterModel.model3 });
    }

    private void postLoginhandler(SocialService selectedService, object obj)
    {
        // The controller's hooks are removed before sign-in completes, so later controller events
        // no longer reach this menu.
        if (socialController != null)
        {
            socialController.onPostLogin.remove(postLoginhandler);
            socialController.onStart.remove(start);
            socialController.onStop.remove(stop);
        }
        app.hideServerWaitIndicator();
        // A sign-in through GarteNoService is not completed here; other services complete with
        // the returned STPlayer when there is one.
        if (
            !RuntimeServices.EqualityOperator(
                selectedService.GetType(),
                typeof(GarteNoService)
            )
        )
            if (RuntimeServices.EqualityOperator(obj.GetType(), typeof(STPlayer)))
            {
                object playerObject = obj;
                if (!(obj is STPlayer))
                    playerObject = RuntimeServices.Coerce(playerObject, typeof(STPlayer));
                STPlayer player = (STPlayer)playerObject;
                app.signInCompletedSuccessfully(player);
            }
            else
                app.signInCompletedSuccessfully();
    }

    private void characterLoaded(CharacterModel[] character)
    {
        // One-shot listener, removed first so later model batches are not parented under this
        // menu.
        CharacterModel.modelCreatedMultiple.remove(characterLoaded);
        // Index 0 is the male model and index 1 the female, by the order given in prepare. Each is
        // reset to local position zero and scale one so it sits exactly on its anchor transform.
        STUtils.AddChild(maleTransform, character[0]);
        character[0].transform.localPosition = new Vector3(0, 0, 0);
        character[0].transform.localScale = new Vector3(1, 1, 1);
        STUtils.AddChild(femaleTransform, character[1]);
        character[1].transform.localPosition = new Vector3(0, 0, 0);
        character[1].transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// True when the ChangeTourMenu scene is loaded, meaning the menu is switching an existing
    /// player's tour rather than making a first choice.
    /// </summary>
    private bool isSwitchTour => Application.loadedLevelName == "ChangeTourMenu";

    /// <summary>
    /// Fixed preview look; the female skin comes from a literal hex value and the male colours come
    /// from CharacterConfig constants.
    /// </summary>
    public virtual STAvatar getNeutralFemaleConfig()
    {
        STAvatar avatar = new STAvatar();
        avatar.clothes = "M_F_standard";
        avatar.racquet = "standard";
        avatar.hairStyle = CharacterConfig.femaleMedium;
        avatar.headGear = CharacterConfig.none;
        avatar.skinColour = STCommon.HexToRGB("71502B");
        avatar.hairColour = Color.black;
        avatar.hatColour = Color.white;
        avatar.female = true;
        avatar.leftHanded = false;
        avatar.twoHandedBackhand = false;
        return avatar;
    }

    public virtual STAvatar getNeutralMaleConfig()
    {
        STAvatar avatar = new STAvatar();
        avatar.clothes = "M_F_standard";
        avatar.racquet = "standard";
        avatar.hairStyle = CharacterConfig.maleShort;
        avatar.headGear = CharacterConfig.none;
        avatar.skinColour = STCommon.HexToRGB(CharacterConfig.skinColor3);
        avatar.hairColour = STCommon.HexToRGB(CharacterConfig.hairColor3);
        avatar.hatColour = Color.white;
        avatar.female = false;
        avatar.leftHanded = false;
        avatar.twoHandedBackhand = false;
        return avatar;
    }

    private void attemptGooglePlusLogin()
    {
        TourSelectionMenu menu = this;
        // Every condition must hold: network available, view prepared, no controller yet, not
        // switching tours, no player id, and the previous view was Splash. So this runs at most
        // once per controller and only straight after the splash screen.
        if (
            NetAvailabiltyService.isAvailable
            && prepared
            && RuntimeServices.EqualityOperator(socialController, null)
            && !menu.isSwitchTour
        )
            if (
                RuntimeServices.EqualityOperator(playerAccount, null)
                || string.IsNullOrEmpty(playerAccount.playerId)
            )
                if (
                    app.getPreviousViewId() != null
                    && app.getPreviousViewId() == "Splash"
                )
                {
                    if (RuntimeServices.EqualityOperator(socialController, null))
                        socialController = new SocialController();
                    // The controller drives this menu's start and stop around the sign-in flow and
                    // reports completion to postLoginhandler.
                    socialController.onStart.add(start);
                    socialController.onStop.add(stop);
                    socialController.onPostLogin.add(postLoginhandler);
                    socialController.socialServiceButtonClick(
                        app.storeManager.googlePlayService,
                        app
                    );
                }
    }

    public override void start()
    {
        TourSelectionMenu menu = this;
        base.start();
        // Auto sign-in is tried only on a first tour choice, for a player with no id who has not
        // chosen anonymous offline play.
        if (
            !menu.isSwitchTour
            && string.IsNullOrEmpty(playerAccount.playerId)
            && !app.storeManager.accountStore.isAnonymousOfflineLogin()
        )
            menu.attemptGooglePlusLogin();
        // Handlers are added here and removed in stop. start also runs again from the account
        // callbacks and the social controller.
        menTourBtn.OnClick += new Action(OnMenButtonClick);
        womenTourBtn.OnClick += new Action(OnWomenBtnClick);
        if (existingPlayerBtn)
            existingPlayerBtn.OnClick += new Action(OnExistingUserBtnClick);
    }

    public override void stop()
    {
        base.stop();
        menTourBtn.OnClick -= new Action(OnMenButtonClick);
        womenTourBtn.OnClick -= new Action(OnWomenBtnClick);
        if (existingPlayerBtn)
            existingPlayerBtn.OnClick -= new Action(OnExistingUserBtnClick);
    }

    public override void dispose()
    {
        base.dispose();
        // Removes the pending sync listener and tears down any social controller along with the
        // app's login handlers.
        app.storeManager.offlineSyncService.allDataSynced.remove(checkDataSynced);
        if (socialController != null)
        {
            socialController.onPostLogin.remove(postLoginhandler);
            socialController.onStart.remove(start);
            socialController.onStop.remove(stop);
            socialController.dispose();
            socialController = null;
            app.removeAllLoginHandlers();
        }
    }

    /// <summary>
    /// Used both for the back key and when the tapped gender matches the current avatar.
    /// </summary>
    public override void handleBackButton() => app.popView();

    public virtual void OnMenButtonClick()
    {
        btnClicked = true;
        selectedFemale = false;
        OnGenderSelected();
    }

    public virtual void OnWomenBtnClick()
    {
        btnClicked = true;
        selectedFemale = true;
        OnGenderSelected();
    }

    public virtual void OnGenderSelected()
    {
        // Example: with an existing female avatar, tapping Women changes nothing and pops the
        // view. A player with no avatar always takes the sync path.
        if (playerAccount.avatar != null && playerAccount.avatar.female == selectedFemale)
            handleBackButton();
        else
        {
            app.showServerWaitIndicator();
            // The tour cache is cleared and a player record is ensured. The sync listener is added
            // before syncAllData so completion reaches checkDataSynced.
            app.storeManager.tourStore.clearCache();
            app.storeManager.accountStore.insertDefaultPlayerIfEmpty();
            app.storeManager.offlineSyncService.allDataSynced.add(
                checkDataSynced
            );
            app.storeManager.offlineSyncService.syncAllData();
        }
    }

    public virtual void GenerateAnonymousButtonAccount()
    {
        // Each signal carries one handler. All three hide the wait indicator, run start again and
        // then remove the listeners.
        successHandler = (Signal1)new Signal1(typeof(PlayerConfig)).add(
            onCreateAccountSuccess
        );
        failure = (Signal1)new Signal1(typeof(string)).add(onCreateAccountError);
        stfailure = (Signal1)new Signal1(typeof(string)).add(onCreateAccountFailed);
        Server.sendDeviceLogin(
            SystemInfo.deviceUniqueIdentifier,
            successHandler,
            failure,
            stfailure
        );
    }

    public virtual void onCreateAccountSuccess(object obj)
    {
        TourSelectionMenu menu = this;
        app.hideServerWaitIndicator();
        start();
        // The app reference is re-read from App.Instance after the account is created.
        app = App.Instance();
        menu.removeListeners();
    }

    public virtual void onCreateAccountError(object error)
    {
        TourSelectionMenu menu = this;
        app.hideServerWaitIndicator();
        start();
        app.messagePopup.show(error.ToString());
        menu.removeListeners();
    }

    public virtual void onCreateAccountFailed(STPlayer player)
    {
        TourSelectionMenu menu = this;
        app.hideServerWaitIndicator();
        start();
        menu.removeListeners();
    }

    private void removeListeners()
    {
        if (successHandler != null)
            successHandler.remove(onCreateAccountSuccess);
        if (failure != null)
            failure.remove(onCreateAccountError);
        if (stfailure != null)
            stfailure.remove(onCreateAccountFailed);
    }

    public virtual void updateTourOnServer()
    {
        // The listener is registered before the request so the result reaches tourUpdatedOnServer.
        app.storeManager.tourService.onTourSelected.add(tourUpdatedOnServer);
        app.storeManager.tourService.selectTour(selectedFemale);
    }

    public virtual void tourUpdatedOnServer(bool updated)
    {
        TourSelectionMenu menu = this;
        app.storeManager.tourService.onTourSelected.remove(tourUpdatedOnServer);
        bool isAnonymousOffline = app.storeManager.accountStore.isAnonymousOfflineLogin();
        // A player who already has an avatar gets an error and stays on this view if the server
        // update failed. A new player continues anyway, with switchTourSyncRequired recording that
        // the tour still needs syncing.
        if (
            !RuntimeServices.EqualityOperator(playerAccount.avatar, null)
            && !updated
        )
        {
            app.hideServerWaitIndicator();
            app.messagePopup.show(StringsStore.Get("switchTourError"));
        }
        else
        {
            playerAccount.switchTourSyncRequired = !updated;
            app.storeManager.accountStore.markPlayerTourSelection(!updated);
            // On success the server avatar is fetched and handling continues in
            // saveAvatarAndContinue; otherwise it continues at once with null.
            if (updated)
            {
                app.storeManager.avatarService.onAvatarFetched.add(
                    saveAvatarAndContinue
                );
                app.storeManager.avatarService.fetchAvatar();
            }
            else
                saveAvatarAndContinue(null);
            if (menu.isSwitchTour)
                App.Instance()
                    .storeManager.achievementService.achievementComplete(
                        "com.garteno.sticktennistour.changeofScenery"
                    );
        }
    }

    public virtual void saveAvatarAndContinue(STAvatar stAvatar)
    {
        TourSelectionMenu menu = this;
        // When switching tours, a null avatar makes this ask the avatar service again rather than
        // fall back to a default.
        if (menu.isSwitchTour && RuntimeServices.EqualityOperator(stAvatar, null))
            app.storeManager.avatarService.fetchAvatar();
        else
        {
            app.storeManager.avatarService.onAvatarFetched.remove(
                saveAvatarAndContinue
            );
            // A null avatar means a default avatar for the chosen gender. A fetched avatar
            // replaces the per-avatar settings, and training, ranking, tour and trophy data are
            // then reset or reloaded for it.
            if (RuntimeServices.EqualityOperator(stAvatar, null))
                app.storeManager.accountStore.switchAvatar(selectedFemale);
            else
            {
                app.storeManager.settingsStore.flushAvatarSettings();
                app.storeManager.accountStore.switchAvatar(stAvatar);
                app.storeManager.trainingService.fetchProgress();
                app.storeManager.rankingService.dispose();
                app.storeManager.tourService.flushAvatarData();
                app.storeManager.tourService.fetchTournamentResults();
                app.storeManager.trophyService.fetchTrophies(true);
            }
            // Example: a first-time choice of the women's tour logs Tour_chosen with Tour set to
            // Womens.
            string eventName = "Tour_changed";
            if (!menu.isSwitchTour)
                eventName = "Tour_chosen";
            string loggedEventName = eventName;
            Boo.Lang.Hash parameters = new Boo.Lang.Hash();
            parameters.Add("Tour", !selectedFemale ? "Mens" : "Womens");
            FlurryManager.logEvent(loggedEventName, parameters);
            app.hideServerWaitIndicator();
            app.replaceView(menu.getPostSwitchTourView());
            if (stAvatar != null)
                app.storeManager.purchaseStore.unlockAvatarItems(stAvatar);
        }
    }

    private void checkDataSynced(bool check)
    {
        // One-shot listener. The flag is not read, so the tour update runs whatever the sync
        // outcome.
        app.storeManager.offlineSyncService.allDataSynced.remove(checkDataSynced);
        updateTourOnServer();
    }

    public virtual void OnExistingUserBtnClick()
    {
        btnClicked = true;
        if (clicked)
            return;
        clicked = true;
        // The button handlers are unhooked before the login view is pushed.
        stop();
        app.pushView("AnonymousLogin");
    }

    private string getPostSwitchTourView()
    {
        string viewName = string.Empty;
        // Any stored value other than 1, for example 0, sends the player to TutorialView.
        if (app.storeManager.settingsStore.retrieve("tutorialCompleted") != 1)
            viewName = "TutorialView";
        else
            viewName = "MainMenu";
        return viewName;
    }
}
