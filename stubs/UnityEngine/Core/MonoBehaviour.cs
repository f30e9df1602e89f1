// Stand-in for the Unity engine's MonoBehaviour: the script base class with message methods, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		// OnEnable has run and OnDisable has not (the behaviour is enabled on an active object).
		internal bool live;
		internal int order = ++Lifecycle.nextOrder;

		public MonoBehaviour() { }

		internal override void ResetForCopy(GameObject newOwner)
		{
			base.ResetForCopy(newOwner);
			awoken = false;
			started = false;
			live = false;
			order = ++Lifecycle.nextOrder;
		}

		internal override void OnEnabledChanged()
		{
			Lifecycle.UpdateLive(this);
		}

		// The engine messages. The lifecycle calls the most-derived method of each name found on the runtime type,
		// whether it overrides these or hides them, and never these empty ones.
		public virtual void Awake() { }
		public virtual void Start() { }
		public virtual void Update() { }
		public virtual void FixedUpdate() { }
		public virtual void LateUpdate() { }
		public virtual void OnEnable() { }
		public virtual void OnDisable() { }
		public virtual void OnDestroy() { }
		public virtual void OnGUI() { }
		public virtual void OnValidate() { }
		public virtual void OnApplicationPause(bool pause) { }
		public virtual void OnApplicationQuit() { }
		public virtual void OnLevelWasLoaded(int level) { }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return Coroutines.Start(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Lifecycle.FindMessage(GetType(), methodName, value != null) ?? Lifecycle.FindMessage(GetType(), methodName, value == null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Lifecycle.LogError("Coroutine '" + methodName + "' couldn't be started on " + name);
				return null;
			}
			IEnumerator routine = (IEnumerator)Lifecycle.Invoke(this, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
			return Coroutines.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutines.Stop(this, c => c.methodName == methodName);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Coroutines.Stop(this, c => ReferenceEquals(c.routine, routine));
		}

		public void StopAllCoroutines()
		{
			Coroutines.Stop(this, c => true);
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			Coroutines.invokes.Add(new Coroutines.Invocation { owner = this, methodName = methodName, due = Lifecycle.time + time });
		}
	}
}
