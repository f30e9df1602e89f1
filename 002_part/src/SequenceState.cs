using System;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

/// <summary>
/// One timed step of an end-of-match sequence: its start time in seconds, the callback, and whether
/// it runs every frame.
/// </summary>
[Serializable]
public class SequenceState
{
	public double time;

	public ICallable func;

	public bool continuous;

	public SequenceState(double time, ICallable func, bool continuous)
	{
		this.time = time;
		this.func = func;
		this.continuous = continuous;
	}
}
