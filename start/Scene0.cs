using System;
using System.Threading;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The engine's part for scene 0: brings up the first scene's objects as the game expects them and
/// runs frames. The game's own flow (StickTennis, App, Splash, StoreManager, the views) does the rest.
/// </summary>
public static class Scene0
{
	/// <summary>
	/// Scene 0 holds the "SplashController" with Splash (the engine's level rule brings it up with its
	/// serialized fields), the "Main Camera" with tk2dCamera and CameraScaleSettings, and StickTennis,
	/// the application's main entry point.
	/// </summary>
	public static void Create()
	{
		Application.LoadLevel("Splash");
		Host.Step();
		GameObject camera = new GameObject("Main Camera");
		camera.AddComponent<Camera>();
		camera.AddComponent<CameraScaleSettings>();
		new GameObject("StickTennis").AddComponent<StickTennis>();
	}

	/// <summary>
	/// Frames are paced at a millisecond at least, so the network has time to answer as on a device.
	/// Runs frames until the app has closed the splash and started its first view, or until maxFrames.
	/// Each view the app switches to is handed to print. Returns the first view, or null.
	/// </summary>
	public static string RunUntilFirstView(int maxFrames, Action<string> print)
	{
		string first = null;
		shown = null;
		for (int frame = 0; frame < maxFrames && first == null; frame++)
		{
			Host.Step();
			Thread.Sleep(1);
			ViewShown(print);
			if (shown != null && shown != "Splash" && !Object.FindObjectOfType<Splash>()) first = shown;
		}
		return first;
	}

	/// <summary>
	/// Runs frames, printing each view the app switches to.
	/// </summary>
	public static void Run(int frames, Action<string> print)
	{
		for (int frame = 0; frame < frames && !Host.QuitRequested; frame++)
		{
			Host.Step();
			Thread.Sleep(1);
			ViewShown(print);
		}
	}

	// The view last shown: the app's current view once its container is enabled.
	static string shown;

	static void ViewShown(Action<string> print)
	{
		App app = Object.FindObjectOfType<App>();
		ViewContainer view = app ? app.currentView : null;
		if (!view || !view.enabled) return;
		string name = view.gameObject.name.Replace("Controller", "");
		if (name != shown) print(name);
		shown = name;
	}
}
