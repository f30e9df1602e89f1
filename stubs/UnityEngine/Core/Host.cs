// The stand-in engine's own control surface (not Unity API): frame stepping, paths, network base address, reset.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Host
	{
		public static float FrameStep = 1f / 30f;
		static string persistentDataPath;
		public static string StreamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		// Resources.Load reads real text assets (.txt, .json, .bytes) from here; anything else loads as a blank placeholder.
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static string DataPath = AppContext.BaseDirectory;
		// Every http(s) request of WWW goes to this base address (path and query kept); null = no network.
		public static string ServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static SystemLanguage Language = SystemLanguage.English;
		// Called with the level name after Application.LoadLevel/LoadLevelAdditive brought a level up (return value unused).
		public static Func<string, bool> LevelLoaded;
		// Exceptions thrown by game code run from the engine (messages, coroutines, Invoke); they are logged and kept here.
		public static List<Exception> Exceptions = new List<Exception>();

		// Default: a fresh temporary folder per process.
		public static string PersistentDataPath
		{
			get
			{
				if (persistentDataPath == null)
					persistentDataPath = Directory.CreateTempSubdirectory("persistent-").FullName;
				return persistentDataPath;
			}
			set { persistentDataPath = value; }
		}

		public static bool QuitRequested { get; internal set; }

		// One frame: time, Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, end of frame, deferred Destroy, level load.
		public static void Step()
		{
			Lifecycle.Step();
		}

		public static void Step(int frames)
		{
			for (int i = 0; i < frames; i++)
				Lifecycle.Step();
		}

		// Sends OnApplicationPause(paused) to every enabled behaviour, as when the phone app goes to background and back.
		public static void Pause(bool paused)
		{
			Lifecycle.Broadcast("OnApplicationPause", paused, true);
		}

		// Sends OnApplicationQuit to every enabled behaviour.
		public static void Quit()
		{
			Lifecycle.Broadcast("OnApplicationQuit", null, false);
			QuitRequested = true;
		}

		// Destroys every object and clears the engine's state (the paths and ServerUrl are kept).
		public static void Reset()
		{
			Lifecycle.Reset();
			Levels.Reset();
			Resources.Reset();
			Time.Reset();
			Input.Reset();
			StandInState.Reset();
			Exceptions.Clear();
			QuitRequested = false;
		}
	}
}
