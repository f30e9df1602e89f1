/*
 * Runs the email sign-in screen. prepare finds three buttons and two inputs by name. start and
 * stop attach and detach their click handlers. The create-account and forgot-password buttons swap
 * to other views. The sign-in button shows a wait indicator, builds three signals and passes them
 * to the server login call, and exactly one of the three callbacks is expected to answer. Every
 * callback hides the indicator and removes the listeners. Going back dispatches the service's
 * onPostLogin signal before popping the view, as a successful login does.
 */
using UnityEngine;
using System;


[Serializable]
public class GartenologinController : ViewContainer {
	private tk2dUIItem signInBtn;
	private tk2dUIItem createAccountBtn;
	private tk2dUIItem forgotPasswordBtn;
	private tk2dUITextInput emailInput;
	private tk2dUITextInput passwordInput;
	
	//Signal callbacks
	private Signal1 successHandler;
	private Signal1 failure;
	private Signal1 stfailure;
	private Server garteNoService;
	
	public override void prepare() {
		base.prepare( );
		signInBtn = GameObject.Find( "SignInButton" ).GetComponent< tk2dUIItem >();
		forgotPasswordBtn = GameObject.Find( "ForgotPasswordButton" ).GetComponent< tk2dUIItem >();
		createAccountBtn = GameObject.Find( "CreateAccountButton" ).GetComponent< tk2dUIItem >();
		
		emailInput = GameObject.Find( "EmailInput" ).GetComponent< tk2dUITextInput >();
		passwordInput = GameObject.Find( "PasswordInput" ).GetComponent< tk2dUITextInput >();
		
		emailInput.emptyDisplayText = StringsStore.Get("email");
		passwordInput.emptyDisplayText = StringsStore.Get("password");
		
		
	}

	/// <summary>
	/// Unlike the create-account screen there are no null checks, so prepare must have found all
	/// three buttons.
	/// </summary>
	public override void start() {
		base.start( );
		signInBtn.OnClick += OnLoginButtonClick;
		createAccountBtn.OnClick += OnCreateAccountBtnClick;
		forgotPasswordBtn.OnClick += OnForgotPasswordBtnClick;
	}

	public override void stop() {
		signInBtn.OnClick -= OnLoginButtonClick;
		createAccountBtn.OnClick -= OnCreateAccountBtnClick;
		forgotPasswordBtn.OnClick -= OnForgotPasswordBtnClick;
		base.stop( );
	}
	
	public override void dispose() {
		base.dispose();
	}
	
	public override void handleBackButton() {
		app.storeManager.garteNoService.onPostLogin.dispatch();
		app.popView();
	}	
	
	public virtual void OnCreateAccountBtnClick() {
		app.replaceView("GartenoCreateAccount");
	}
	
	public virtual void OnForgotPasswordBtnClick() {
		app.replaceView("ResetPasswordScene");
	}

	
	/// <summary>
	/// The buttons stay attached while the request is pending, and each click replaces the three
	/// signal fields.
	/// </summary>
	public virtual void OnLoginButtonClick() {
		app.showServerWaitIndicator();
		var email = emailInput.Text;
		var password = passwordInput.Text;
		successHandler = new Signal1( typeof(PlayerConfig) );
		failure = new Signal1( typeof(string) );
		// Typed as System.Object because onLoginFailed is given either an STPlayer or a string.
		stfailure = new Signal1( typeof(System.Object) );
		successHandler.add( onLoginSuccess );
		failure.add( onLoginError );
		stfailure.add( onLoginFailed );
		
		Server.sendStickTennisLogin(email, password, successHandler, failure, stfailure);
	}
	
	public virtual void onLoginSuccess(System.Object obj) {
		app.storeManager.garteNoService.onPostLogin.dispatch();
		app.hideServerWaitIndicator();
		// The first two calls above still use the previous app reference; everything after this
		// uses App.Instance().
		app = App.Instance();
		// Same player handling as in account creation. No stored player or an empty id signs in
		// with true. A different id signs in with false. The same id only saves.
		if(obj.GetType() == typeof(STPlayer)){
			STPlayer player = obj as STPlayer;
			GAManager.logLoginEvent("Gartenologin", app.storeManager.garteNoService.name, player.playerId);
			FlurryManager.setUserID(player.playerId);
			STPlayer existingPlayer = app.storeManager.accountStore.retrievePlayer();
			if(existingPlayer == null || string.IsNullOrEmpty(existingPlayer.playerId))
				app.signInCompletedSuccessfully(player, true);
			else {
				if(existingPlayer.playerId != player.playerId) 
					app.signInCompletedSuccessfully(player, false);
				else 
					app.storeManager.accountStore.savePlayer(player);
				app.replaceView(app.getPostSignInView()); // replace active view to reflect user session changes
			}
		}else{
			GAManager.logLoginEvent("Gartenologin",app.storeManager.garteNoService.name,null);
			// When the result is not a player, the typed email is recorded on the service and its
			// onLoginSuccess runs before the post-sign-in view is shown.
			app.storeManager.garteNoService.loginEmail = emailInput.Text;
			app.storeManager.garteNoService.onLoginSuccess();
			app.replaceView(app.getPostSignInView());
		}
		// Runs for both branches, passing whatever loginSuccess value the service now holds.
		app.storeManager.garteNoService.logLogin(app.storeManager.garteNoService.loginSuccess);

		removeListeners();
	}
	
	public virtual void onLoginError(string error) {
		app.hideServerWaitIndicator();
		app.messagePopup.show( error );
		Debug.LogError(error);
		removeListeners();

	}

	public virtual void onLoginFailed(System.Object error) {
		app.hideServerWaitIndicator();
		string msg = null;
		// The email is stored for both failure kinds so the service's conflict and error handlers
		// can use it.
		app.storeManager.garteNoService.loginEmail = emailInput.Text;
		
		// A conflicting STPlayer goes to stickTennisLoginConflict with no popup here. A string is
		// reported to serverError and shown. Any other type only removes the listeners.
		if(error.GetType() == typeof(STPlayer)){
			STPlayer player = error as STPlayer;			
			app.storeManager.garteNoService.stickTennisLoginConflict(player);
			msg = "This players conflicts with "+player.playerId.ToString();
		}else if(error.GetType() == typeof(string)){
			msg = error as string;
			app.storeManager.garteNoService.serverError(msg);
			app.messagePopup.show(msg);
		}
		removeListeners();		
	}


	void removeListeners() {
		successHandler.remove(onLoginSuccess);
		failure.remove(onLoginError);
		stfailure.remove(onLoginFailed);
	}
}
