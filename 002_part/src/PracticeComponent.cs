/*
 * Base state for practice drills: a required score, a score, attempts left, and request flags.
 * incrementScore, resetScore and decrementAttempt only raise flags. In the code shown,
 * currentScore and remainingAttempts change only in the constructor and in reset, so the counters
 * move only where these flags are read.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PracticeComponent {
	/// <summary>
	/// readonly, so it stays as given to the constructor and reset cannot change it.
	/// </summary>
	public readonly int requiredScore;
	public int currentScore;
	public int remainingAttempts;
	public readonly int maxAttempts;

	public bool wasAttemptDecremented;
	public bool scoreIncremented;
	public bool scoreReset;
	public bool attemptDecremented;
	public double showMatchEndAfterTime;
	public bool matchEnded;

	public PracticeComponent(int requiredScore, int maximumAttempts) : base() {
		this.requiredScore = requiredScore;
		remainingAttempts = maximumAttempts;
		currentScore = 0;
		maxAttempts = maximumAttempts;
		// This one-second delay is also restored by reset.
		showMatchEndAfterTime = 1f;
	}

	/// <summary>
	/// Restores attempts from maxAttempts; requiredScore and maxAttempts are not touched.
	/// </summary>
	public virtual void reset() {
		remainingAttempts = maxAttempts;
		currentScore = 0;
		wasAttemptDecremented = false;
		scoreIncremented = false;
		scoreReset = false;
		attemptDecremented = false;
		matchEnded = false;
		showMatchEndAfterTime = 1f;
	}

	public virtual void incrementScore() {
		scoreIncremented = true;
	}

	public virtual void resetScore() {
		scoreReset = true;
	}

	public virtual void decrementAttempt() {
		attemptDecremented = true;
	}
}
