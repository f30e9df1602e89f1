/*
 * Plays an end-of-match sequence as a timeline of SequenceState entries, each holding a start
 * time, a callback and a continuous flag, and then offers Facebook and Twitter sharing of a
 * scorecard screenshot. init must run before the first Update, and a subclass must fill endStates
 * and node, because Update reads both. Update advances timer and fires the entries in order.
 * Buttons move the sequence on by pushing timer forward rather than by calling steps directly.
 * Sharing unhooks the share buttons and hides every scorecard button for the capture, and
 * showNormalView shows and rehooks them once the post reports back.
 */
using System.Collections;
using System.Collections.Generic;
using pumpkin.events;
using UnityEngine;

[System.Serializable]
public class FinishBaseSystem : MonoBehaviour
{
	protected FacebookService facebookService;

	protected TwitterService twitterService;

	protected MessageBus messageBus;

	protected Messenger messenger;

	protected ScorecardDisplay scorecard;

	/// <summary>
	/// Must be ordered by ascending time: Update stops at the first entry whose time is still
	/// ahead, so an entry placed before an earlier-timed one would wait for it.
	/// </summary>
	protected List<SequenceState> endStates;

	/// <summary>
	/// skipToScorecard moves timer up to this value but never past it.
	/// </summary>
	protected double scorecardTime;

	/// <summary>
	/// Seconds since init, scaled by STCommon.frameRateMulitipler; button handlers may move it
	/// forward, but nothing here moves it back.
	/// </summary>
	protected double timer;

	/// <summary>
	/// Index of the last fired entry in endStates, or -1 until the first one fires.
	/// </summary>
	protected int state;

	protected FinishBaseNode node;

	protected bool showPromotionAd;

	protected tk2dUIItem braggTwitter;

	protected tk2dUIItem braggFacebook;

	protected tk2dUIItem continueToScorecard;

	protected tk2dUIItem continueToMatchExit;

	private App app;

	private SocialController socialController;

	public virtual void init(StoreManager storeManager, MessageBus messageBus, Messenger messenger)
	{
		this.messageBus = messageBus;
		this.messenger = messenger;
		// Resetting timer and state makes the timeline start again from its first entry.
		timer = 0;
		state = -1;
		// Without a store manager both services stay null, and the share handlers then show an
		// unsupported-service popup instead of sharing.
		if (storeManager != null)
		{
			facebookService = storeManager.facebookService;
			twitterService = storeManager.twitterService;
		}
	}

	/// <summary>
	/// For systems run without store manager or messenger, so without the social share buttons.
	/// </summary>
	public virtual void init(MessageBus messageBus)
	{
		init(null, messageBus, null);
	}

	/// <summary>
	/// Empties the timeline, so the sequence can be built again.
	/// </summary>
	public virtual void dispose()
	{
		if (endStates != null)
		{
			endStates.Clear();
		}
	}

	protected virtual void replay()
	{
		messageBus.replay.dispatch();
	}

	public virtual void Update()
	{
		// Entries fire in order, and each gets the time elapsed since its own start. Example:
		// entries at 1.9 and 2.0, and timer reaches 2.05 in one frame from state -1. Entry 0 fires
		// with 0.15, entry 1 fires with 0.05, and state ends at 1.
		double delta = Time.deltaTime * STCommon.frameRateMulitipler;
		timer += delta;
		int current = state;
		int next = state + 1;
		// Once the last entry has fired the sequence is over, so even a continuous last entry is
		// not called again.
		if (next >= endStates.Count)
		{
			return;
		}
		bool advanced = false;
		while (next < endStates.Count && timer >= endStates[next].time)
		{
			state = next;
			current = next;
			next = current + 1;
			endStates[current].func.Call(new object[] { node, timer - endStates[current].time });
			advanced = true;
		}
		// A continuous entry is called every later frame with a growing elapsed time until the
		// next entry fires, which is how fades are driven; other entries run once.
		if (!advanced && current > -1 && endStates[current].continuous)
		{
			endStates[current].func.Call(new object[] { node, timer - endStates[current].time });
		}
	}

	protected virtual void skipToScorecard()
	{
		// Unhooks itself so repeat clicks do nothing. The next Update then fires every skipped
		// entry in order within one frame.
		continueToScorecard.OnClick -= skipToScorecard;
		if (timer < scorecardTime)
		{
			timer = scorecardTime;
		}
		if (messenger != null)
		{
			messenger.scorecardShowing.dispatch();
		}
	}

	protected virtual void showBragging(FinishBaseNode node, double time)
	{
	}

