/*
 * Pushes data recorded while the device was offline to the server once the network returns, as a
 * chain of stages. syncAllData resets the per-stage flags and counters and starts with the
 * anonymous account. Each stage either finds nothing pending and marks itself synced, or sends a
 * request and continues from its success callback: account, then tour selection and display name,
 * then avatar, then training, tour and live results together with wild card and token counts.
 * checkDataSynced dispatches allDataSynced(true) once its flags are set, and a failure callback
 * dispatches allDataSynced(false). Only init subscribes to connectivity changes, so automatic
 * syncing on reconnect needs init to have run.
 */
using System;
using UnityEngine;

[Serializable]
public class OfflineSyncService
{
    /// <summary>
    /// Per-stage completion flags. syncAllData clears them, and each stage sets its own when it
    /// finishes or finds nothing pending.
    /// </summary>
    public bool playerAccountSynced;

    public bool playerTourSelectionSynced;

    public bool avatarSynced;

    public bool playerSettingsSynced;

    public bool displayNameSynced;

    public bool trainingResultsSynced;

    /// <summary>
    /// Number of training results posted in the current pass. onTrainingResult counts successes in
    /// syncedTrainingResults and completes the stage when the two are equal.
    /// </summary>
    private int totalTrainingResults;

    private int syncedTrainingResults;

    public bool tourResultsSynced;

    /// <summary>
    /// Tour result counterparts of the training counters, compared in onTourResult.
    /// </summary>
    private int totalTourResults;

    private int syncedTourResults;

    public bool liveResultsSynced;

    /// <summary>
    /// Live result counterparts of the training counters, compared in onLiveResult.
    /// </summary>
    private int totalLiveResults;

    private int syncedLiveResults;

    /// <summary>
    /// Carries the outcome of a pass: true when checkDataSynced finds its flags set, false from the
    /// first stage failure.
    /// </summary>
    internal Signal1 _allDataSynced;

    private AccountStore accountStore;

    private ProgressStore progressStore;

    private SettingsStore settingsStore;

    private TrainingService trainingService;

    private TourService tourService;

    private LiveService liveService;

    private App app;

    /// <summary>
    /// Signals created for each server request and released by removePlayerAccountListeners once a
    /// response arrives; the avatar and display name fields below follow the same pattern.
    /// </summary>
    private Signal1 playerAccountSuccessHandler;

    private Signal1 playerAccountFailureHandler;

    private Signal1 playerAccountStfailureHandler;

    private Signal1 avatarSuccessHandler;

    private Signal1 avatarFailureHandler;

    private Signal1 avatarStfailureHandler;

    private Signal1 displayNameUpdatedSuccessHandler;

    private Signal1 displayNameUpdatedFailureHandler;

    private Signal1 displayNameUpdatedStFailureHandler;

    /// <summary>
    /// Dialog shown when the server already holds a game state for the device. It is non-null only
    /// while it is shown, and its OK button forces a logout.
    /// </summary>
    public ResetPasswordConfirmation confirmatonMessage;

    /// <summary>
    /// Set by syncAllData and cleared by a one-shot allDataSynced listener; while it is set,
    /// further syncAllData calls return at once.
    /// </summary>
    private bool syncingInProgress;

    /// <summary>
    /// Last known connectivity state, used to detect the change from offline to online.
    /// </summary>
    private bool isOffline;

    public bool initDone;

    public bool wildCardCountSynced;

    public bool tokenCountSynced;

    public OfflineSyncService(App app)
        :
        base()
    {
        this._allDataSynced = new Signal1(typeof(bool));
        // Seeds the state so that the first connectivity event is compared against the real
        // starting condition.
        this.isOffline = !NetAvailabiltyService.isAvailable;
        this.app = app;
    }

