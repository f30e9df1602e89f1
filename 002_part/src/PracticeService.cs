/*
 * A serve drill that stores the required serve kind, whether a serve was attempted or lost,
 * whether the ball was hit, and whether that hit was flaming.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PracticeService : PracticeComponent {
	public PracticeService.Type requiredType;
	public bool flaming;
	public bool attemptedServe;
	public bool wasBallHit;
	public bool changeTarget;

	/// <summary>
	/// Does not call reset; the added flags start false as C# defaults, which match their reset
	/// values.
	/// </summary>
	public PracticeService(int requiredScore, int maximumAttempts, PracticeService.Type requiredType) : base(requiredScore, maximumAttempts) {
		this.requiredType = requiredType;
	}

	public override void reset() {
		base.reset();
		flaming = false;
		attemptedServe = false;
		wasBallHit = false;
		changeTarget = false;
	}

	public virtual void serveLost() {
		attemptedServe = true;
	}

	/// <summary>
	/// Overwrites flaming on each hit, so only the latest hit's value is kept.
	/// </summary>
	public virtual void ballHit(bool flaming) {
		this.flaming = flaming;
		wasBallHit = true;
	}

	[Serializable]
	public enum Type {
		Serve,
		Flamer,
		Ace,
		None,
	}
}