	/// <summary>
	/// Lowercases the name, then uppercases its first letter and each letter after a space. "JOHN
	/// SMITH" becomes "John smith", the space at 4 then gives "John Smith", and the next search
	/// finds no space. An empty name is returned as is, and a trailing space ends the loop.
	/// </summary>
	protected virtual string capitaliseName(string name)
	{
		name = name.ToLower();
		if (name.Length == 0)
		{
			return name;
		}
		int index = -1;
		while (true)
		{
			name = name.Substring(0, index + 1) + name.ToCharArray()[index + 1].ToString().ToUpper() + name.Substring(index + 2);
			index = name.IndexOf(" ", index + 1);
			if (index == -1 || index + 1 >= name.Length)
			{
				break;
			}
		}
		return name;
	}

	protected virtual void waitAtEnd(FinishBaseNode node, double time)
	{
		scorecard.alpha = 1f;
		if (!showPromotionAd)
		{
			// While a promotion ad is shown, Continue is left unhooked here.
			scorecard.continueButton.OnClick += exit;
		}
		scorecard.facebookButton.OnClick += facbookButtonClicked;
		scorecard.twitterButton.OnClick += twitterButtonClicked;
		messageBus.partialCleanup.dispatch();
	}

	protected virtual void facbookButtonClicked()
	{
		// app is cached because postLoginhandler and the Facebook coroutine run later and use it.
		app = App.Instance();
		if (facebookService == null)
		{
			app.messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
			return;
		}
		socialController = new SocialController();
		socialController.onPostLogin.add(postLoginhandler);
		socialController.socialServiceButtonClick(facebookService, app);
		// Both share buttons stay unhooked until showNormalView rehooks them, so a second share
		// can't start while one is in progress.
		scorecard.facebookButton.OnClick -= facbookButtonClicked;
		scorecard.twitterButton.OnClick -= twitterButtonClicked;
	}

	private void postLoginhandler(SocialService selectedService, object obj)
	{
		if (socialController != null)
		{
			socialController.onPostLogin.remove(postLoginhandler);
		}
		app.hideServerWaitIndicator();
		bool flag = false;
		// Only an exact STPlayer result is handled. A player other than the stored account is
		// signed in, and if that player has no avatar the screenshot share is skipped. The same
		// player only has its display name updated.
		if (obj.GetType() == typeof(STPlayer))
		{
			STPlayer sTPlayer = (STPlayer)obj;
			if (sTPlayer.playerId != app.storeManager.accountStore.retrievePlayer().playerId)
			{
				flag = sTPlayer.avatar == null;
				app.signInCompletedSuccessfully(sTPlayer, flag);
			}
			else
			{
				app.storeManager.accountStore.updatePlayerDisplayName(sTPlayer.displayName);
			}
		}
		if (!flag)
		{
			StartCoroutine(CaptureAndShareScreenOnFacebook());
		}
	}

	protected virtual void twitterButtonClicked()
	{
		if (twitterService == null)
		{
			App.Instance().messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
			return;
		}
		scorecard.facebookButton.OnClick -= facbookButtonClicked;
		scorecard.twitterButton.OnClick -= twitterButtonClicked;
		// Started by name, so renaming CaptureAndShareScreenOnTwitter breaks this call without a
		// compile error.
		StartCoroutine("CaptureAndShareScreenOnTwitter");
	}

	protected virtual void exit()
	{
		// Unity's null check: the scorecard may not exist yet if the match is left before its
		// entry ran. Both continue handlers are removed because either exit or
		// invokeContinueCallback may be hooked.
		if (scorecard)
		{
			scorecard.continueButton.OnClick -= exit;
			scorecard.continueButton.OnClick -= invokeContinueCallback;
			scorecard.facebookButton.OnClick -= facbookButtonClicked;
			scorecard.twitterButton.OnClick -= twitterButtonClicked;
			if (messenger != null)
			{
				messenger.scorecardHiding.dispatch();
			}
		}
		messageBus.exitMatch.dispatch();
	}

	/// <summary>
	/// Overload taking a MouseEvent; it skips the button cleanup and only signals the match exit.
	/// </summary>
	private void exit(MouseEvent __unused_event)
	{
		messageBus.exitMatch.dispatch();
	}

	private void fbscreenshotPosted(string error, bool cancelled)
	{
		facebookService.onScreenshotPosted.remove(fbscreenshotPosted);
		// The share is counted only when the post reports no error and wasn't cancelled; the view
		// is restored in every case.
		if (string.IsNullOrEmpty(error) && !cancelled)
		{
			string eventName = "FB_share_match";
			Boo.Lang.Hash hash = new Boo.Lang.Hash();
			hash.Add("Result", won ? "win" : "lose");
			hash.Add("Game Mode", flurryGameMode);
			FlurryManager.logEvent(eventName, hash);
		}
		showNormalView();
	}