    public virtual void checkIfOfflineSyningRequired(bool netAvailable)
    {
        bool trueValue = true;
        // Only the change from offline to online starts a sync. For example, isOffline true with
        // netAvailable true syncs, but a repeated online event after isOffline is already false
        // does nothing.
        if (this.isOffline == trueValue && netAvailable == trueValue)
        {
            this.syncAllData();
        }
        // Recorded after the check, so the comparison always uses the previous state.
        this.isOffline = !netAvailable;
    }

    public virtual void checkDataSynced()
    {
        bool trueValue = true;
        // Stage callbacks call this after each flag change, so the true dispatch happens on the
        // call that finds the last of these flags set.
        if (this.playerAccountSynced == trueValue && this.avatarSynced == trueValue && this.trainingResultsSynced == trueValue && this.tourResultsSynced == trueValue && this.playerTourSelectionSynced == trueValue && this.displayNameSynced == trueValue && this.wildCardCountSynced == trueValue && this.tokenCountSynced == trueValue)
        {
            // A listener exception is logged instead of propagating back into the stage callback
            // that completed the pass.
            try
            {
                this.allDataSynced.dispatch(true);
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }
        }
    }

    public virtual void init(App app)
    {
        this.isOffline = !NetAvailabiltyService.isAvailable;
        // Removing before adding keeps repeated init calls from registering the handler twice.
        NetAvailabiltyService.netAvailable.remove(checkIfOfflineSyningRequired);
        this.app = app;
        NetAvailabiltyService.netAvailable.add(checkIfOfflineSyningRequired);
        this.initDone = true;
    }

    public virtual Signal1 allDataSynced
    {
        get
        {
            return this._allDataSynced;
        }
    }

    public virtual void syncAllData()
    {
        // Prevents overlapping passes, which would reset counters that callbacks from a running
        // pass still depend on.
        if (this.syncingInProgress)
        {
            return;
        }

        this.syncingInProgress = true;
        // Store and service references are fetched from the store manager again on each pass.
        this.accountStore = this.app.storeManager.accountStore;
        this.progressStore = this.app.storeManager.progressStore;
        this.settingsStore = this.app.storeManager.settingsStore;
        this.trainingService = this.app.storeManager.trainingService;
        this.tourService = this.app.storeManager.tourService;
        this.liveService = this.app.storeManager.liveService;
        // All flags and counters restart at false and zero, so results from an earlier pass cannot
        // count toward this one.
        this.playerAccountSynced = false;
        this.playerTourSelectionSynced = false;
        this.avatarSynced = false;
        this.displayNameSynced = false;
        this.trainingResultsSynced = false;
        this.totalTrainingResults = 0;
        this.syncedTrainingResults = 0;
        this.tourResultsSynced = false;
        this.totalTourResults = 0;
        this.syncedTourResults = 0;
        this.liveResultsSynced = false;
        this.totalLiveResults = 0;
        this.syncedLiveResults = 0;
        this.wildCardCountSynced = false;
        this.tokenCountSynced = false;
        // The one-shot listener releases the in-progress guard on the first outcome dispatched,
        // whether true or false.
        this.allDataSynced.addOnce(new Action<bool>((bool synced) =>
                {
                    this.syncingInProgress = false;
                }));
        // When isLoggedIn returns null and the network is unavailable, the pass is reported
        // complete at once without contacting the server.
        if (this.accountStore != null && this.accountStore.isLoggedIn() == null && !NetAvailabiltyService.isAvailable)
        {
            this.allDataSynced.dispatch(true);
        }
        else
        {
            PlayerAccount playerAccount = this.syncAnonymousPlayerAccount();
            // Reports completion here when every stage started above finished without waiting on a
            // request.
            this.checkDataSynced();
        }
    }

