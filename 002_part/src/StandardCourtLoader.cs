/*
 * Loads the "StandardCourtRenderer" scene additively, keeps its renderer component across scene
 * loads, and announces it through the static onLoaded signal. A repeat load call dispatches the
 * cached renderer at once. A call made during loading starts nothing new, since the pending
 * coroutine dispatches to every listener when it ends. Coroutines run on a hidden, persistent host
 * object created on demand.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class StandardCourtLoader
{
    [NonSerialized]
    public static Signal1 onLoaded = new Signal1(typeof(StandardCourtRenderer));
    [NonSerialized]
    private static bool inProgress;
    [NonSerialized]
    private static StandardCourtRenderer _courtCache;
    [NonSerialized]
    private static MonoBehaviour _gameObject;

    private static MonoBehaviour gameObject()
    {
        if (_gameObject == null)
        {
            _gameObject = new GameObject("StandardCourtLoader").AddComponent<MonoBehaviour>();
            UnityEngine.Object.DontDestroyOnLoad(_gameObject);
        }
        return _gameObject;
    }

    public static void load()
    {
        if (_courtCache)
        {
            StandardCourtLoader.onLoaded.dispatch(_courtCache);
            return;
        }
        if (!StandardCourtLoader.inProgress)
        {
            StandardCourtLoader.gameObject().StartCoroutine(StandardCourtLoader.loadAsync("StandardCourtRenderer", typeof(StandardCourtRenderer)));
        }
    }

    public static void unload()
    {
        // The cached court is destroyed only when onLoaded has no listeners left, so any listener
        // that stays subscribed keeps it alive.
        if (StandardCourtLoader.onLoaded.numListeners == 0 && _courtCache)
        {
            UnityEngine.Object.Destroy(_courtCache.gameObject);
            _courtCache = null;
        }
    }

    private static IEnumerator loadAsync(string levelName, Type type)
    {
        StandardCourtLoader.inProgress = true;
        yield return 0;
        AsyncOperation async = Application.LoadLevelAdditiveAsync(levelName);
        while (!async.isDone)
        {
            yield return 0;
        }
        StandardCourtLoader.inProgress = false;
        // The level must contain an object named like the level that carries the renderer
        // component.
        StandardCourtLoader._courtCache = (StandardCourtRenderer)GameObject.Find(levelName).GetComponent(type);
        UnityEngine.Object.DontDestroyOnLoad(StandardCourtLoader._courtCache);
        StandardCourtLoader.onLoaded.dispatch(StandardCourtLoader._courtCache);
        // Runs right after dispatch, so if every listener removed itself during dispatch, the
        // court is discarded immediately.
        StandardCourtLoader.unload();
        yield break;
    }
}
