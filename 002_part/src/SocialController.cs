/*
 * Connects the player to a chosen social service in two stages: log in if needed, then
 * authenticate. Results are reported through the onStart, onStop and onPostLogin signals.
 * socialServiceButtonClick dispatches onStop, then either calls login with onServiceLoginComplete
 * attached or goes straight to authenticate. Authentication ends in onAuthError, onAuthConflict or
 * onServiceAdded, and each of these detaches the three auth listeners. A conflict with a different
 * player opens one ConflictPopup at a time.
 */
using System;
using UnityEngine;

[Serializable]
public class SocialController
{
    /// <summary>
    /// Non-null while a conflict popup is open; conflictPopupDestroyed sets it back to null.
    /// </summary>
    private ConflictPopup conflictPopup = null;
    private STPlayer otherPlayer = null;
    private SocialService selectedService = null;

    private App app;

    public virtual void socialServiceButtonClick(SocialService selectedService, App app)
    {
        this.selectedService = selectedService;
        this.app = app;
        this.otherPlayer = null;
        // onStop is sent before any check, and each failure path below sends onStart.
        onStop.dispatch();
        if (selectedService == null)
        {
            app.messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
            onStart.dispatch();
            return;
        }
        try
        {
            if (!selectedService.isLoggedIn())
            {
                // GarteNo login shows its own screen, so instead of a wait indicator this
                // controller is disposed after that login succeeds.
                if (selectedService.GetType() == typeof(GarteNoService))
                    app.storeManager.garteNoService.onPostLogin.add(dispose); // register listener for the logged in success case
                else
                    app.showServerWaitIndicator();
                // login reports an int, which onServiceLoginComplete compares with the service's
                // loginSuccess, loginError and loginCancelled values.
                selectedService.onLogin.add(onServiceLoginComplete);
                selectedService.login();
            }
            else
            {
                // The service is already logged in, so it goes straight to authentication.
                selectedService.onAuthError.add(onAuthError);
                selectedService.onAuthConflict.add(onAuthConflict);
                selectedService.onServiceAdded.add(onServiceAdded);
                selectedService.authenticate();
                app.showServerWaitIndicator();
            }
        }
        catch (Exception e)
        {
            // A throw from login or authenticate is logged, reported as a fetch-friends error, and
            // followed by onStart.
            Debug.LogError(e);
            onStart.dispatch();
            app.messagePopup.show(StringsStore.Get("fetchFriendsError"));
        }
    }

    void onServiceLoginComplete(int result)
    {
        // The GarteNo login listener stays attached; dispose removes it.
        if (selectedService.GetType() != (typeof(GarteNoService)))
            selectedService.onLogin.remove(onServiceLoginComplete);
        // Success moves on to authentication. The wait indicator is shown for every service except
        // the store manager's garteNoService.
        if (result == selectedService.loginSuccess)
        {
            selectedService.onAuthError.add(onAuthError);
            selectedService.onAuthConflict.add(onAuthConflict);
            selectedService.onServiceAdded.add(onServiceAdded);
            selectedService.authenticate();
            if (selectedService != app.storeManager.garteNoService)
                app.showServerWaitIndicator();
        }
        else if (result == selectedService.loginError)
        {
            app.hideServerWaitIndicator();
            app.messagePopup.show(StringsStore.Get("loginFailedError"));
            onStart.dispatch();
        }
        else if (result == selectedService.loginCancelled)
        {
            app.hideServerWaitIndicator();
            onStart.dispatch();
        }
    }

    public virtual void onAuthError(String error)
    {
        selectedService.onAuthError.remove(onAuthError);
        selectedService.onAuthConflict.remove(onAuthConflict);
        selectedService.onServiceAdded.remove(onServiceAdded);
        app.hideServerWaitIndicator();
        app.messagePopup.show(error);
        onStart.dispatch();
    }