    public virtual PlayerAccount syncAnonymousPlayerAccount()
    {
        // A pending anonymous account must be registered first; the later stages then resume from
        // onPlayerAccountSuccess.
        PlayerAccount playerAccount = this.accountStore.getAnonymousPlayerIfSyncingRequired();
        if (playerAccount != null && playerAccount.syncRequired)
        {
            this.playerAccountSynced = false;
            this.playerAccountSuccessHandler = (Signal1)new Signal1(typeof(STPlayer)).add(this.onPlayerAccountSuccess);
            this.playerAccountFailureHandler = (Signal1)new Signal1(typeof(string)).add(this.onPlayerAccountError);
            this.playerAccountStfailureHandler = (Signal1)new Signal1(typeof(STPlayer)).add(this.onPlayerAccountFailed);
            // Sends the device identifier. The three signals route to onPlayerAccountSuccess,
            // onPlayerAccountError and onPlayerAccountFailed.
            Server.sendOfflineDeviceLogin(SystemInfo.deviceUniqueIdentifier, this.playerAccountSuccessHandler, this.playerAccountFailureHandler, this.playerAccountStfailureHandler);
        }
        else
        {
            // No account to register, so this stage is done and the name and tour stages start
            // directly, receiving the possibly null account.
            this.playerAccountSynced = true;
            this.syncPlayerName(playerAccount);
            this.syncSwitchTour(playerAccount);
        }
        // Returned for the caller; the stages have already been started.
        return playerAccount;
    }

    private void syncPlayerName(PlayerAccount playerAccount)
    {
        // A null account makes this stage ask the store for one whose name still needs sending.
        if (playerAccount == null)
        {
            playerAccount = this.accountStore.getPlayerIfNameSyncingRequired();
        }
        // Nothing pending, so the name stage is done without a request.
        if (playerAccount == null)
        {
            this.displayNameSynced = true;
            this.checkDataSynced();
        }
        else if (playerAccount != null && playerAccount.displayNameSyncRequired)
        {
            this.displayNameUpdatedSuccessHandler = (Signal1)new Signal1(typeof(bool)).add(this.onDisplayNameUpdatedSuccess);
            this.displayNameUpdatedFailureHandler = (Signal1)new Signal1(typeof(object)).add(this.onDisplayNameUpdatedError);
            this.displayNameUpdatedStFailureHandler = (Signal1)new Signal1(typeof(object)).add(this.onDisplayNameUpdatedFailed);
            // The stage completes in onDisplayNameUpdatedSuccess, and either failure handler ends
            // the pass with false.
            Server.updatePlayerName(playerAccount.displayName, this.displayNameUpdatedSuccessHandler, this.displayNameUpdatedFailureHandler, this.displayNameUpdatedStFailureHandler);
        }
        else
        {
            this.displayNameSynced = true;
            this.checkDataSynced();
        }
    }

    public virtual void syncSwitchTour(PlayerAccount playerAccount)
    {
        if (playerAccount == null)
        {
            // A null account makes this stage ask the store for one whose tour selection still
            // needs sending.
            playerAccount = this.accountStore.getPlayerIfTourSyncingRequired();
            STAvatar avatar = this.accountStore.getAvatarIfSyncingRequired();
        }
        if (playerAccount == null)
        {
            this.playerTourSelectionSynced = true;
            // No tour change pending, so the chain moves straight on to the avatar stage.
            this.syncAvatar();
        }
        else
        {
            this.playerTourSelectionSynced = false;
            // Subscribing before selectTour catches a result that is dispatched during the call.
            // The handler unsubscribes itself.
            this.tourService.onTourSelected.add(this.onTourSelected);
            this.tourService.selectTour(playerAccount.female);
        }
    }

    /// <summary>
    /// Continues the chain after a tour selection: failure ends the pass, success moves on to the
    /// avatar stage.
    /// </summary>
    private void onTourSelected(bool success)
    {
        if (this.tourService != null)
        {
            // Unsubscribes first, so the handler runs once for each selection.
            this.tourService.onTourSelected.remove(this.onTourSelected);
        }
        if (!success)
        {
            // A failed selection ends the pass; the avatar and results stages are not started.
            this.allDataSynced.dispatch(false);
        }
        else
        {
            this.playerTourSelectionSynced = success;
            this.syncAvatar();
        }
    }

