/*
 * Runs the create-account screen: it collects an email and password, asks the server to create the
 * account and sends the player on according to the result. prepare finds the scene objects by name
 * and sets the placeholder text. start and stop attach and detach the button handler. A click
 * builds three fresh signals, passes them to the server call, turns off the button and shows a
 * wait indicator. Whichever callback fires hides the indicator and drops its listeners. The two
 * failure callbacks call start again so the button works once more.
 */
using UnityEngine;
using System;
using Boo.Lang;

[Serializable]
public class GartenoCreateAccountController : ViewContainer {
	private tk2dUIItem createAccountBtn;
	private tk2dUITextInput emailInput;
	private tk2dUITextInput passwordInput;
	
	//Signal callbacks
	private Signal1 successHandler;
	private Signal1 failure;
	private Signal1 stfailure;
	
	public override void prepare() {
		base.prepare( );
		// GameObject.Find returns null when no active object has that name, so GetComponent would
		// then throw; the scene must be loaded before prepare runs.
		createAccountBtn = GameObject.Find( "CreateAccountButton" ).GetComponent< tk2dUIItem >();

		emailInput = GameObject.Find( "EmailInput" ).GetComponent< tk2dUITextInput >();
		passwordInput = GameObject.Find( "PasswordInput" ).GetComponent< tk2dUITextInput >();

		emailInput.emptyDisplayText = StringsStore.Get("email");
		passwordInput.emptyDisplayText = StringsStore.Get("password");
	}

	public override void start() {
		base.start( );
		// Uses Unity's object truth test, so a missing or destroyed button is skipped rather than
		// throwing.
		if( createAccountBtn ) createAccountBtn.OnClick+= onCreateAccountBtnClick;
	}

	public override void stop() {
		if( createAccountBtn ) createAccountBtn.OnClick-= onCreateAccountBtnClick;		
		base.stop( );
	}

	public override void dispose() {
		base.dispose();
	}

	public override void handleBackButton() {
		app.replaceView( "Gartenologin" );
	}
	
	public virtual void onCreateAccountBtnClick() {
		var email = emailInput.Text;
		var password = passwordInput.Text;
		// New signals are built on every click, and removeListeners later reads these same fields.
		successHandler = new Signal1( typeof(PlayerConfig) );
		successHandler.add( onCreateAccountSuccess );
		failure = new Signal1( typeof(string) );
		failure.add( onCreateAccountError );
		stfailure = new Signal1( typeof(string) );
		stfailure.add( onCreateAccountFailed );
		
		Server.createStickTennisAccount(email, password, successHandler, failure, stfailure);
		// Detaching the click handler here stops a second tap from sending another request while
		// the server call is pending; the error paths call start to attach it again.
		stop();
		app.showServerWaitIndicator();
	}
	
	public virtual void onCreateAccountSuccess(System.Object obj) {
		app.hideServerWaitIndicator();
		app.storeManager.garteNoService.onPostLogin.dispatch();
		// This is an exact type match, so a null obj throws here and a subclass of STPlayer goes
		// to the else branch.
		if(obj.GetType() == typeof(STPlayer))
		{
			STPlayer player = obj as STPlayer;
			FlurryManager.setUserID(player.playerId);
			GAManager.logLoginEvent("GarteNoCreateAccount", app.storeManager.garteNoService.name, player.playerId);
			STPlayer existingPlayer = app.storeManager.accountStore.retrievePlayer();
			// No stored player or an empty id signs in with true. A different id signs in with
			// false. The same id only saves the new data. Only the last two cases replace the view
			// in this branch.
			if(existingPlayer == null || string.IsNullOrEmpty(existingPlayer.playerId))
				app.signInCompletedSuccessfully(player, true);
			else 
			{
				if(existingPlayer.playerId != player.playerId) 
					app.signInCompletedSuccessfully(player, false);
				else 
					app.storeManager.accountStore.savePlayer(player);
				app.replaceView( app.getPostSignInView() );
			}
		}
		else
		{
			GAManager.logLoginEvent("GarteNoCreateAccount", app.storeManager.garteNoService.name, null);	
			// Unlike the branch above, this assumes retrievePlayer returns a player.
			if( app.storeManager.accountStore.retrievePlayer().isAnonymous )
				app.storeManager.accountStore.markPlayerOfflineAnonymous(false, false, true);
			app.replaceView( app.getPostSignInView() );
		}
		removeListeners();
		
		FlurryManager.logEvent("Created_GarteNo_account");
	}
	
	public virtual void onCreateAccountError(object error) {
		app.hideServerWaitIndicator();
		start();
		app.messagePopup.show( error.ToString() );
		removeListeners();
	}
	
	public virtual void onCreateAccountFailed(string error) {	
		app.hideServerWaitIndicator();
		start();
		app.messagePopup.show(StringsStore.Get("ssAccountCreationError")+ " " + error );
		removeListeners();
	}
	
	/// <summary>
	/// Called only from the three callbacks, after onCreateAccountBtnClick has filled the signal
	/// fields.
	/// </summary>
	void removeListeners() {
		successHandler.remove(onCreateAccountSuccess);
		failure.remove(onCreateAccountError);
		stfailure.remove(onCreateAccountFailed);
	}
	
}
