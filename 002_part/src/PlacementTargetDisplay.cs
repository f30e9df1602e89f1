/*
 * A MonoBehaviour that holds one fading panel and one count label for each of the eight
 * PlacementTarget values. count and panel map a target to its label or panel.
 * updatePlacementTarget shifts the current target into lastTarget. reset hides every panel and
 * sets every label back to "1". None of these methods reads or sets changingTarget or
 * timeRemaining.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlacementTargetDisplay : MonoBehaviour {

	public PlacementTarget currentTarget;
	public PlacementTarget lastTarget;
	public bool changingTarget;
	/// <summary>
	/// Read once from Scorecard.scorecardTransitionTime in the constructor, so later changes to
	/// that static are not picked up.
	/// </summary>
	public readonly float changingTargetTime;
	public float timeRemaining;

	public AlphaChannel netLeft;
	public AlphaChannel netRight;
	public AlphaChannel farLeft;
	public AlphaChannel farRight;
	public AlphaChannel nearLeft;
	public AlphaChannel nearRight;
	public AlphaChannel sideLeft;
	public AlphaChannel sideRight;

	public CCText countNetLeft;
	public CCText countNetRight;
	public CCText countFarLeft;
	public CCText countFarRight;
	public CCText countNearLeft;
	public CCText countNearRight;
	public CCText countSideLeft;
	public CCText countSideRight;

	public PlacementTargetDisplay() {
		changingTargetTime = ((float) Scorecard.scorecardTransitionTime);
	}

	/// <summary>
	/// Only records targets; panels and labels are not changed here. Calling it twice with the same
	/// target leaves lastTarget equal to currentTarget.
	/// </summary>
	public virtual void updatePlacementTarget(PlacementTarget target) {
		lastTarget = currentTarget;
		currentTarget = target;
	}

	/// <summary>
	/// Every panel and label field must be assigned before this runs; any missing one throws.
	/// </summary>
	public virtual void reset() {
		netLeft.alpha = ((float) 0);
		netRight.alpha = ((float) 0);
		farLeft.alpha = ((float) 0);
		farRight.alpha = ((float) 0);
		nearLeft.alpha = ((float) 0);
		nearRight.alpha = ((float) 0);
		sideLeft.alpha = ((float) 0);
		sideRight.alpha = ((float) 0);
		countNetLeft.Text = "1";
		countNetRight.Text = "1";
		countFarLeft.Text = "1";
		countFarRight.Text = "1";
		countNearLeft.Text = "1";
		countNearRight.Text = "1";
		countSideLeft.Text = "1";
		countSideRight.Text = "1";
	}

	/// <summary>
	/// Returns null for a value outside the eight listed targets, so callers must check before
	/// using the result.
	/// </summary>
	public virtual CCText count(PlacementTarget target) {
		switch (target) {
			case PlacementTarget.netLeft:
				return countNetLeft;
			case PlacementTarget.netRight:
				return countNetRight;
			case PlacementTarget.farLeft:
				return countFarLeft;
			case PlacementTarget.farRight:
				return countFarRight;
			case PlacementTarget.nearLeft:
				return countNearLeft;
			case PlacementTarget.nearRight:
				return countNearRight;
			case PlacementTarget.sideLeft:
				return countSideLeft;
			case PlacementTarget.sideRight:
				return countSideRight;
		}
		return null;
	}

	/// <summary>
	/// Same mapping as count but for the panels; it also returns null for any other target.
	/// </summary>
	public virtual AlphaChannel panel(PlacementTarget target) {
		switch (target) {
			case PlacementTarget.netLeft:
				return netLeft;
			case PlacementTarget.netRight:
				return netRight;
			case PlacementTarget.farLeft:
				return farLeft;
			case PlacementTarget.farRight:
				return farRight;
			case PlacementTarget.nearLeft:
				return nearLeft;
			case PlacementTarget.nearRight:
				return nearRight;
			case PlacementTarget.sideLeft:
				return sideLeft;
			case PlacementTarget.sideRight:
				return sideRight;
		}
		return null;
	}
}
