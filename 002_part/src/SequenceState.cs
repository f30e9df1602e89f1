/*
 * One step of a finish timeline: a start time, the callback to run and a continuous flag. All
 * three are public, so finish systems shift time in place.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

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

	// A method group or lambda joins as a CallableDelegate.
	public SequenceState(double time, Delegate func, bool continuous) : this(time, new CallableDelegate(func), continuous)
	{
	}
}
