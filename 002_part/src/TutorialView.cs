/*
 * Runs the tutorial match as a view. prepare loads a tutorial match chosen by gender, sets its
 * control method and standard racquets, and asks the game to load the court. Only when the court
 * has loaded is the tip overlay built and the view marked prepared. start loads the engine and
 * waits for a tap on the tip, which fades the tip out and then starts the match. When the match
 * exits, the app ends the tutorial.
 */
using System.Runtime.CompilerServices;
using Boo.Lang;
using UnityEngine;
[System.Serializable]
public class TutorialView : ViewContainer
{
	private Tutorial game;

	private MatchConfig match;

	private FadeTransition transition;

	private TipTutorial tip;

	private Signal2 courtLoadedFromBundleHandler;

	public TutorialView()
	{
	}

	public override void prepare()
	{
		TutorialView tutorialView = this;
		base.prepare();
		AudioManager.Instance().stopWithFadeOut();
		// base.prepare sets prepared to true; resetting it here means the view counts as ready
		// only after courtLoaded runs.
		prepared = false;
		hideBackground();
		bool female = app.storeManager.accountStore.retrievePlayer().avatar.female;
		// The match id depends on the stored player's avatar: "tutorial1" for male and "tutorial2"
		// for female.
		match = app.storeManager.playersStore.retrieveMatch((!female) ? "tutorial1" : "tutorial2");
		match.celebrationLevel = 0;
		// Desktop devices get mouse control, and every other device type gets touch.
		if (SystemInfo.deviceType == DeviceType.Desktop)
		{
			match.userControlMethod = UserControlOptions.mouse;
		}
		else
		{
			match.userControlMethod = UserControlOptions.touch;
		}
		match.playerRacquet = app.storeManager.configStore.retrieveRacquet("standard");
		match.opponentRacquet = app.storeManager.configStore.retrieveRacquet("standard");
		tutorialView.initMatch();
	}

	/// <summary>
	/// The empty override stops the base class from polling Escape, Left Arrow and the back button
	/// for this view.
	/// </summary>
	public override void Update()
	{
	}

	private void initMatch()
	{
		game = new Tutorial();
		game.initialise(match);
		game.messenger.exitMatch.add(new CallableDelegate(new System.Action<bool, bool>(exit)));
		game.messenger.courtLoaded.add(new CallableDelegate(new System.Action<CourtBackgroundCreator>(courtLoaded)));
		game.loadCourt();
	}

	protected virtual void courtLoaded(CourtBackgroundCreator bgCreator)
	{
		TutorialView tutorialView = this;
		tutorialView.createTip(bgCreator);
		tutorialView.prepared = true;
	}

	/// <summary>
	/// Places the tip at the tutorial overlay depth. It then parents a copy of the court's blur
	/// object under the tip at local z 2 and registers that copy's renderer with an AlphaChannel at
	/// full alpha.
	/// </summary>
	private void createTip(CourtBackgroundCreator bgCreator)
	{
		tip = TipTutorial.create();
		tip.transform.localScale = new Vector3(1f, 1f, 1f);
		Vector3 vector = tip.transform.localPosition;
		vector.z = (float)GameDisplayDepths.tutorialOverlay;
		tip.transform.localPosition = vector;
		GameObject gameObject = (GameObject)Object.Instantiate(bgCreator.blur1);
		gameObject.transform.parent = tip.gameObject.transform;
		vector = gameObject.transform.localPosition;
		vector.z = 2f;
		gameObject.transform.localPosition = vector;
		tip.gameObject.AddComponent<AlphaChannel>().add(gameObject.renderer).alpha = 1f;
	}

	/// <summary>
	/// Relies on prepare having created game and on courtLoaded having created tip. removeTip or
	/// stop removes the tap handler added here.
	/// </summary>
	public override void start()
	{
		base.start();
		game.loadEngine();
		tip.tapListener.OnClick = (System.Action)System.Delegate.Combine(tip.tapListener.OnClick, new System.Action(removeTip));
		tip.setTapToContinue();
		FlurryManager.logEvent("Tutorial - started");
	}

	/// <summary>
	/// Unhooks the tap first so a second tap cannot start another fade; the fade's completion then
	/// calls startMatch.
	/// </summary>
	private void removeTip()
	{
		tip.tapListener.OnClick = (System.Action)System.Delegate.Remove(tip.tapListener.OnClick, new System.Action(removeTip));
		transition = tip.gameObject.AddComponent<FadeTransition>();
		transition.complete.add(new CallableDelegate(new System.Action(startMatch)));
		StartCoroutine(transition.transit(1f, 0f, 0.2f, true));
	}

	/// <summary>
	/// Unsubscribes, destroys the tip if it is still alive, and only then starts the game.
	/// </summary>
	private void startMatch()
	{
		transition.complete.remove(new CallableDelegate(new System.Action(startMatch)));
		transition = null;
		if ((bool)tip)
		{
			Object.Destroy(tip.gameObject);
		}
		tip = null;
		game.start();
	}

	/// <summary>
	/// Removes its own subscription, so a later exit signal cannot end the tutorial a second time.
	/// </summary>
	private void exit(bool won, bool forfeited)
	{
		FlurryManager.logEvent("Tutorial - finished");
		game.messenger.exitMatch.remove(new CallableDelegate(new System.Action<bool, bool>(exit)));
		app.endTutorial();
		AudioManager.Instance().playSound("menu-sound");
	}

	/// <summary>
	/// The tip may already be destroyed after startMatch, hence the Unity truthiness check before
	/// unhooking.
	/// </summary>
	public override void stop()
	{
		if ((bool)tip)
		{
			tip.tapListener.OnClick = (System.Action)System.Delegate.Remove(tip.tapListener.OnClick, new System.Action(removeTip));
		}
		if (game != null)
		{
			game.messenger.exitMatch.remove(new CallableDelegate(new System.Action<bool, bool>(exit)));
			game.prepareToHide();
		}
		base.stop();
	}

	public override void dispose()
	{
		if (game != null)
		{
			game.dispose();
			game = null;
		}
		if ((bool)tip)
		{
			Object.Destroy(tip.gameObject);
			tip = null;
		}
	}

	public virtual void pauseGame()
	{
		if (game != null)
		{
			game.pause();
		}
	}

	public virtual void resumeGame()
	{
		if (game != null)
		{
			game.resume();
		}
	}

	public override void handleBackButton()
	{
		app.endTutorial();
	}

	private string generateSpriteCollectionId(string platform)
	{
		return string.Format("Court {0}@{1}", Venues.idToUI(match.venue.id), platform);
	}
}
