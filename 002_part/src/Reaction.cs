/*
 * Holds a countdown, an event name and a reacting flag, with no behaviour of its own.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Reaction: MonoBehaviour {
	public double timeRemaining;
	public String eventName;
	public bool isReacting;
}
