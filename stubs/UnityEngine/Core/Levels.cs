// Stand-in for the Unity engine's scene loading: levels are brought up by generic rules, as no scene files exist.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class Levels
	{
		internal static string loadedLevelName = "";
		internal static int loadedLevel;
		// True while a level's components wake: the named objects they look up are the level's own (placeholders).
		internal static bool bringingUp;
		// The level's components not yet enabled when the level came up (a view that disables itself in Awake): their
		// first OnEnable still brings the level up, so the named objects they look up then are the level's own too.
		internal static HashSet<MonoBehaviour> firstShow = new HashSet<MonoBehaviour>(ReferenceEqualityComparer.Instance);
		// Level names in the order first loaded; a name's position is its level index.
		static List<string> names = new List<string>();

		// Level name -> { object name, component class name } for levels whose object or class is not named by the
		// generic rule ("<name>Controller" carrying the class "<name>").
		internal static Dictionary<string, string[]> table = new Dictionary<string, string[]>
		{
			{ "StandardCourtRenderer", new[] { "StandardCourtRenderer", "StandardCourtRenderer" } },
			{ "AnonymousLogin", new[] { "AnonymousLoginController", "AnonymousLoginController" } },
			{ "Gartenologin", new[] { "GartenologinController", "GartenologinController" } },
			{ "Login", new[] { "LoginController", "AnonymousLoginController" } },
			{ "GartenoCreateAccount", new[] { "GartenoCreateAccountController", "GartenoCreateAccountController" } },
			{ "ResetPasswordScene", new[] { "ResetPasswordSceneController", "ResetPasswordSceneController" } },
			{ "PracticeIntroduction", new[] { "PracticeIntroductionController", "PracticeIntroductionView" } },
			{ "PreMatch", new[] { "PreMatchController", "PreMatchView" } },
			{ "TennisScene", new[] { "TennisSceneController", "GameView" } },
			{ "DrawView", new[] { "DrawViewController", "DrawViewController" } },
			{ "RankingScene", new[] { "RankingSceneController", "RankingSceneController" } },
			{ "FriendsScene", new[] { "FriendsSceneController", "FriendsSceneController" } },
			{ "ModeSelectionScene", new[] { "ModeSelectionSceneController", "ModeSelectionSceneController" } },
			{ "SDKTestScene", new[] { "SDKTestSceneController", "SDKTestSceneController" } },
			{ "ConfigurationInput", new[] { "ConfigurationInputController", "ConfigurationInputController" } },
			{ "ChangeTourMenu", new[] { "ChangeTourMenuController", "TourSelectionMenu" } },
		};

		class Request
		{
			internal string name;
			internal bool additive;
			internal AsyncOperation operation;
		}

		static List<Request> pending = new List<Request>();

		internal static int IndexOf(string name)
		{
			int index = names.IndexOf(name);
			if (index < 0)
			{
				names.Add(name);
				index = names.Count - 1;
			}
			return index;
		}

		// The load happens at the end of the frame, as in the engine.
		internal static AsyncOperation Enqueue(string name, bool additive)
		{
			AsyncOperation operation = new AsyncOperation();
			pending.Add(new Request { name = name, additive = additive, operation = operation });
			return operation;
		}

		internal static void RunPending()
		{
			while (pending.Count > 0)
			{
				Request r = pending[0];
				pending.RemoveAt(0);
				Load(r);
			}
		}

		static void Load(Request r)
		{
			List<MonoBehaviour> survivors = null;
			if (!r.additive)
			{
				foreach (GameObject go in GameObject.sceneObjects.ToArray())
					if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad)
						go.DestroyGameObject();
				firstShow.Clear();
				survivors = new List<MonoBehaviour>(Lifecycle.behaviours);
				loadedLevelName = r.name;
				loadedLevel = IndexOf(r.name);
				// A scene comes with the engine's default "Main Camera" (the first scene's camera is gone by now).
				if (GameObject.Find("Main Camera") == null)
				{
					GameObject camera = Placeholders.SceneObject("Main Camera");
					camera.tag = "MainCamera";
					camera.AddComponent(typeof(Camera));
				}
			}
			BringUp(r.name);
			r.operation.progress = 1f;
			r.operation.done = true;
			if (survivors != null)
				foreach (MonoBehaviour mb in survivors)
					if (mb.live && !mb.destroyed)
						Lifecycle.Send(mb, "OnLevelWasLoaded", loadedLevel, true);
			if (Host.LevelLoaded != null)
				Host.LevelLoaded(r.name);
		}

		// Creates the level's object with its component; serialized object fields get blank children before Awake.
		static void BringUp(string name)
		{
			string objectName = name + "Controller";
			string className = name;
			string[] entry;
			if (table.TryGetValue(name, out entry))
			{
				objectName = entry[0];
				className = entry[1];
			}
			Type type = Lifecycle.FindType(className, typeof(MonoBehaviour));
			if (type == null || type.IsAbstract)
			{
				Debug.Log("Level '" + name + "': no component class '" + className + "'; nothing brought up");
				return;
			}
			GameObject controller = new GameObject(objectName);
			Component c = controller.AddComponent(type, false);
			Placeholders.FillLevelFields(c);
			bringingUp = true;
			try
			{
				foreach (Component part in controller.components.ToArray())
					Lifecycle.Added(part);
			}
			finally
			{
				bringingUp = false;
			}
			foreach (Component part in controller.components)
				if (part is MonoBehaviour mb && mb.awoken && !mb.live)
					firstShow.Add(mb);
		}

		internal static void Reset()
		{
			pending.Clear();
			names.Clear();
			firstShow.Clear();
			loadedLevelName = "";
			loadedLevel = 0;
		}
	}
}
