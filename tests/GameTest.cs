using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

/// <summary>
/// Engine state is static: tests that run the game share one collection, so they run one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

public static class GameTest
{
	/// <summary>
	/// A fresh engine with no network and a new, empty persistent data folder.
	/// </summary>
	public static string NewDataFolder()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Restart(data);
		return data;
	}

	/// <summary>
	/// Like quitting the app and launching it again on the same data folder.
	/// </summary>
	public static void Restart(string data)
	{
		Host.Reset();
		Host.ServerUrl = null;
		Host.PersistentDataPath = data;
		Server.clearUrls();
		typeof(EncryptionHelper).TypeInitializer.Invoke(null, null);
		NetAvailabiltyService.isAvailable = false;
		// A relaunch starts with the game's static signals and events empty: listeners of the objects just destroyed go.
		foreach (Type type in typeof(App).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				SignalBase signal = typeof(SignalBase).IsAssignableFrom(field.FieldType) ? field.GetValue(null) as SignalBase : null;
				if (signal != null) signal.removeAll();
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly) field.SetValue(null, null);
			}
		}
	}

	static string serverUrl;

	/// <summary>
	/// The game's server stand-in, started once in this process on a free port of 127.0.0.1 and serving
	/// the built data as its downloads; the engine's requests go to it from now on.
	/// </summary>
	public static void Online()
	{
		if (serverUrl == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string downloads = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "db");
			Thread server = new Thread(() => StandInServer.Program.Main(new[] { "--port", port.ToString(), "--downloads", downloads }));
			server.IsBackground = true;
			server.Start();
			serverUrl = "http://127.0.0.1:" + port;
			for (int i = 0; i < 100; i++)
			{
				try { new WebClient().DownloadString(serverUrl + "/ping"); break; }
				catch (WebException) { Thread.Sleep(50); }
			}
		}
		Host.ServerUrl = serverUrl;
	}

	/// <summary>
	/// Restart on the data folder with the server stand-in reachable, and the start program's scene 0 created.
	/// </summary>
	public static void LaunchOnline(string data)
	{
		Restart(data);
		Online();
		Scene0.Create();
	}

	/// <summary>
	/// The app, initialised as its first scene does.
	/// </summary>
	public static App NewApp()
	{
		App app = App.Instance();
		app.init();
		return app;
	}

	/// <summary>
	/// A new app with a male avatar; the player gets the id, so the stores see it as logged in.
	/// </summary>
	public static App Boot(string playerId)
	{
		App app = NewApp();
		app.storeManager.accountStore.switchAvatar(false);
		app.storeManager.accountStore.playerAccount.playerId = playerId;
		return app;
	}

	/// <summary>
	/// A new install online: the start program to tour selection, "Men" signs the device in on the server stand-in and
	/// goes to the tutorial (whose own match is another job's: its faults are cleared); returns once the network is seen.
	/// </summary>
	public static App SignedIn()
	{
		string data;
		return SignedIn(out data);
	}

	/// <summary>
	/// SignedIn, giving the new install's data folder.
	/// </summary>
	public static App SignedIn(out string data)
	{
		data = NewDataFolder();
		Online();
		Scene0.Create();
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, view => { }));
		Click("MenButton");
		string shown = null;
		for (int i = 0; i < 3000 && shown != "TutorialView"; i++)
		{
			Scene0.Run(1, view => shown = view);
		}
		Assert.Equal("TutorialView", shown);
		Host.Exceptions.Clear();
		App app = App.Instance();
		Assert.False(string.IsNullOrEmpty(app.storeManager.accountStore.playerAccount.playerId));
		Until(() => NetAvailabiltyService.isAvailable);
		return app;
	}

	/// <summary>
	/// Steps frames until the app's current view is the level's controller and is started (a millisecond a frame at
	/// least, so replies from the server stand-in's thread have time to come).
	/// </summary>
	public static T Started<T>(string level) where T : ViewContainer
	{
		for (int i = 0; i < 1500; i++)
		{
			Host.Step();
			Thread.Sleep(1);
			ViewContainer view = App.Instance().currentView;
			if (Application.loadedLevelName == level && view is T && view.enabled)
			{
				return (T)view;
			}
		}
		throw new Exception(level + " not started; loaded: " + Application.loadedLevelName + "; " + string.Join("\n", Host.Exceptions.Select(e => e.ToString()).Distinct()));
	}

	/// <summary>
	/// Steps frames until the level is loaded.
	/// </summary>
	public static void Loaded(string level)
	{
		for (int i = 0; i < 600 && Application.loadedLevelName != level; i++)
		{
			Host.Step();
			Thread.Sleep(1);
		}
		Assert.Equal(level, Application.loadedLevelName);
	}

	/// <summary>
	/// The name of the view the app shows (its container enabled), or null.
	/// </summary>
	public static string View()
	{
		App app = UnityEngine.Object.FindObjectOfType<App>();
		ViewContainer container = app ? app.currentView : null;
		return container && container.enabled ? container.gameObject.name.Replace("Controller", "") : null;
	}

	/// <summary>
	/// Every live object of the type.
	/// </summary>
	public static List<T> All<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
	}

	/// <summary>
	/// Steps frames (the server stand-in answers on its own thread) until done holds or the frames have run; returns done().
	/// </summary>
	public static bool RunUntil(Func<bool> done, int frames = 1500)
	{
		for (int frame = 0; frame < frames; frame++)
		{
			if (done()) return true;
			Host.Step();
			Thread.Sleep(2);
		}
		return done();
	}

	/// <summary>
	/// RunUntil for at most 500 frames, asserting the condition holds.
	/// </summary>
	public static void Until(Func<bool> condition)
	{
		Assert.True(RunUntil(condition, 500));
	}

	/// <summary>
	/// Asserts the engine caught no exception, writing those it did to the test's output.
	/// </summary>
	public static void NoExceptions(ITestOutputHelper output)
	{
		foreach (Exception e in Host.Exceptions) output.WriteLine(e.ToString());
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// The server stand-in's record of the app's signed-in player.
	/// </summary>
	public static StandInServer.PlayerData ServerPlayer(App app)
	{
		lock (StandInServer.Store.sync)
		{
			return StandInServer.Store.find(app.storeManager.accountStore.playerAccount.playerId);
		}
	}

	/// <summary>
	/// The appearance view's three controls, scene content kept over the level load: each a ring of two dots with the
	/// children the dots look up. Returns the skin control.
	/// </summary>
	public static CustomizeAppearanceControl AppearanceControls()
	{
		CustomizeAppearanceControl skin = null;
		foreach (string name in new[] { "HeadControl", "SkinControl", "HairColourControl" })
		{
			GameObject control = new GameObject(name);
			UnityEngine.Object.DontDestroyOnLoad(control);
			control.SetActive(false);
			CustomizeAppearanceControl ring = control.AddComponent<CustomizeAppearanceControl>();
			ring.nextbutton = Child("Next", control).AddComponent<tk2dUIItem>();
			ring.prevButton = Child("Prev", control).AddComponent<tk2dUIItem>();
			CustomizeAppearanceDot[] dots = new CustomizeAppearanceDot[2];
			for (int i = 0; i < dots.Length; i++)
			{
				GameObject dot = Child("Dot" + i, control);
				Child("Selected", dot);
				Child("Dot", dot).AddComponent<tk2dSprite>();
				dots[i] = dot.AddComponent<CustomizeAppearanceDot>();
			}
			dots[0].next = dots[0].prev = dots[1];
			dots[1].next = dots[1].prev = dots[0];
			ring.firstDot = dots[0];
			control.SetActive(true);
			if (name == "SkinControl") skin = ring;
		}
		return skin;
	}

	/// <summary>
	/// A new object under the parent.
	/// </summary>
	public static GameObject Child(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// A click on the named object's button.
	/// </summary>
	public static void Click(string name)
	{
		GameObject.Find(name).GetComponent<tk2dUIItem>().OnClick();
	}

	/// <summary>
	/// A finger on the player's touch area as the engine delivers it: down, moved by dy over a few frames, up.
	/// </summary>
	public static void Swipe(GameObject player, float dy)
	{
		tk2dUIItem item = player.GetComponent<tk2dUIItem>();
		Vector2 from = new Vector2(400, 300);
		Vector2 to = new Vector2(400, 300 + dy);
		Input.touches = new[] { new Touch { position = from, phase = TouchPhase.Began } };
		Input.mousePosition = from;
		item.OnDown();
		Host.Step();
		Input.touches = new[] { new Touch { position = to, phase = TouchPhase.Moved } };
		Input.mousePosition = to;
		Host.Step(3);
		item.OnUp();
		Input.touches = new Touch[0];
	}

	/// <summary>
	/// A tap on a match's pause button, and the frames its scorecard takes to come up or go.
	/// </summary>
	public static void ClickPauseButton()
	{
		GameObject.Find("pausebutton").GetComponent<STDisplay>().displayObject.GetComponent<tk2dUIItem>().OnClick();
		Host.Step(30);
	}

	/// <summary>
	/// The player's part in a match, as a player plays it: a tap to toss a serve, a swipe up as the tossed ball comes down
	/// and at each stroke the player is set to play (timed as the ball comes level), the scorecard's continue once the card
	/// the game brings up between games is shown. Frames run until done holds or the frames have run; returns done().
	/// </summary>
	public static bool PlayByTouch(Func<bool> done, int frames)
	{
		for (int frame = 0; frame < frames; frame++)
		{
			if (done()) return true;
			Scorecard card = UnityEngine.Object.FindObjectOfType<Scorecard>();
			if (card && card.restartGameOnHide && card.container.isShowing && !card.startShow && card.showTime <= 0 && !card.startHide && !card.container.hiding)
				card.continueBtn.OnClick();
			GameObject player = GameObject.Find("player");
			HitUser hit = player ? player.GetComponent<HitUser>() : null;
			Player me = hit ? player.GetComponent<Player>() : null;
			Ball ball = hit ? me.ball.state : null;
			// A stroke's swipe waits until, a frame on, the ball the game sees five frames ahead is at most 5 in front of the
			// player: the timing its strokes score as well-timed.
			if (hit && hit.nextAction != 0 && !player.GetComponent<Pause>().paused && !player.GetComponent<Hitting>().hitting
				&& (hit.nextAction != 2 || ball.velocity.z <= 0)
				&& (hit.nextAction != 3 || (me.ball.positionInFive.point.y + ball.velocity.y * Time.deltaTime - player.GetComponent<Position>().point.y) * -me.courtSide <= 5))
				Swipe(player, hit.nextAction == 1 ? 0 : 120);
			else
				Host.Step();
		}
		return done();
	}

	/// <summary>
	/// The text of the component's named child text mesh (a popup's title or message).
	/// </summary>
	public static string Text(Component popup, string child)
	{
		return popup.transform.Find(child).GetComponent<tk2dTextMesh>().text;
	}

	/// <summary>
	/// The match a game view runs (GameViewBase keeps it to itself).
	/// </summary>
	public static TennisGame GameOf(GameViewBase view)
	{
		return (TennisGame)typeof(GameViewBase).GetField("game", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
	}
}
