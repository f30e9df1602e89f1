/*
 * Menu that links to several SDK test scenes. Each button is found in prepare, subscribed in start
 * and unsubscribed in stop, and its handler swaps in a named view.
 */
using System;
using UnityEngine;

[Serializable]
public class SDKTestSceneController : ViewContainer
{
	public tk2dUIItem facebook;
	public tk2dUIItem gameCenter;
	public tk2dUIItem googlePlay;
	public tk2dUIItem burstly;
	public tk2dUIItem flurry;
	public tk2dUIItem apsalar;
	
	public SDKTestSceneController()
	{
	}

	public override void prepare()
	{
		base.prepare();
		// Runs before start, which subscribes to these buttons, so a missing object name fails
		// here first.
		facebook = GameObject.Find("Facebook").GetComponent<tk2dUIItem>();
		gameCenter = GameObject.Find("GameCenter").GetComponent<tk2dUIItem>();
		googlePlay = GameObject.Find("GooglePlay").GetComponent<tk2dUIItem>();
		burstly = GameObject.Find("Burstly").GetComponent<tk2dUIItem>();
		flurry = GameObject.Find("Flurry").GetComponent<tk2dUIItem>();
		apsalar = GameObject.Find("Apsalar").GetComponent<tk2dUIItem>();
	}

	public override void start()
	{
		base.start();
		facebook.OnClick += showFacebook;
		gameCenter.OnClick += showGameCenter;
		googlePlay.OnClick += showGooglePlay;
		burstly.OnClick += showBurstly;
		flurry.OnClick += showFlurry;
		apsalar.OnClick += showApsalar;
	}

	/// <summary>
	/// Back returns to the mode selection scene instead of popping the view stack.
	/// </summary>
	public override void handleBackButton()
	{
		app.replaceView("ModeSelectionScene");
	}

	public virtual void showFacebook()
	{
		app.replaceView("FB");
	}

	public virtual void showGameCenter()
	{
		app.replaceView("GameCenterTest");
	}

	public virtual void showGooglePlay()
	{
		app.replaceView("GPGSTest");
	}

	public virtual void showBurstly()
	{
		app.replaceView("BurstlyTest");
	}

	public virtual void showFlurry()
	{
		app.replaceView("FlurryTest");
	}
	
	public virtual void showApsalar()
	{
		app.replaceView("ApsalarTest");
	}

	public override void stop()
	{
		// Removes the same delegates that start added, so repeated start and stop cycles do not
		// stack handlers.
		facebook.OnClick -= showFacebook;
		gameCenter.OnClick -= showGameCenter;
		googlePlay.OnClick -= showGooglePlay;
		burstly.OnClick -= showBurstly;
		flurry.OnClick -= showFlurry;
		apsalar.OnClick -= showApsalar;
		base.stop();
	}
}
