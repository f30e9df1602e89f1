/*
 * Holds a list of placement targets with a cursor that wraps around. It also tests a bounce point
 * against the region PlacementTargetConfig gives for each target.
 */
using System;
using UnityEngine;

[Serializable]
public partial class PlacementTargetComponent {
	private PlacementTarget[] _requiredTargets;
	private int currentTargetIndex;

	public PlacementTargetComponent(PlacementTarget[] requiredTargets) {
		this.requiredTargets = requiredTargets;
	}

	/// <summary>
	/// The setter accepts any object and casts it: a non-array value throws here, while null is
	/// stored and fails on later reads.
	/// </summary>
	public virtual object requiredTargets {
		set {
			_requiredTargets = (PlacementTarget[]) value;
		}
	}

	public virtual PlacementTarget currentTarget {
		get {
			return _requiredTargets[currentTargetIndex];
		}
	}

	/// <summary>
	/// Advances before reading, so with targets [A, B] the first call after reset returns B, then
	/// A.
	/// </summary>
	public virtual PlacementTarget nextTarget() {
		currentTargetIndex = (currentTargetIndex+1) % _requiredTargets.Length;
		return _requiredTargets[currentTargetIndex];
	}

	public virtual void reset() {
		currentTargetIndex = 0;
	}

	/// <summary>
	/// Stops at the first matching region; an empty target list returns false.
	/// </summary>
	public virtual bool isPointInAnyRegion(Point3d bounceLocation) {
		for (var index = 0; index < _requiredTargets.Length; index++) {
			if (isPointInRegion(bounceLocation, PlacementTargetConfig.region(_requiredTargets[index]))) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Uses min and max on each axis so Rects with negative width or height still work; the edges
	/// count as inside. For example, x from 6 with width -6 accepts x in 0..6.
	/// </summary>
	public virtual bool isPointInRegion(Point3d bounceLocation, Rect region) {
		var b = (bounceLocation.x >= Mathf.Min(region.x, region.xMax));
		if (b) {
			b = (bounceLocation.x <= Mathf.Max(region.x, region.xMax));
		}
		if (b) {
			b = (bounceLocation.y >= Mathf.Min(region.y, region.yMax));
		}
		if (b) {
			b = (bounceLocation.y <= Mathf.Max(region.y, region.yMax));
		}
		return b;
	}
}
