using System;

/// <summary>
/// A ball-machine delivery zone on the near (player's) half: depth (short, deep, net, long) by
/// width (narrow, medium, wide) by side. BallDeliveryConfig.region gives the Rect of each value,
/// and BallMachineConfig lists the sequence a drill feeds.
/// </summary>
[Serializable]
public enum Delivery
{
	shortNarrowLeft,
	shortNarrowRight,
	shortMediumLeft,
	shortMediumRight,
	shortWideLeft,
	shortWideRight,
	deepNarrowLeft,
	deepNarrowRight,
	deepMediumLeft,
	deepMediumRight,
	netNarrowLeft,
	netNarrowRight,
	netMediumLeft,
	netMediumRight,
	longNarrowLeft,
	longNarrowRight,
	longMediumLeft,
	longMediumRight
}