    public virtual STAvatar syncAvatar()
    {
        // When an avatar change is pending, it is saved with the kit bag and the results stage
        // waits for onAvatarSuccess. Otherwise the results stage starts now.
        STAvatar avatar = this.accountStore.getAvatarIfSyncingRequired();
        if (avatar != null)
        {
            this.avatarSynced = false;
            this.avatarSuccessHandler = (Signal1)new Signal1(typeof(bool)).add(this.onAvatarSuccess);
            this.avatarFailureHandler = (Signal1)new Signal1(typeof(string)).add(this.onAvatarError);
            this.avatarStfailureHandler = (Signal1)new Signal1(typeof(string)).add(this.onAvatarFailed);
            Server.saveAvatarAndKitBag(avatar, this.avatarSuccessHandler, this.avatarFailureHandler, this.avatarStfailureHandler);
        }
        else
        {
            this.avatarSynced = true;
            this.syncSettingsAndResults();
        }
        // Runs in both branches. While the save request is pending, avatarSynced is still false,
        // so this call cannot complete the pass.
        this.checkDataSynced();
        return avatar;
    }

    public virtual void syncSettingsAndResults()
    {
        // Each result kind follows the same pattern: count the pending items, subscribe the
        // counting callback only if there are any, then post them all. A count of zero marks the
        // kind synced without any request.
        UnityScript.Lang.Array practiceResults = this.progressStore.retrievePracticeForSyncing();
        this.totalTrainingResults = practiceResults != null ? practiceResults.Count : 0;
        this.syncedTrainingResults = 0;
        if (this.totalTrainingResults > 0)
        {
            this.trainingResultsSynced = false;
            // Subscribed before the posting loop, so responses that arrive during the loop are
            // still counted.
            this.trainingService.resultSubmission.add(this.onTrainingResult);
        }
        else
        {
            this.trainingResultsSynced = true;
        }
        int i = 0;
        while (i < this.totalTrainingResults)
        {
            TrainingResult result;
            result = (TrainingResult)practiceResults[i];
            this.trainingService.postUnSyncedTrainingResults(result);
            i++;
        }
        UnityScript.Lang.Array tourResults = this.progressStore.retrieveTourResultsForSyncing();
        this.totalTourResults = tourResults != null ? tourResults.Count : 0;
        this.syncedTourResults = 0;
        if (this.totalTourResults > 0)
        {
            this.tourResultsSynced = false;
            // Success, timeout and conflict all route to onTourResult, which counts a non-null
            // result and ends the pass on null.
            this.tourService.onResultSubmit.add(this.onTourResult);
            this.tourService.onResultSubmitTimeout.add(this.onTourResult);
            this.tourService.onResultSubmitConflict.add(this.onTourResult);
        }
        else
        {
            this.tourResultsSynced = true;
        }
        i = 0;
        while (i < this.totalTourResults)
        {
            this.tourService.submitResult(tourResults[i] as TournamentResults);
            i++;
        }
        UnityScript.Lang.Array liveResults = this.progressStore.retrieveLiveResultsForSyncing();
        this.totalLiveResults = liveResults != null ? liveResults.Count : 0;
        // Live counts start from zero before the live submit loop.
        this.syncedLiveResults = 0;
        if (this.totalLiveResults > 0)
        {
            this.liveResultsSynced = false;
            this.liveService.onResultSubmit.add(this.onLiveResult);
            this.liveService.onResultSubmitTimeout.add(this.onLiveResult);
            this.liveService.onResultSubmitConflict.add(this.onLiveResult);
        }
        else
        {
            this.liveResultsSynced = true;
        }
        LiveEvent liveEvent = null;
        i = 0;
        while (i < this.totalLiveResults)
        {
            // Each live result needs its event, looked up by match id, to pass the daily and token
            // flags along with the submission.
            liveEvent = this.app.storeManager.liveStore.retrieveLiveEvent((liveResults[i] as LiveEventResult).matchId);
            this.liveService.submitResult((LiveEventResult)liveResults[i], liveEvent.isDaily, liveEvent.isToken);
            i++;
        }
        // Wild card and token counts are started alongside the result submissions rather than
        // after they finish.
        this.syncWildCardAndTokenCount();
        this.checkDataSynced();
    }

