/*
 * A timing drill that records any in-play bounce and the flaming state of the latest hit.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PracticeTiming : PracticeComponent {
	/// <summary>
	/// Fixed at construction; reset does not change it.
	/// </summary>
	public readonly bool isConsecutive;
	public bool flaming;
	public bool wasballHit;
	public bool endMatch;
	public bool ballBounced;

	public PracticeTiming(int requiredScore, int maximumAttempts, bool isConsecutive) : base(requiredScore, maximumAttempts) {
		this.isConsecutive = isConsecutive;
		flaming = false;
	}

	public override void reset() {
		base.reset();
		flaming = false;
		wasballHit = false;
		ballBounced = false;
		endMatch = false;
	}

	/// <summary>
	/// Unlike PracticePlacement, any in-play bounce counts, whatever the bounce count. The position
	/// argument is not used.
	/// </summary>
	public virtual void ballBounce(Point3d position, int bounces, bool inPlay) {
		if (inPlay) ballBounced = true;
	}

	/// <summary>
	/// Each hit overwrites flaming with the latest value.
	/// </summary>
	public virtual void ballHit(bool flame) {
		wasballHit = true;
		flaming = flame;
	}
}
