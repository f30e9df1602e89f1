/*
 * Asks the user in an OK/Continue dialog whether to switch from the signed-in player to another
 * player, otherPlayer, found for the chosen social service. show stores its arguments, attaches
 * the OK and cancel handlers, fills the message with both display names and opens the dialog. OK
 * signs in as the other player and finishes only when the logout status update arrives. Cancel
 * logs out of the social service and runs the optional cancel signal. Both paths remove the
 * handlers, dispatch dismissed and clear references. After either choice, conflictPopup is null,
 * so show cannot be called again.
 */
using System;
using UnityEngine;

[Serializable]
public class ConflictPopup
{
	public OkContinue conflictPopup;
	public App app;
	public STPlayer otherPlayer;
	public Signal0 cancelFunction;
	public SocialService selectedSocialService;
	
	readonly Signal0 _dismissed = new Signal0();
	public virtual Signal0 dismissed { get { return _dismissed; } }
	public ConflictPopup()
	{
		if (conflictPopup == null)
			conflictPopup = OkContinue.create(true, true);
	}
	
	public virtual void show( App app , STPlayer otherPlayer, Signal0 cancelFunction, SocialService selectedSocialService)
	{
		conflictPopup.ok.add(new Signal0.Slot(okButtonClicked));
		conflictPopup.cancel.add(new Signal0.Slot(cancelButtonClicked));
		this.app 				= app;
		this.otherPlayer 		= otherPlayer;
		this.cancelFunction 	= cancelFunction;
		this.selectedSocialService = selectedSocialService; 
		
		string messageOne = string.Empty;
		
		// An anonymous current player gets a different message template. Both templates go through
		// the same placeholder replacement below.
		if (app.storeManager.accountStore.retrievePlayer().isAnonymous)
			messageOne = StringsStore.Get("loginConflictAnonymous");
		else
			messageOne = StringsStore.Get("loginConflict");
		
		// "#player1" becomes the current player's display name and "#player2" the other player's.
		string message = messageOne.Replace("#player1", app.storeManager.accountStore.retrievePlayer().displayName);
		
		message = message.Replace("#player2",otherPlayer.displayName);
		
		string title = StringsStore.Get("signinConflictMessage");
		
		conflictPopup.show(title, message);
	}
	
	void okButtonClicked()
	{
		removeHandlers();
		// The handler is attached before signInAsAnotherPlayer so that a status update dispatched
		// during that call is not missed.
		app.onlogoutStatusUpdate.add(new Signal1.Slot(onLogoutStatusUpdated));
		app.signInAsAnotherPlayer(otherPlayer);
	}
	
	void onLogoutStatusUpdated(bool b)
	{
		// The handler removes itself, so it runs once per OK click.
		app.onlogoutStatusUpdate.remove(onLogoutStatusUpdated);
		
		// The player id is saved only when the status is true. A GarteNoService additionally gets
		// its post-login signal.
		if(b)
		{
			selectedSocialService.savePlayerId();
			if(selectedSocialService.GetType()== typeof(GarteNoService))
				app.storeManager.garteNoService.onPostLogin.dispatch();
		}
			
		// dismissed fires whether or not the switch succeeded.
		dismissed.dispatch();
		dispose();
	}

	void cancelButtonClicked()
	{
		removeHandlers();
		// Both the social service and cancelFunction may be null, and each is skipped when
		// missing.
		if(selectedSocialService != null)
			selectedSocialService.logout();
		if(cancelFunction != null)
			cancelFunction.dispatch();
		dismissed.dispatch();
		dispose();
	}

	void removeHandlers()
	{
		conflictPopup.ok.remove(okButtonClicked);
		conflictPopup.cancel.remove(cancelButtonClicked);
	}

	void dispose()
	{
		conflictPopup 	= null;
		app 			= null;
		otherPlayer 	= null;
	}
}
