/*
 * Drives the app's account flows end to end: each test launches the app on a data folder, clicks
 * views and types into their inputs, then waits with runUntil. runUntil steps frames until a
 * condition holds, or fails naming the awaited state, the current view and any host exceptions.
 * The player is read from the account store after each step, and Server.playerId shows whom the
 * server takes as signed in. Tests that set GAME_SOCIAL_USER clear it in finally, because the
 * variable is process-wide and would otherwise reach a later test in the Engine collection.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;
using static GameTest;
using Object = UnityEngine.Object;

/// <summary>
/// The account jobs from the start program's scene 0 against the server stand-in: the GarteNo e-mail
/// account, social sign-in and its conflicts, sign out and forced logout. Clicks are the
/// views' own tk2dUIItem handlers; the social stand-ins sign in the GAME_SOCIAL_USER identity.
/// </summary>
[Collection("Engine")]
public class LoginJobTests
{
	/// <summary>
	/// Read when a social sign-in runs, in the form "id:name": with "g42:Gus Gee" the stored
	/// gpgLoginId becomes g42, and "fb7:Fay Bee" gives the display name Fay Bee.
	/// </summary>
	const string SocialUser = "GAME_SOCIAL_USER";

	/// <summary>
	/// Read through App.Instance() on every call, so after a relaunch it reflects the new app's
	/// store rather than a player captured earlier.
	/// </summary>
	static PlayerAccount player()
	{
		return App.Instance().storeManager.accountStore.retrievePlayer();
	}

	// Steps frames (the server answers on its own thread) until the condition holds.
	static void runUntil(Func<bool> done, string what)
	{
		if (RunUntil(done, 3000)) return;
		// On failure the message joins every host exception with " | ", so a stalled flow shows
		// what went wrong on the way.
		throw new Exception("not reached: " + what + " (view " + View() + ") " + string.Join(" | ", Host.Exceptions));
	}

	static void runUntilView(string name)
	{
		// The absent Splash is also required, so a view name reached while a splash still covers
		// it does not count yet.
		runUntil(() => View() == name && !Object.FindObjectOfType<Splash>(), name);
	}

	// The view shown anew (its level loaded again) after the current one.
	static void runUntilNewView(string name)
	{
		// The condition needs a different container instance, so when the named view is already
		// current (sign-out from TourSelectionMenu back to TourSelectionMenu) the wait lasts until
		// it is loaded again instead of passing at once.
		ViewContainer current = App.Instance().currentView;
		runUntil(() => View() == name && App.Instance().currentView != current, "new " + name);
	}

	/// <summary>
	/// A fixed number of frames, used before asserting that something did not appear, so a late
	/// popup has had time to show.
	/// </summary>
	static void run(int frames)
	{
		for (int frame = 0; frame < frames; frame++)
		{
			Host.Step();
			// The short sleep lets the server's own thread answer between frames.
			Thread.Sleep(1);
		}
	}

	// Launches the app on the data folder (a new install when null) with the server stand-in; returns the folder.
	static string launch(string data, string firstView)
	{
		// Null means a fresh folder, which is a new install; passing back an earlier return value
		// relaunches over the same saved data.
		if (data == null) data = GameTest.NewDataFolder();
		LaunchOnline(data);
		runUntilView(firstView);
		return data;
	}

	static void type(string input, string text)
	{
		GameObject.Find(input).GetComponent<tk2dUITextInput>().Text = text;
	}

	// An OkContinue popup once its buttons listen (after its show).
	static OkContinue popup()
	{
		OkContinue found = null;
		// The assignment inside the lambda keeps the popup found. Waiting for OkButton's OnClick
		// to be set keeps callers from invoking a null delegate on a popup that is still showing.
		runUntil(() => (found = Object.FindObjectOfType<OkContinue>()) && found.transform.Find("OkButton").GetComponent<tk2dUIItem>().OnClick != null, "popup");
		return found;
	}

	// From tour selection: existing user, GarteNo, create account.
	static void createEmailAccount(string email, string password)
	{
		Click("ExistingUserButton");
		runUntilView("AnonymousLogin");
		Click("GarteNoButton");
		runUntilView("Gartenologin");
		Click("CreateAccountButton");
		runUntilView("GartenoCreateAccount");
		type("EmailInput", email);
		type("PasswordInput", password);
		// The same button name, now in GartenoCreateAccount, submits the form; success returns to
		// TourSelectionMenu.
		Click("CreateAccountButton");
		runUntilView("TourSelectionMenu");
	}

	[Fact]
	public void EmailAccountIsCreatedThenItsPasswordResetAndSignedInOnAnotherDevice()
	{
		launch(null, "TourSelectionMenu");
		createEmailAccount("ann@example.org", "secret");
		string annId = player().playerId;
		Assert.False(string.IsNullOrEmpty(annId));
		Assert.True(player().isGarteNoAccount);
		Assert.False(player().isAnonymous);

		// A second new install, so the account can only be found again through the server.
		launch(null, "TourSelectionMenu");
		Click("ExistingUserButton");
		runUntilView("AnonymousLogin");
		Click("GarteNoButton");
		runUntilView("Gartenologin");
		Click("ForgotPasswordButton");
		runUntilView("ResetPasswordScene");
		type("EmailInput", "ann@example.org");
		Click("ResetPasswordButton");
		ResetPasswordConfirmation sent = null;
		runUntil(() => (sent = Object.FindObjectOfType<ResetPasswordConfirmation>()) && sent.okButton.OnClick != null, "reset confirmation");
		// A message other than tryAgainError shows the reset request was accepted.
		Assert.NotEqual(StringsStore.Get("tryAgainError"), sent.message.text);
		sent.okButton.OnClick();
		runUntilView("AnonymousLogin");

		Click("GarteNoButton");
		runUntilView("Gartenologin");
		type("EmailInput", "ann@example.org");
		type("PasswordInput", "wrong");
		Click("SignInButton");
		runUntil(() => Text(App.Instance().messagePopup, "Message") == "Invalid login or password.", "wrong password message");
		Assert.Equal("Gartenologin", View());
		// The rejected sign-in leaves the view in place and no player id stored.
		Assert.True(string.IsNullOrEmpty(player().playerId));

		type("PasswordInput", "secret");
		Click("SignInButton");
		runUntil(() => player().playerId == annId, "signed in");
		runUntilView("TourSelectionMenu");
		Assert.True(player().isGarteNoAccount);
		Assert.Equal(annId, Server.playerId);
	}

	[Fact]
	public void FacebookIdentityOfAnotherPlayerIsAConflictWhoseOkSignsInAsThatPlayer()
	{
		try
		{
			// Cleared first, so the first Facebook attempt has no identity and fails.
			Environment.SetEnvironmentVariable(SocialUser, null);
			string data = launch(null, "TourSelectionMenu");
			// With no identity the Facebook login fails, and the next start does not take the player as logged in to it.
			Click("ExistingUserButton");
			runUntilView("AnonymousLogin");
			Click("FacebookButton");
			runUntil(() => Text(App.Instance().messagePopup, "Message") == StringsStore.Get("loginFailedError"), "login failed message");
			launch(data, "TourSelectionMenu");
			// Set only after the relaunch, so startup sees no identity; the assertion below checks
			// that the failed attempt left no Facebook login behind.
			Environment.SetEnvironmentVariable(SocialUser, "fb7:Fay Bee");
			Click("ExistingUserButton");
			runUntilView("AnonymousLogin");
			Assert.False(App.Instance().storeManager.facebookService.isLoggedIn());
			Click("FacebookButton");
			runUntilView("TourSelectionMenu");
			string fayId = player().playerId;
			Assert.False(string.IsNullOrEmpty(fayId));
			Assert.False(player().isAnonymous);
			Assert.Equal("Fay Bee", player().displayName);

			// A guest on another device, who signs in from the logout button's anonymous path.
			Environment.SetEnvironmentVariable(SocialUser, null);
			launch(null, "TourSelectionMenu");
			Click("MenButton");
			runUntilView("TutorialView");
			string guestId = player().playerId;
			Assert.True(player().isAnonymous);
			Assert.False(string.IsNullOrEmpty(guestId));
			Assert.NotEqual(fayId, guestId);
			// Signing out the guest leads to AnonymousLogin, where the social buttons are offered.
			App.Instance().signOut();
			runUntilView("AnonymousLogin");

			Environment.SetEnvironmentVariable(SocialUser, "fb7:Fay Bee");
			Click("FacebookButton");
			OkContinue conflict = popup();
			Assert.Equal(StringsStore.Get("signinConflictMessage"), Text(conflict, "Title"));
			// The guest is told of the conflict in the guest's words.
			Assert.Equal(StringsStore.Get("loginConflictAnonymous"), Text(conflict, "Message"));
			// Until the conflict is confirmed, the guest stays the local player.
			Assert.Equal(guestId, player().playerId);
			conflict.transform.Find("OkButton").GetComponent<tk2dUIItem>().OnClick();
			runUntil(() => player().playerId == fayId, "signed in as the other player");
			runUntilView("TourSelectionMenu");
			Assert.Equal(fayId, Server.playerId);
			Assert.False(player().isAnonymous);
			Assert.Null(player().avatar);
		}
		finally
		{
			Environment.SetEnvironmentVariable(SocialUser, null);
		}
	}

	[Fact]
	public void GoogleSignInIsCheckedAtTheNextStartAndAnotherIdentityOffersLogout()
	{
		try
		{
			Environment.SetEnvironmentVariable(SocialUser, null);
			string data = launch(null, "TourSelectionMenu");
			// Set after launch, so only the Google click sees the identity.
			Environment.SetEnvironmentVariable(SocialUser, "g42:Gus Gee");
			Click("ExistingUserButton");
			runUntilView("AnonymousLogin");
			Click("GooglePlusButton");
			runUntilView("TourSelectionMenu");
			string gusId = player().playerId;
			Assert.False(player().isAnonymous);
			Assert.Equal("g42", App.Instance().storeManager.settingsStore.retrieveString("gpgLoginId"));

			launch(data, "TourSelectionMenu");
			// Relaunch with the same identity: auto-login completes, and after 30 more frames no
			// conflict or force-logout popup has appeared.
			runUntil(() => App.Instance().storeManager.googlePlayService.isLoggedIn(), "auto-login");
			run(30);
			Assert.Null(Object.FindObjectOfType<OkContinue>());
			Assert.Null(Object.FindObjectOfType<ForceLogoutPopup>());
			Assert.Equal(gusId, player().playerId);

			// An identity whose id (g99) differs from the stored g42 makes the next start raise
			// the auto-login conflict.
			Environment.SetEnvironmentVariable(SocialUser, "g99:Other");
			launch(data, "TourSelectionMenu");
			OkContinue conflict = popup();
			Assert.Equal(string.Format(StringsStore.Get("autoLoginConflictTitle"), "Google Plus"), Text(conflict, "Title"));
			// Cancel takes the logout path, leaving an anonymous player, an empty server id and
			// the stored Google id cleared.
			conflict.transform.Find("CancelButton").GetComponent<tk2dUIItem>().OnClick();
			runUntilNewView("TourSelectionMenu");
			Assert.True(player().isAnonymous);
			Assert.Equal(string.Empty, Server.playerId);
			Assert.True(string.IsNullOrEmpty(App.Instance().storeManager.settingsStore.retrieveString("gpgLoginId")));
		}
		finally
		{
			Environment.SetEnvironmentVariable(SocialUser, null);
		}
	}

	// The main menu's logout, confirmed, signs out; the next start is a new install's.
	[Fact]
	public void SignOutFlushesTheAccountBackToTourSelection()
	{
		string data = launch(null, "TourSelectionMenu");
		createEmailAccount("sam@example.org", "pw");
		Assert.False(string.IsNullOrEmpty(Server.playerId));

		App.Instance().pushView("MainMenu");
		MainMenu menu = Started<MainMenu>("MainMenu");
		Assert.Equal(player().displayName.ToUpper(), menu.logoutHandler.playerName.text);
		menu.logoutHandler.logoutButton.OnClick();
		// A tap on the confirmation's background cancels it, once.
		OkContinue confirmation = popup();
		int backgroundTaps = 0;
		// Subscribed before the tap, so the count shows that the handler fired once.
		confirmation.backgroundTouched.add(() => backgroundTaps++);
		confirmation.transform.Find("blockingArea").GetComponent<tk2dUIItem>().OnClick();
		Assert.Equal(1, backgroundTaps);
		// Waits until the hidden popup drops its OK handler; otherwise popup() could return this
		// same closing popup.
		runUntil(() => confirmation.transform.Find("OkButton").GetComponent<tk2dUIItem>().OnClick == null, "confirmation hidden");
		menu.logoutHandler.logoutButton.OnClick();
		popup().transform.Find("OkButton").GetComponent<tk2dUIItem>().OnClick();
		runUntilNewView("TourSelectionMenu");
		Assert.True(player().isAnonymous);
		Assert.False(player().isGarteNoAccount);
		Assert.Equal(string.Empty, Server.playerId);
		// The ExistingUserButton shows the tour selection as a new install sees it.
		Assert.True(GameObject.Find("ExistingUserButton").activeSelf);

		launch(data, "TourSelectionMenu");
		run(30);
		Assert.Null(Object.FindObjectOfType<ForceLogoutPopup>());
		// Neither a forced logout nor a kept player id after the relaunch, so the sign-out left no
		// saved account behind.
		Assert.True(string.IsNullOrEmpty(player().playerId));
	}

	[Fact]
	public void SavedDataThatDoesNotDecryptForcesALogoutAtStart()
	{
		string data = launch(null, "TourSelectionMenu");
		createEmailAccount("fred@example.org", "pw");
		string fredId = player().playerId;

		// The next start keeps the signed-in player.
		launch(data, "TourSelectionMenu");
		Assert.Null(Object.FindObjectOfType<ForceLogoutPopup>());
		Assert.Equal(fredId, player().playerId);

		// A purchase row written under another player's key, as in saved data copied from another install.
		GameTest.Restart(data);
		// EncryptString uses the key for the player id set here, so both the id and the value are
		// written under another player's key.
		EncryptionHelper.SetPlayerId("another-player");
		using (Microsoft.Data.Sqlite.SqliteConnection db = new Microsoft.Data.Sqlite.SqliteConnection("Data Source=" + Path.Combine(data, "db", "data.db")))
		{
			db.Open();
			Microsoft.Data.Sqlite.SqliteCommand insert = db.CreateCommand();
			// REPLACE INTO is SQLite's insert that overwrites a row whose key already exists.
			insert.CommandText = "REPLACE INTO data (id, value) VALUES ($id, $value)";
			insert.Parameters.AddWithValue("$id", EncryptionHelper.EncryptString("purchased"));
			insert.Parameters.AddWithValue("$value", EncryptionHelper.EncryptString("3"));
			insert.ExecuteNonQuery();
		}
		// Releases the pooled connection to the file before the app opens the database itself.
		Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
		// Resets the helper's player id, so the key used for the write is not left in place when
		// the app starts.
		EncryptionHelper.SetPlayerId(string.Empty);
		GameTest.Online();
		// Started directly rather than through launch, since launch waits for TourSelectionMenu,
		// which the forced logout comes before.
		Scene0.Create();
		ForceLogoutPopup forced = null;
		runUntil(() => (forced = Object.FindObjectOfType<ForceLogoutPopup>()) != null, "force logout popup");
		forced.okButton.OnUp();
		runUntilView("TourSelectionMenu");
		Assert.True(string.IsNullOrEmpty(player().playerId));
		// The forced logout clears the local player and the server's session alike.
		Assert.Equal(string.Empty, Server.playerId);
	}
}
