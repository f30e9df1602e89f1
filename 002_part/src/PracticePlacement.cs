/*
 * A placement drill that records whether the ball was hit and where its first in-play bounce
 * landed. It adds a flag for consecutive scoring and a flag for any target.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PracticePlacement : PracticeComponent {
	public bool isConsecutive;
	public bool ballBounced;
	public bool inPlay;
	public bool wasballHit;
	/// <summary>
	/// A single Point3d that ballBounce fills through assign, so the field keeps the same object.
	/// </summary>
	public Point3d bounceLocation = new Point3d(0, 0, 0);
	public bool endMatch;
	public bool hitAny;

	public PracticePlacement(int requiredScore, int maximumAttempts, bool isConsecutive) : base(requiredScore, maximumAttempts)
	{
		this.isConsecutive = isConsecutive;
		// reset is called from the constructor so the bounce and hit flags start cleared. Neither
		// reset clears isConsecutive or hitAny, so both stay as constructed.
		reset();
		hitAny = false;
	}

	public PracticePlacement(int requiredScore, int maximumAttempts, bool isConsecutive, bool hitAny) : base(requiredScore, maximumAttempts)
	{
		this.isConsecutive = isConsecutive;
		reset();
		this.hitAny = hitAny;
	}

	public override void reset() {
		base.reset();
		ballBounced = false;
		inPlay = false;
		wasballHit = false;
		endMatch = false;
	}

	/// <summary>
	/// The flame argument is ignored; only the hit is recorded.
	/// </summary>
	public virtual void ballHit(bool flame) {
		wasballHit = true;
	}

	/// <summary>
	/// Only the first bounce of a ball in play is stored; later bounces and out-of-play bounces are
	/// ignored. The stored inPlay is therefore only ever set to true here.
	/// </summary>
	public virtual void ballBounce(Point3d position, int bounces, bool inPlay) {
		if ((inPlay && bounces == 1)) {
			ballBounced = true;
			bounceLocation.assign(position);
			this.inPlay = inPlay;
		}
	}
}