	/// <summary>
	/// Its name is passed as a string, with this GameObject's name, to postScreenshotToFB, so the
	/// two must stay in step.
	/// </summary>
	public virtual void screenshotPostedToFB()
	{
		showNormalView();
		string eventName = "FB_share_match";
		Boo.Lang.Hash hash = new Boo.Lang.Hash();
		hash.Add("Result", won ? "win" : "lose");
		hash.Add("Game Mode", flurryGameMode);
		FlurryManager.logEvent(eventName, hash);
	}

	/// <summary>
	/// Its name is passed as a string to postScreenshotToTwitter in the same way.
	/// </summary>
	public virtual void screenshotPostedToTwitter()
	{
		showNormalView();
		string eventName = "Twitter_share_match";
		Boo.Lang.Hash hash = new Boo.Lang.Hash();
		hash.Add("Result", won ? "win" : "lose");
		hash.Add("Game Mode", flurryGameMode);
		FlurryManager.logEvent(eventName, hash);
	}

	protected virtual void showScreenShotView()
	{
		scorecard.continueButton.gameObject.SetActive(false);
		scorecard.facebookButton.gameObject.SetActive(false);
		scorecard.twitterButton.gameObject.SetActive(false);
	}

	protected virtual void showNormalView()
	{
		scorecard.continueButton.gameObject.SetActive(true);
		scorecard.facebookButton.gameObject.SetActive(true);
		scorecard.twitterButton.gameObject.SetActive(true);
		scorecard.facebookButton.OnClick += facbookButtonClicked;
		scorecard.twitterButton.OnClick += twitterButtonClicked;
		// Both possible continue handlers are removed first so repeated shares never stack a
		// second handler. After a share, Continue always goes through continueButtonCallback.
		scorecard.continueButton.OnClick -= exit;
		scorecard.continueButton.OnClick -= invokeContinueCallback;
		if (!showPromotionAd)
		{
			scorecard.continueButton.OnClick += invokeContinueCallback;
		}
	}

	private IEnumerator CaptureAndShareScreenOnFacebook()
	{
		app.destroyActivityIndicator();
		if (facebookService.canPostScreenshotToFB())
		{
			showScreenShotView();
			// Waits for the end of the frame so the frame with the buttons hidden is fully
			// rendered before the post call.
			yield return new WaitForEndOfFrame();
			facebookService.onScreenshotPosted.add(fbscreenshotPosted);
			facebookService.postScreenshotToFB(formattedLocalizationStr(StringsStore.Get(bragFacebookLocalizationStr)), "http://www.game-studio.example/", name, "screenshotPostedToFB");
		}
	}

	private IEnumerator CaptureAndShareScreenOnTwitter()
	{
		showScreenShotView();
		yield return new WaitForEndOfFrame();
		// Here the buttons are hidden before the check, so the failure branch has to restore them.
		if (twitterService.canPostScreenshotToTwitter())
		{
			twitterService.postScreenshotToTwitter(formattedLocalizationStr(StringsStore.Get(bragTwitterLocalizationStr)), "http://www.game-studio.example/", name, "screenshotPostedToTwitter");
		}
		else
		{
			App.Instance().messagePopup.show(StringsStore.Get("cannotPostScreenshot"));
			showNormalView();
		}
	}

	/// <summary>
	/// Builds a key such as "bragScorecardBossWonTwitter" from matchType and won.
	/// </summary>
	private string bragTwitterLocalizationStr => string.Format("bragScorecard{0}{1}Twitter", matchType, won ? "Won" : "Lost");

	private string bragFacebookLocalizationStr => string.Format("bragScorecard{0}{1}Facebook", matchType, won ? "Won" : "Lost");

	/// <summary>
	/// Subclasses override matchType, won, formattedLocalizationStr and flurryGameMode to fill in
	/// the share text and analytics; the defaults give null, false and empty strings.
	/// </summary>
	protected virtual string matchType => null;

	protected virtual bool won => false;

	protected virtual string formattedLocalizationStr(string localizedText)
	{
		return string.Empty;
	}

	protected virtual string flurryGameMode => string.Empty;

	/// <summary>
	/// Detaches the handlers a pending login or post would call, so no such callback reaches this
	/// destroyed object.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (socialController != null)
		{
			socialController.onPostLogin.remove(postLoginhandler);
			socialController.dispose();
			socialController = null;
		}
		if (facebookService != null)
		{
			facebookService.onScreenshotPosted.remove(fbscreenshotPosted);
		}
		app = null;
	}

	private void invokeContinueCallback()
	{
		continueButtonCallback();
	}

	/// <summary>
	/// A new delegate is made on each read. invokeContinueCallback reads it at click time, so an
	/// override takes effect there.
	/// </summary>
	protected virtual System.Action continueButtonCallback => exit;
}
