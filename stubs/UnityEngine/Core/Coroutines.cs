// Stand-in for the Unity engine's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine) and their scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		// What the routine waits for: null = nothing (resume at resumeFrame), a Coroutine, a WWW or an AsyncOperation.
		internal object waitingOn;
		internal int resumeFrame;
		internal float resumeTime;
		internal bool atEndOfFrame;

		internal Coroutine() { }
	}

	internal static class Coroutines
	{
		internal static List<Coroutine> running = new List<Coroutine>();

		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string methodName;
			internal float due;
		}

		internal static List<Invocation> invokes = new List<Invocation>();

		internal static void Reset()
		{
			running.Clear();
			invokes.Clear();
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null)
				return null;
			if (owner.destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Lifecycle.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive or destroyed");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			running.Add(c);
			Advance(c);
			return c;
		}

		internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in running.ToArray())
				if (ReferenceEquals(c.owner, owner) && match(c))
					Finish(c);
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			Stop(owner, c => true);
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			running.Remove(c);
		}

		// Runs the routine to its next yield and records what it waits for.
		static void Advance(Coroutine c)
		{
			object yielded;
			try
			{
				if (!c.routine.MoveNext())
				{
					Finish(c);
					return;
				}
				yielded = c.routine.Current;
			}
			catch (Exception e)
			{
				Lifecycle.LogException(e);
				Finish(c);
				return;
			}
			if (c.done)
				return;
			c.waitingOn = null;
			c.atEndOfFrame = false;
			c.resumeTime = 0f;
			c.resumeFrame = Lifecycle.frame + 1;
			if (yielded is IEnumerator)
				yielded = Start(c.owner, (IEnumerator)yielded, null);
			if (yielded is WaitForSeconds)
				c.resumeTime = Lifecycle.time + ((WaitForSeconds)yielded).seconds;
			else if (yielded is WaitForEndOfFrame)
				c.atEndOfFrame = true;
			else if (yielded is Coroutine || yielded is WWW || yielded is AsyncOperation)
				c.waitingOn = yielded;
		}

		static bool Ready(Coroutine c)
		{
			if (c.atEndOfFrame)
				return false;
			if (c.waitingOn is Coroutine)
				return ((Coroutine)c.waitingOn).done;
			if (c.waitingOn is WWW)
				return ((WWW)c.waitingOn).isDone;
			if (c.waitingOn is AsyncOperation)
				return ((AsyncOperation)c.waitingOn).isDone;
			return c.resumeFrame <= Lifecycle.frame && c.resumeTime <= Lifecycle.time;
		}

		// Resumes, in start order, every routine whose wait is over (routines started in this pass wait for the next frame).
		internal static void RunFrame()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && Ready(c))
					Advance(c);
		}

		internal static void RunEndOfFrame()
		{
			foreach (Coroutine c in running.ToArray())
				if (!c.done && c.atEndOfFrame)
				{
					c.atEndOfFrame = false;
					Advance(c);
					// A routine that yields WaitForEndOfFrame again waits for the next frame's end.
				}
		}

		internal static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (i.due > Lifecycle.time || !invokes.Contains(i))
					continue;
				invokes.Remove(i);
				if (i.owner.destroyed)
					continue;
				System.Reflection.MethodInfo m = Lifecycle.FindMessage(i.owner.GetType(), i.methodName, false);
				if (m == null)
					Lifecycle.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.methodName + " couldn't be called.");
				else
					Lifecycle.Invoke(i.owner, m, null);
			}
		}
	}
}
