using System;

/// <summary>
/// A target zone of the placement and service drills on the far half of the court.
/// PlacementTargetConfig.region gives the Rect of each value; PlacementTargetComponent cycles
/// through the targets a drill requires, and PlacementTargetDisplay shows the current one.
/// </summary>
[Serializable]
public enum PlacementTarget
{
	netLeft,
	netRight,
	farLeft,
	farRight,
	nearLeft,
	nearRight,
	sideLeft,
	sideRight
}