    private void forceLogout()
    {
        // The dialog is removed before the app logs out.
        this.removeConfirmationListener();
        this.app.forceLogout();
    }

    private void removeConfirmationListener()
    {
        if (this.confirmatonMessage != null)
        {
            // Unhooks the button before destroying the dialog. Clearing the field lets a later
            // conflict create a new dialog.
            this.confirmatonMessage.okButton.OnClick -= this.forceLogout;
            GameObject.Destroy(this.confirmatonMessage.gameObject);
            this.confirmatonMessage = null;
        }
    }

    public virtual void onPlayerAccountSuccess(STPlayer stPlayer)
    {
        // The account request has finished, so its signals are released first.
        this.removePlayerAccountListeners();
        FlurryManager.setUserID(stPlayer.playerId);
        GAManager.logLoginEvent("Login", "Anonymous", stPlayer.playerId);
        // A returned avatar means the server already holds a game state for this device. The pass
        // stops here with its flags unset, and a dialog whose OK button forces a logout tells the
        // user to sign in again.
        if (stPlayer.avatar != null)
        {
            string message = "A GameState already exists for this device.\n" + "Existing gamestate will be lost\n" + "Signin anonymously again";
            stPlayer.avatar.syncRequired = false;
            // Only one dialog is created, even if this callback runs again.
            if (this.confirmatonMessage == null)
            {
                this.confirmatonMessage = ResetPasswordConfirmation.create();
                this.confirmatonMessage.message.text = message;
                this.confirmatonMessage.okButton.OnClick += this.forceLogout;
                Vector3 localPosition;
                // Vector3 is a struct, so the position is copied, its z changed and the whole
                // value assigned back.
                localPosition = this.confirmatonMessage.transform.localPosition;
                localPosition.z = -105;
                this.confirmatonMessage.transform.localPosition = localPosition;
            }
        }
        else
        {
            // With no existing game state, the server player is saved locally and its token and
            // wild card counts are applied.
            this.accountStore.savePlayerWithoutAvatar(stPlayer);
            this.accountStore.updateTokensAndWildCards(stPlayer);
            // Push registration happens only when a device token is already known.
            if (!String.IsNullOrEmpty(PushNotificationRegisteration.token))
            {
                PushNotificationService.registerUser(stPlayer.playerId, PushNotificationRegisteration.token, this.app.storeManager.stringsStore.getDeviceLanguage());
            }
            // Passing null makes each stage query the store for pending work itself.
            this.syncSwitchTour((PlayerAccount)null);
            this.syncPlayerName(null);
            // Set after the follow-up stages have started; the check then completes the pass if
            // those stages finished without waiting on a request.
            this.playerAccountSynced = true;
            this.checkDataSynced();
        }
    }

    public virtual void onPlayerAccountError(string error)
    {
        this.removePlayerAccountListeners();
        // A failure ends the pass with false, which also releases the in-progress guard.
        this.allDataSynced.dispatch(false);
    }

    public virtual void onPlayerAccountFailed(STPlayer conflict)
    {
        this.removePlayerAccountListeners();
        // Ends the pass the same way as an error, then also shows a warning that a game already
        // exists.
        this.allDataSynced.dispatch(false);
        if (typeof(STPlayer) != null)
        {
            this.app.messagePopup.show(StringsStore.Get("gameAlreadyExistsWarning"));
        }
    }

    public virtual void onDisplayNameUpdatedSuccess(bool successResponse)
    {
        // Clears the pending flag in the store, so the next pass skips the name.
        this.app.storeManager.accountStore.markDisplayNameSyncingRequired(false);
        this.removeUpdateDisplayNameListeners();
        this.displayNameSynced = true;
        this.checkDataSynced();
    }

