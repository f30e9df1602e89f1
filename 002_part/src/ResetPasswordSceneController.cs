/*
 * Drives the password-reset screen. prepare finds the email field and reset button in the scene,
 * and start and stop attach and detach the click handler. A click sends the typed text to
 * Server.resetPassword along with three new signals. The success signal and both failure signals
 * end in emailSent, which shows the confirmation popup once and then detaches those listeners.
 */
using System;
using UnityEngine;

[Serializable]
public class ResetPasswordSceneController : ViewContainer
{
    public tk2dUITextInput username;
    public tk2dUIItem resetPassword;
    public ResetPasswordConfirmation confirmatonMessage;
    public Signal<bool> success;
    public Signal<string> failure;
    public Signal<string> stFailure;

    public override void prepare()
    {
        base.prepare();

        username = GameObject.Find("EmailInput").GetComponent<tk2dUITextInput>();
        resetPassword = GameObject.Find("ResetPasswordButton").GetComponent<tk2dUIItem>();

        username.emptyDisplayText = StringsStore.Get("emailOrUsername");
        // Copies the localized placeholder into the label as well, so an empty field shows it.
        username.emptyDisplayLabel.text = username.emptyDisplayText;
    }

    public override void start()
    {
        base.start();
        resetPassword.OnClick += resetPasswordClicked;
    }

    public override void stop()
    {
        resetPassword.OnClick -= resetPasswordClicked;
        base.stop();
    }

    public override void handleBackButton()
    {
        app.replaceView("Gartenologin");
    }

    public virtual void resetPasswordClicked()
    {
        // Unhooks the click handler before the request, so further taps do nothing while it is
        // pending; nothing in this class re-attaches it.
        stop();
        // Each request gets new signals. success carries the server's bool, and both failure
        // signals route to emailSentError, which treats them as a false result.
        success = new Signal<bool>();
        failure = new Signal<string>();
        stFailure = new Signal<string>();
        success.add(emailSent);
        failure.add(emailSentError);
        stFailure.add(emailSentError);
        Server.resetPassword(username.Text, success, failure, stFailure);
    }

    void removeListeners()
    {
        if (success != null) success.remove(emailSent);
        if (failure != null) failure.remove(emailSentError);
        if (stFailure != null) stFailure.remove(emailSentError);
    }

    public virtual void backToGarteNoSignIn()
    {
        app.popView();
    }

    public virtual void emailSent(bool sent)
    {
        // The null check means the popup is built only once, but a repeated callback still reaches
        // removeListeners.
        if (confirmatonMessage == null)
        {
            confirmatonMessage = ResetPasswordConfirmation.create();
            // A false result swaps in the try-again text; true keeps the popup's own message.
            if (!sent)
                confirmatonMessage.message.text = StringsStore.Get("tryAgainError");
            FadeTransition trans = confirmatonMessage.gameObject.AddComponent<FadeTransition>();
            StartCoroutine(trans.transit(0, 1, 0.15f, false));
            // The popup's OK button pops this view off the app's view stack.
            confirmatonMessage.okButton.OnClick += backToGarteNoSignIn;
            confirmatonMessage.transform.localPosition = new Vector3(confirmatonMessage.transform.localPosition.x,
                confirmatonMessage.transform.localPosition.y, -5);
        }
        removeListeners();
    }

    public virtual void emailSentError(String error)
    {
        emailSent(false);
    }

    public override void dispose()
    {
        base.dispose();

        if (success != null) success = null;
        if (failure != null) failure = null;
        if (stFailure != null) stFailure = null;
    }
}
