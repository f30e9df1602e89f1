using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Main entry point for the application
/// </summary>
[System.Serializable]
public class StickTennis : MonoBehaviour
{
	public App app;
	public FlurryManager flurryManager;

	private bool firstFrame;
	
	public StickTennis()
	{
		firstFrame = true;
	}
	
	/// <summary>
	/// Initialize the application when the first scene gets loaded
	/// </summary>
	/// <returns>
	/// A <see cref="IEnumerator"/>
	/// </returns>
	public virtual IEnumerator Start()
	{
		Debug.Log("StickTennis.Start()");
		init();
		// Each step yields one frame, so the splash shown by app.showSplash() can render before
		// the heavier init work runs.
		yield return null;
		app = App.Instance();
		yield return null;
		app.showSplash();
		yield return null;
		app.init();
		yield return null;
		initExtensions();
		yield return null;
		app.startupComplete();
		yield return null;
		// Menu music starts only on a fresh launch. A resumed match keeps its own audio, so this
		// check must come after app.startupComplete() has settled isMatchResumed.
		if(!app.isMatchResumed) AudioManager.Instance().playSound("menu-sound");
	}

	/// <summary>
	/// Initialize the application
	/// </summary>
	public virtual void init()
	{
		Debug.Log("StickTennis.init()");
		// Keeps this object and its app reference alive across scene loads, so the pause and
		// resume callbacks keep reaching the app.
		DontDestroyOnLoad(gameObject);
		// limit the frame rate to 60
		Application.targetFrameRate = 60;
	}
	
 	/**
	 * Check whether the current platform is an iPhone
	 */
	private static bool isIPhone()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/**
	 * Check whether the current platform is Android
	 */
	private static bool isAndroid()
	{
		return Application.platform == RuntimePlatform.Android;	
	}

	/**
	 * Check whether the current platform is mobile
	 */
	public static bool isMobile()
	{
		// Any device type other than Desktop counts as mobile, including consoles and unknown
		// types.
		bool isMobile = SystemInfo.deviceType != DeviceType.Desktop;
		return isMobile;
	}

	/// <summary>
	/// Initialize the various libraries used in the application
	/// </summary>
	public virtual void initExtensions()
	{
		// Flurry must be started before the first logEvent call below.
		FlurryManager.initFlurryAgent(AppConfig.flurryiPhoneAppId, AppConfig.flurryiPadAppId, AppConfig.flurryAndroidAppId);
		
		var name = "Screen resolution";
		var param = new Hashtable() {
			{"size", ScreenSize.stageWidth + " x " + ScreenSize.stageHeight},
			{"dpi", Screen.dpi}
		};	
		
		FlurryManager.logEvent(name, param);
	}

	public virtual void OnApplicationPause( bool pause)
	{
		Debug.Log("OnApplicationPause( " + pause + " ) ");
		if(pause)
			deactivate();
		else
			reactivate();
	}

	public virtual void deactivate()
	{
		// A pause can arrive before Start() has assigned app. Skipping here avoids a null
		// reference.
		if(!app)
			return;
		// Only game views carry a match id, so the background event is logged only for them.
		if(app.currentView as GameView)
		{
			var name = "Entered background";
			var types = new Hashtable() {{"view", app.currentView.GetType().ToString()}, {"match", (app.currentView as GameView).matchId}};
			FlurryManager.logEvent(name, types);
		}
		// Logging happens before enterBackground(), so the event captures the view as it was
		// before the app changes state.
		app.enterBackground();
	}
	
	public virtual void reactivate()
	{
		// Resume can come before Start() has assigned app, so there is nothing to restore yet.
		if(!app)
			return;
		app.returnFromBackground();
	}


	public virtual void OnApplicationQuit()
	{
	}
}