    public virtual void onDisplayNameUpdatedError(object failureResponse)
    {
        this.removeUpdateDisplayNameListeners();
        // Either name failure ends the pass with false after releasing the request's signals.
        this.allDataSynced.dispatch(false);
    }

    public virtual void onDisplayNameUpdatedFailed(object stFailureResponse)
    {
        this.removeUpdateDisplayNameListeners();
        this.allDataSynced.dispatch(false);
    }

    public virtual void onAvatarSuccess(bool success)
    {
        this.removeAvatarListeners();
        // Clears the pending flag in the store, so the next pass skips the avatar.
        this.accountStore.markAvatarSyncingRequired(false);
        this.avatarSynced = true;
        this.checkDataSynced();
        // The results stage starts only after the avatar has been saved.
        this.syncSettingsAndResults();
    }

    public virtual void onAvatarError(string error)
    {
        this.removeAvatarListeners();
        this.allDataSynced.dispatch(false);
    }

    public virtual void onAvatarFailed(string error)
    {
        this.removeAvatarListeners();
        this.allDataSynced.dispatch(false);
    }

    public virtual void onTrainingResult(bool posted, string matchId)
    {
        // The first failed post ends the pass with false and removes the listeners, so later
        // responses are no longer counted here.
        if (!posted)
        {
            this.removeTrainingListeners();
            this.allDataSynced.dispatch(posted);
        }
        else
        {
            // Example: with three pending results, the third successful post makes synced equal
            // total and completes the stage.
            this.syncedTrainingResults++;
            if (this.totalTrainingResults == this.syncedTrainingResults)
            {
                this.removeTrainingListeners();
                this.trainingResultsSynced = true;
                this.checkDataSynced();
            }
        }
    }

    public virtual void onTourResult(TournamentResult tourResult)
    {
        // A null result ends the pass with false; any other result advances the count toward
        // totalTourResults.
        if (tourResult == null)
        {
            this.removeTourListeners();
            this.allDataSynced.dispatch(false);
        }
        else
        {
            this.syncedTourResults++;
            if (this.totalTourResults == this.syncedTourResults)
            {
                this.removeTourListeners();
                this.tourResultsSynced = true;
                this.checkDataSynced();
            }
        }
    }

    private void onLiveResult(LiveEventResult liveResult)
    {
        // The same counting as for tour results, applied to live submissions.
        if (liveResult == null)
        {
            this.removeLiveListeners();
            this.allDataSynced.dispatch(false);
        }
        else
        {
            this.syncedLiveResults++;
            if (this.totalLiveResults == this.syncedLiveResults)
            {
                this.removeLiveListeners();
                this.liveResultsSynced = true;
                this.checkDataSynced();
            }
        }
    }

    public virtual void dispose()
    {
        // Drops the store references, removes listeners from the account, avatar, results, wild
        // card and token signals, and destroys any open dialog.
        this.accountStore = null;
        this.progressStore = null;
        this.settingsStore = null;
        this.removePlayerAccountListeners();
        this.removeAvatarListeners();
        this.removeTrainingListeners();
        this.removeTourListeners();
        this.removeLiveListeners();
        this.trainingService = null;
        this.tourService = null;
        this.removeConfirmationListener();
        this.removeWildCardCountListener();
        this.removeTokenCountListener();
    }

    private void removePlayerAccountListeners()
    {
        // Each signal is emptied and nulled, so a second call finds nothing to remove.
        if (this.playerAccountSuccessHandler != null)
        {
            this.playerAccountSuccessHandler.removeAll();
            this.playerAccountSuccessHandler = null;
        }
        if (this.playerAccountFailureHandler != null)
        {
            this.playerAccountFailureHandler.removeAll();
            this.playerAccountFailureHandler = null;
        }
        if (this.playerAccountStfailureHandler != null)
        {
            this.playerAccountStfailureHandler.removeAll();
            this.playerAccountStfailureHandler = null;
        }
    }

