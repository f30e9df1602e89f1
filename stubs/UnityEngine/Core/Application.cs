// Stand-in for the Unity engine's Application: paths, platform and network state from Host, level loading, URL opening, quit.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Host.StreamingAssetsPath; } }
		public static string dataPath { get { return Host.DataPath; } }
		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static SystemLanguage systemLanguage { get { return Host.Language; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; }

		public static NetworkReachability internetReachability
		{
			get { return string.IsNullOrEmpty(Host.ServerUrl) ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static string loadedLevelName { get { return Levels.loadedLevelName; } }

		// Destroys the objects not kept by DontDestroyOnLoad and brings the level up at the end of the frame.
		public static void LoadLevel(string name)
		{
			Levels.Enqueue(name, false);
		}

		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			return Levels.Enqueue(levelName, true);
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void CaptureScreenshot(string filename)
		{
			Debug.Log("Application.CaptureScreenshot: " + filename + " (no screen)");
		}

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Host.QuitRequested = true;
		}
	}
}
