// Stand-in for the Unity engine's player loop internals: message dispatch by reflection, enable/disable, destroy, frame order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Lifecycle
	{
		internal static int nextOrder;
		// Awake'd behaviours in the order they woke; the frame runs over a snapshot of this list.
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Object> pendingDestroy = new List<Object>();

		internal static float time { get { return Time.time; } }
		internal static int frame { get { return Time.frameCount; } }

		// ---- reflection ----

		static Dictionary<(Type, string, bool), MethodInfo> messageCache = new Dictionary<(Type, string, bool), MethodInfo>();

		// The most-derived method of that name on the runtime type, any visibility, declared below MonoBehaviour,
		// taking one argument when withArgument is true, else none.
		internal static MethodInfo FindMessage(Type type, string name, bool withArgument)
		{
			var key = (type, name, withArgument);
			MethodInfo found;
			if (messageCache.TryGetValue(key, out found))
				return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == (withArgument ? 1 : 0))
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			messageCache[key] = found;
			return found;
		}

		internal static object Invoke(object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				LogException(e);
			}
			return null;
		}

		// Calls the message if the runtime type declares it; an IEnumerator result runs as a coroutine.
		internal static void Send(MonoBehaviour mb, string name, object argument, bool withArgument)
		{
			MethodInfo m = FindMessage(mb.GetType(), name, withArgument);
			if (m == null)
				return;
			object result = Invoke(mb, m, withArgument ? new object[] { argument } : null);
			// Any message that returns an IEnumerator runs as a coroutine in this stub, Awake and
			// Update included, while Unity lets only some messages, such as Start, be coroutines.
			if (result is IEnumerator)
				Coroutines.Start(mb, (IEnumerator)result, name);
		}

		internal static void Send(MonoBehaviour mb, string name)
		{
			Send(mb, name, null, false);
		}

		static Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		// A type by name (global namespace preferred) from every loaded assembly, assignable to baseType.
		internal static Type FindType(string name, Type baseType)
		{
			string key = name + "|" + baseType.FullName;
			Type found;
			if (typeCache.TryGetValue(key, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
				{
					if (t == null || (t.Name != name && t.FullName != name) || !baseType.IsAssignableFrom(t))
						continue;
					if (found == null || (t.Namespace == null && found.Namespace != null))
						found = t;
				}
			}
			// Not-found is not kept: the game's assembly may load later.
			if (found != null)
				typeCache[key] = found;
			return found;
		}

		internal static void LogError(string message)
		{
			Debug.LogError(message);
		}

		internal static void LogException(Exception e)
		{
			Host.Exceptions.Add(e);
			Debug.LogException(e);
		}

		// ---- lifecycle ----

		// A component was added: a behaviour on an active scene object wakes now (Awake, then OnEnable if enabled).
		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || !c.gameObject.inScene || !c.gameObject.activeInHierarchy)
				return;
			Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			mb.awoken = true;
			behaviours.Add(mb);
			Send(mb, "Awake");
			UpdateLive(mb);
		}

		internal static void UpdateLive(MonoBehaviour mb)
		{
			GameObject go = mb.gameObject;
			bool shouldBeLive = mb.awoken && !mb.destroyed && mb.isEnabled && go != null && !go.destroyed && go.inScene && go.activeInHierarchy;
			if (shouldBeLive && !mb.live)
			{
				mb.live = true;
				bool comingUp = Levels.bringingUp;
				Levels.bringingUp = comingUp || Levels.firstShow.Remove(mb);
				try
				{
					Send(mb, "OnEnable");
				}
				finally
				{
					Levels.bringingUp = comingUp;
				}
			}
			else if (!shouldBeLive && mb.live)
			{
				mb.live = false;
				Send(mb, "OnDisable");
			}
		}

		// Activation or parent changed: wake or enable/disable every behaviour below; deactivation stops coroutines.
		internal static void HierarchyChanged(GameObject go)
		{
			if (go == null || go.destroyed)
				return;
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed)
					continue;
				if (active && go.inScene && !mb.awoken)
					Wake(mb);
				else
					UpdateLive(mb);
				if (!active)
					Coroutines.StopAll(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				HierarchyChanged(child.gameObject);
		}

		internal static void Destroying(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
				return;
			if (mb.live)
			{
				mb.live = false;
				Send(mb, "OnDisable");
			}
			Coroutines.StopAll(mb);
			Coroutines.invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
			if (mb.awoken)
				Send(mb, "OnDestroy");
			behaviours.RemoveAll(x => ReferenceEquals(x, mb));
		}

		// ---- frame ----

		static void ForLive(string message, bool startedOnly)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.destroyed && (!startedOnly || mb.started))
					Send(mb, message);
		}

		internal static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.started && !mb.destroyed)
				{
					mb.started = true;
					Send(mb, "Start");
				}
		}

		internal static void Step()
		{
			Time.Advance(Host.FrameStep);
			RunStarts();
			// FixedUpdate runs exactly once per Step here, with the same frame step, while Unity
			// runs it zero or more times per frame to keep to its fixed timestep.
			ForLive("FixedUpdate", true);
			ForLive("Update", true);
			Coroutines.RunInvokes();
			Coroutines.RunFrame();
			ForLive("LateUpdate", true);
			Coroutines.RunEndOfFrame();
			FlushDestroy();
			Levels.RunPending();
			FlushDestroy();
			Input.EndFrame();
		}

		internal static void FlushDestroy()
		{
			while (pendingDestroy.Count > 0)
			{
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch)
					Object.DestroyNow(o);
			}
		}

		internal static void Broadcast(string message, object argument, bool withArgument)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.live && !mb.destroyed)
					Send(mb, message, argument, withArgument);
		}

		internal static void Reset()
		{
			foreach (GameObject go in GameObject.sceneObjects.ToArray())
				if (!go.destroyed && go.transform.parent == null)
					go.DestroyGameObject();
			GameObject.sceneObjects.Clear();
			behaviours.Clear();
			pendingDestroy.Clear();
			Coroutines.Reset();
		}
	}
}