    private void removeAvatarListeners()
    {
        if (this.avatarSuccessHandler != null)
        {
            this.avatarSuccessHandler.removeAll();
            this.avatarSuccessHandler = null;
        }
        if (this.avatarFailureHandler != null)
        {
            this.avatarFailureHandler.removeAll();
            this.avatarFailureHandler = null;
        }
        if (this.avatarStfailureHandler != null)
        {
            this.avatarStfailureHandler.removeAll();
            this.avatarStfailureHandler = null;
        }
    }

    private void removeUpdateDisplayNameListeners()
    {
        if (this.displayNameUpdatedSuccessHandler != null)
        {
            this.displayNameUpdatedSuccessHandler.removeAll();
            this.displayNameUpdatedSuccessHandler = null;
        }
        if (this.displayNameUpdatedFailureHandler != null)
        {
            this.displayNameUpdatedFailureHandler.removeAll();
            this.displayNameUpdatedFailureHandler = null;
        }
        if (this.displayNameUpdatedStFailureHandler != null)
        {
            this.displayNameUpdatedStFailureHandler.removeAll();
            this.displayNameUpdatedStFailureHandler = null;
        }
    }

    private void removeTrainingListeners()
    {
        if (this.trainingService != null)
        {
            // removeAll clears every listener on the service's result signal, not only
            // onTrainingResult.
            this.trainingService.resultSubmission.removeAll();
        }
    }

    private void removeTourListeners()
    {
        if (this.tourService != null)
        {
            // Also drops the tour selection handler, so a dispose during a selection leaves no
            // subscription behind.
            this.tourService.onTourSelected.remove(this.onTourSelected);
            this.tourService.onResultSubmit.remove(this.onTourResult);
            this.tourService.onResultSubmitTimeout.remove(this.onTourResult);
            this.tourService.onResultSubmitConflict.remove(this.onTourResult);
        }
    }

    private void removeLiveListeners()
    {
        if (this.liveService != null)
        {
            this.liveService.onResultSubmit.remove(this.onLiveResult);
            this.liveService.onResultSubmitTimeout.remove(this.onLiveResult);
            this.liveService.onResultSubmitConflict.remove(this.onLiveResult);
        }
    }

    private void syncWildCardAndTokenCount()
    {
        // Each count syncs only when its service exists and reports a pending change; otherwise
        // its flag is set at once.
        if (this.app.storeManager.wildCardService != null && this.app.storeManager.wildCardService.isSyncRequired)
        {
            this.app.storeManager.wildCardService.onWildCardSynced.add(this.onWildCardSynced);
            this.app.storeManager.wildCardService.SyncWildCard();
        }
        else
        {
            this.wildCardCountSynced = true;
        }
        if (this.app.storeManager.tokenService != null && this.app.storeManager.tokenService.isSyncRequired)
        {
            this.app.storeManager.tokenService.onTokenSynced.add(this.onTokenSynced);
            this.app.storeManager.tokenService.SyncToken();
        }
        else
        {
            this.tokenCountSynced = true;
        }
        // Completes the pass here if both counts were already synced and the other stages are
        // done.
        this.checkDataSynced();
    }

    private void onWildCardSynced(bool synced)
    {
        this.removeWildCardCountListener();
        // The flag takes the outcome. False also ends the pass, and the check that follows cannot
        // succeed while this flag is false.
        this.wildCardCountSynced = synced;
        if (!synced)
        {
            this.allDataSynced.dispatch(false);
        }
        this.checkDataSynced();
    }

    private void onTokenSynced(bool synced)
    {
        this.removeTokenCountListener();
        // Same handling as the wild card outcome, applied to the token count.
        this.tokenCountSynced = synced;
        if (!synced)
        {
            this.allDataSynced.dispatch(false);
        }
        this.checkDataSynced();
    }

    private void removeWildCardCountListener()
    {
        this.app.storeManager.wildCardService.onWildCardSynced.remove(this.onWildCardSynced);
    }

    private void removeTokenCountListener()
    {
        this.app.storeManager.tokenService.onTokenSynced.remove(this.onTokenSynced);
    }
}