    public virtual void onAuthConflict(STPlayer otherPlayer)
    {
        // onStart is sent first, even when the conflict turns out to be the current player.
        onStart.dispatch();

        // A conflict with the player already signed in to the server counts as success and goes
        // through onServiceAdded(true).
        if (otherPlayer.playerId == Server.playerId)
        {
            onServiceAdded(true); // same player, already added
            return;
        }


        this.otherPlayer = otherPlayer;

        selectedService.onAuthError.remove(onAuthError);
        selectedService.onAuthConflict.remove(onAuthConflict);
        selectedService.onServiceAdded.remove(onServiceAdded);
        app.hideServerWaitIndicator();

        // Only one popup opens at a time; the popup receives onStart and the selected service.
        if (conflictPopup == null)
        { // open popup
            conflictPopup = new ConflictPopup();
            conflictPopup.dismissed.add(conflictPopupDestroyed);
            conflictPopup.show(app, otherPlayer, onStart, selectedService);
        }
    }

    void onServiceAdded(object obj)
    {
        selectedService.onAuthError.remove(onAuthError);
        selectedService.onAuthConflict.remove(onAuthConflict);
        selectedService.onServiceAdded.remove(onServiceAdded);

        // obj is either an STPlayer or a bool. An STPlayer or true continues to the account
        // update; false ends with an error and onStart.
        if (obj.GetType() == typeof(STPlayer))
        {
        }
        else if (!(bool)obj)
        {
            app.hideServerWaitIndicator();
            app.messagePopup.show(StringsStore.Get("serviceAddingFailedError"));
            onStart.dispatch();
            return;
        }

        // An anonymous stored player goes through markPlayerOfflineAnonymous, whose last argument
        // says whether the service is GarteNo. A non-anonymous player only gets its GarteNo status
        // set, and only for the GarteNo service.
        if (app.storeManager.accountStore.retrievePlayer().isAnonymous) // Check persistent player is anonymous
            app.storeManager.accountStore.markPlayerOfflineAnonymous(false, false, selectedService.GetType() == typeof(GarteNoService));
        else if (selectedService.GetType() == typeof(GarteNoService))
            app.storeManager.accountStore.updatePlayerGarteNoStatus(true);

        // Listeners receive the service and the raw result object.
        onPostLogin.dispatch(selectedService, obj);

    }

    public virtual void returnFromBackground()
    {
        if (app && app.storeManager != null && selectedService == app.storeManager.googlePlayService && app.storeManager.googlePlayService.loginStatus != selectedService.loginSuccess)
        {
        }
    }

    void removeLoader()
    {
        if (selectedService == app.storeManager.googlePlayService && app.storeManager.googlePlayService.loginStatus != selectedService.loginSuccess)
            selectedService.onLogin.dispatch(app.storeManager.googlePlayService.loginStatus);
    }

    public virtual void dispose()
	{
        // Also runs as the GarteNo onPostLogin listener, so it first removes itself from that
        // signal.
        if(app) app.storeManager.garteNoService.onPostLogin.remove(dispose);
        if (selectedService != null)
        {
            selectedService.onLogin.remove(onServiceLoginComplete);
            selectedService.onAuthError.remove(onAuthError);
            selectedService.onAuthConflict.remove(onAuthConflict);
            selectedService.onServiceAdded.remove(onServiceAdded);
        }
        // Drops every outside subscriber of the three public signals, along with the service and
        // popup listeners.
        onPostLogin.removeAll();
        onStart.removeAll();
        onStop.removeAll();
		selectedService = null;
        if(conflictPopup != null) conflictPopup.dismissed.remove(conflictPopupDestroyed);
        conflictPopup = null;
        app = null;
	}

    /// <summary>
    /// Runs when the popup is dismissed, so a later conflict can open a new popup.
    /// </summary>
    void conflictPopupDestroyed()
    {
        conflictPopup.dismissed.remove(conflictPopupDestroyed);
        conflictPopup = null;
    }

    /// <summary>
    /// The setters can replace a signal; dispose empties whichever instance is current at that
    /// time.
    /// </summary>
    private Signal<SocialService, object> _postLoginHandler = new Signal<SocialService, object>();
    public virtual Signal<SocialService, object> onPostLogin { get { return _postLoginHandler; } set { _postLoginHandler = value; } }

    private Signal _start = new Signal();
    public virtual Signal onStart { get { return _start; } set { _start = value; } }

    private Signal _stop = new Signal();
    public virtual Signal onStop { get { return _stop; } set { _stop = value; } }
}
