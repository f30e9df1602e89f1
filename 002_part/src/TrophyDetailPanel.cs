/*
 * Shows one trophy's date, title and image, and lets the user share a screenshot of it to Facebook
 * or Twitter. Enabling the panel hooks up the two share buttons, and disabling it unhooks them. A
 * share hides the details and the back button, shows a second group, waits for the end of the
 * frame and then posts; a callback restores the normal view. The Facebook path first goes through
 * a SocialController login. The controller's onStart and onStop events call start and stop on both
 * this panel and the trophy cabinet.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class TrophyDetailPanel : MonoBehaviour
{
	public tk2dTextMesh trophyTime;

	public tk2dTextMesh trophyEvent;

	public tk2dTextMesh trophyOtherInfo;

	public tk2dTextMesh trophyTimeSS;

	public tk2dTextMesh trophyEventSS;

	public tk2dTextMesh trophyOtherInfoSS;

	public SmartSprite trophyImage;

	public Transform backButton;

	public Transform detailGroup1;

	public Transform detailGroup2;

	public tk2dUIItem facebookButton;

	public tk2dUIItem twitterButton;

	private FacebookService facebookService;

	private TwitterService twitterService;

	private string garteNoURL;

	private SocialController socialController;

	public ViewContainer trophyCabinet;

	public App app;

	public TrophyDetailPanel()
	{
		garteNoURL = "http://www.game.example/";
	}

	/// <summary>
	/// Both services come from the app's store manager and can be null; the click handlers check
	/// for null before sharing.
	/// </summary>
	public virtual void Awake()
	{
		facebookService = App.Instance().storeManager.facebookService;
		twitterService = App.Instance().storeManager.twitterService;
	}

	public virtual void OnEnable()
	{
		TrophyDetailPanel trophyDetailPanel = this;
		start();
	}

	public virtual void OnDisable()
	{
		TrophyDetailPanel trophyDetailPanel = this;
		stop();
	}

	/// <summary>
	/// Adds the handlers with Delegate.Combine, so each call must be paired with a stop; otherwise
	/// one click fires a handler twice.
	/// </summary>
	private void start()
	{
		facebookButton.OnClick = (Action)System.Delegate.Combine(facebookButton.OnClick, new Action(facebookButtonClick));
		twitterButton.OnClick = (Action)System.Delegate.Combine(twitterButton.OnClick, new Action(twitterButtonClick));
	}

	/// <summary>
	/// Removing a newly built Action works because delegates compare equal by target and method.
	/// </summary>
	private void stop()
	{
		facebookButton.OnClick = (Action)System.Delegate.Remove(facebookButton.OnClick, new Action(facebookButtonClick));
		twitterButton.OnClick = (Action)System.Delegate.Remove(twitterButton.OnClick, new Action(twitterButtonClick));
	}

	private void facebookButtonClick()
	{
		if (RuntimeServices.EqualityOperator(facebookService, null))
		{
			App.Instance().messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
		}
		else
		{
			// Builds a new controller on every click. postLoginhandler or OnDestroy removes the
			// five subscriptions added here.
			socialController = new SocialController();
			socialController.onPostLogin.add(new CallableDelegate(new Action<SocialService, object>(postLoginhandler)));
			socialController.onStart.add(new CallableDelegate(new Action(start)));
			socialController.onStop.add(new CallableDelegate(new Action(stop)));
			socialController.onStart.add(new CallableDelegate(new Action(trophyCabinet.start)));
			socialController.onStop.add(new CallableDelegate(new Action(trophyCabinet.stop)));
			socialController.socialServiceButtonClick(facebookService, app);
		}
	}

	/// <summary>
	/// Runs after login. If the service cannot post, it only re-enables the cabinet's and this
	/// panel's handlers and ends without switching views.
	/// </summary>
	private IEnumerator CaptureAndShareScreenOnFacebook()
	{
		app.destroyActivityIndicator();
		if (facebookService.canPostScreenshotToFB())
		{
			showScreenShotView();
			// Waiting for the end of the frame lets the screenshot layout render before the
			// service captures the screen.
			yield return new WaitForEndOfFrame();
			// Subscribes for each post, and fbscreenshotPosted removes the handler again, so no
			// callback is left behind.
			facebookService.onScreenshotPosted.add(new CallableDelegate(new Action<string, bool>(fbscreenshotPosted)));
			// Passes this object's name and the string "screenshotPosted", which matches the
			// public method of that name below.
			facebookService.postScreenshotToFB(StringsStore.Get("bragMessageTrophyFacebook"), garteNoURL, name, "screenshotPosted");
		}
		else
		{
			trophyCabinet.start();
			start();
			yield break;
		}
	}

	private void twitterButtonClick()
	{
		if (RuntimeServices.EqualityOperator(twitterService, null))
		{
			App.Instance().messagePopup.show(StringsStore.Get("serviceNotSupportedError"));
		}
		else
		{
			// Starts the coroutine by method name, so renaming CaptureAndShareScreenOnTwitter
			// would leave this call with nothing to start.
			StartCoroutine("CaptureAndShareScreenOnTwitter");
		}
	}

	/// <summary>
	/// Has no login step and no callback subscription. The view switches before the check, so the
	/// failure branch has to restore the normal view itself.
	/// </summary>
	private IEnumerator CaptureAndShareScreenOnTwitter()
	{
		showScreenShotView();
		yield return new WaitForEndOfFrame();
		if (twitterService.canPostScreenshotToTwitter())
		{
			twitterService.postScreenshotToTwitter(StringsStore.Get("bragMessageTrophyTwitter"), garteNoURL, name, "screenshotPosted");
			FlurryManager.logEvent("Twitter_share_trophy");
			yield break;
		}
		else
		{
			App.Instance().messagePopup.show(StringsStore.Get("cannotPostScreenshot"));
			showNormalView();
			yield break;
		}
	}

	private void showScreenShotView()
	{
		detailGroup1.gameObject.SetActive(false);
		backButton.gameObject.SetActive(false);
		detailGroup2.gameObject.SetActive(true);
	}

	private void showNormalView()
	{
		detailGroup2.gameObject.SetActive(false);
		detailGroup1.gameObject.SetActive(true);
		backButton.gameObject.SetActive(true);
	}

	/// <summary>
	/// Handles the Facebook result. It re-enables the handlers, unsubscribes itself, logs a share
	/// only when there is no error and no cancel, and always returns to the normal view.
	/// </summary>
	private void fbscreenshotPosted(string error, bool cancelled)
	{
		TrophyDetailPanel trophyDetailPanel = this;
		// A Unity object converts to false when it is null or destroyed, so the cabinet is
		// restarted only while it still exists.
		if ((bool)trophyCabinet)
		{
			trophyCabinet.start();
			trophyDetailPanel.start();
		}
		facebookService.onScreenshotPosted.remove(new CallableDelegate(new Action<string, bool>(fbscreenshotPosted)));
		if (string.IsNullOrEmpty(error) && !cancelled)
		{
			FlurryManager.logEvent("FB_share_trophy");
		}
		trophyDetailPanel.showNormalView();
	}

	/// <summary>
	/// Brings back the details and the back button; its name is the string passed to both post
	/// calls.
	/// </summary>
	public virtual void screenshotPosted()
	{
		TrophyDetailPanel trophyDetailPanel = this;
		trophyDetailPanel.showNormalView();
	}

	public virtual void setData(TrophyTileData tileData)
	{
		// The trophy time is a Unix timestamp cast to uint. Both the normal text meshes and the
		// "SS" text meshes get the same MM/dd/yy date and title.
		DateTime dateTime = timestamp.unixTimeStampToDateTime((uint)tileData.trophy.time);
		trophyTime.text = dateTime.ToString("MM/dd/yy");
		trophyTimeSS.text = dateTime.ToString("MM/dd/yy");
		trophyEvent.text = tileData.trophy.title;
		trophyEventSS.text = tileData.trophy.title;
		trophyImage.load(tileData.trophy.image.normalURL, "trophySilhouette");
	}

	/// <summary>
	/// Removes all five controller subscriptions first, so a single click handles only one login.
	/// </summary>
	private void postLoginhandler(SocialService selectedService, object obj)
	{
		TrophyDetailPanel trophyDetailPanel = this;
		app.hideServerWaitIndicator();
		if (socialController != null)
		{
			socialController.onPostLogin.remove(new CallableDelegate(new Action<SocialService, object>(postLoginhandler)));
			socialController.onStart.remove(new CallableDelegate(new Action(start)));
			socialController.onStop.remove(new CallableDelegate(new Action(stop)));
			socialController.onStart.remove(new CallableDelegate(new Action(trophyCabinet.start)));
			socialController.onStop.remove(new CallableDelegate(new Action(trophyCabinet.stop)));
		}
		bool flag = false;
		// The type check is exact, so a subclass of STPlayer does not match. For a different
		// player, sign-in completes and flag is true when the player has no avatar, which skips
		// sharing. The same player only gets its display name updated. Any other object goes
		// straight to sharing.
		if (RuntimeServices.EqualityOperator(obj.GetType(), typeof(STPlayer)))
		{
			STPlayer sTPlayer = (STPlayer)RuntimeServices.Coerce(obj, typeof(STPlayer));
			if (sTPlayer.playerId != app.storeManager.accountStore.retrievePlayer().playerId)
			{
				flag = RuntimeServices.EqualityOperator(sTPlayer.avatar, null);
				app.signInCompletedSuccessfully(sTPlayer, flag);
			}
			else
			{
				app.storeManager.accountStore.updatePlayerDisplayName(sTPlayer.displayName);
			}
		}
		if (!flag)
		{
			trophyDetailPanel.StartCoroutine(trophyDetailPanel.CaptureAndShareScreenOnFacebook());
		}
	}

	/// <summary>
	/// Removes the controller subscriptions, disposes the controller and drops the screenshot
	/// callback, so nothing calls into a destroyed panel.
	/// </summary>
	public virtual void OnDestroy()
	{
		if (socialController != null)
		{
			socialController.onPostLogin.remove(new CallableDelegate(new Action<SocialService, object>(postLoginhandler)));
			socialController.onStart.remove(new CallableDelegate(new Action(start)));
			socialController.onStop.remove(new CallableDelegate(new Action(stop)));
			socialController.onStart.remove(new CallableDelegate(new Action(trophyCabinet.start)));
			socialController.onStop.remove(new CallableDelegate(new Action(trophyCabinet.stop)));
			socialController.dispose();
			socialController = null;
		}
		if (facebookService != null)
		{
			facebookService.onScreenshotPosted.remove(new CallableDelegate(new Action<string, bool>(fbscreenshotPosted)));
		}
	}
}
