/*
 * Runs the logout button of an account panel. prepare shows the upper-cased player name, sets the
 * icon and keeps it in step with network availability. A click detaches the button, then either
 * reports the offline state, signs an anonymous player out at once, or asks for confirmation in a
 * reused OkContinue popup whose answers re-attach the button. OnDestroy drops the network
 * subscription.
 */
using UnityEngine;
using System;
using Boo.Lang.Runtime;
[Serializable]
public class LogoutHandler : MonoBehaviour
{
    OkContinue confirmationPopup;
    public tk2dUIItem logoutButton;
    public TextMesh playerName;
    public tk2dSprite logoutButtonIcon;
    PlayerAccount playerAccount;
    App app;

    public virtual void prepare(App app, PlayerAccount playerAccount)
    {
        this.app = app;
        this.playerAccount = playerAccount;
        playerName.text = playerAccount.displayName.ToUpper();
        updateIcon( NetAvailabiltyService.isAvailable );
        NetAvailabiltyService.netAvailable.add((Action<bool>)updateIcon);
    }

    public virtual void start() { logoutButton.OnClick += logout; }

    public virtual void stop() { logoutButton.OnClick -= logout; }

    public virtual void logout()
    {
        // Detaching first blocks repeated taps while a message or popup is open. Every path except
        // an immediate sign-out re-attaches the button.
        stop();

        if (!NetAvailabiltyService.isAvailable)
        {
            updateIcon(false);
            app.messagePopup.show(StringsStore.Get("logoutError1"));
            app.netAvailabiltyService.checkIsNetworkReachable();
            start();

            return;
        }

        if (playerAccount.isAnonymous)
            app.signOut();
        else
            showLogoutConfirmationPopup();
    }

    void showLogoutConfirmationPopup()
    {
        // The popup is built once and reused. A background touch is treated as cancel, so the
        // button is re-attached however the popup closes.
        if (confirmationPopup == null)
        {
            confirmationPopup = OkContinue.create();
            confirmationPopup.ok.add(okButtonClicked);
            confirmationPopup.cancel.add(cancelButtonClicked);
            confirmationPopup.backgroundTouched.add(cancelButtonClicked);
        }

        var title = StringsStore.Get("logoutTitle");
        var message = StringsStore.Get("logoutMessage");
        var confirmButtonTitle = StringsStore.Get("yes");
        var cancelButtonTitle = StringsStore.Get("no");
        confirmationPopup.show(title, message, confirmButtonTitle, cancelButtonTitle);
    }

    void okButtonClicked()
    {
        start();
        app.signOut();
    }

    void cancelButtonClicked()
    {
        start();
    }

    public virtual void updateIcon(bool netAvailble)
    {
        updateIcon(netAvailble, playerAccount.isAnonymous);
    }

    /// <summary>
    /// Offline takes priority over the account type: offline always shows the offline icon, while
    /// online shows login for anonymous players and logout for everyone else.
    /// </summary>
    public virtual void updateIcon(bool netAvailable, bool anonymous)
    {
        if (netAvailable)
            if (anonymous)
            logoutButtonIcon.SetSprite("50_login");
        else
            logoutButtonIcon.SetSprite("50_logout");
        else
            logoutButtonIcon.SetSprite("50_offline");
    }

    public virtual void OnDestroy()
    {
        // The subscription is only removed when prepare has set app, and app is then cleared.
        if ((bool)app){
            NetAvailabiltyService.netAvailable.remove((Action<bool>)updateIcon);
            app = null;
        }
    }

}
