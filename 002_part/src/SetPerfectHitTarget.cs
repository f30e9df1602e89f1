using System;
using UnityEngine;

/// <summary>
/// Picks where a perfectly timed shot lands: HitSystem.calculateHitTarget calls
/// setPerfectHitTarget instead of SetHitTarget when the hit had no timing or reach penalty (NetHitSystem
/// also forces it for serves in the practice drills). It aims with the swipe in the same way, but
/// inside GameConfig's perfect ranges, which lie within the lines and the service box, so the
/// shot always lands in; accuracy only varies the depth and adds a little scatter.
/// </summary>
[Serializable]
public class SetPerfectHitTarget
{
	public static void setPerfectHitTarget(Player player, int hitAccuracy, Vector2 swipeDirection, Hitting hitting)
	{
		SetHitTarget.aim(player, swipeDirection, out double forward, out double across, out double along);

		double x;
		double y;
		if (player.isServing)
		{
			// First and second serves share the perfect ranges.
			double box = -player.courtSide * player.serviceSide;
			double width = SetHitTarget.clamp01(0.5 + 0.5 * across * box + SetHitTarget.scatter(hitAccuracy) * 0.1);
			double depth = SetHitTarget.weighted(hitAccuracy);
			x = box * (GameConfig.perfectServeTargetWidthMin + width * (GameConfig.perfectServeTargetWidthMax - GameConfig.perfectServeTargetWidthMin));
			y = forward * (GameConfig.perfectServeTargetDepthMin + depth * (GameConfig.perfectServeTargetDepthMax - GameConfig.perfectServeTargetDepthMin));
		}
		else
		{
			double width = Math.Max(-1, Math.Min(1, across + SetHitTarget.scatter(hitAccuracy) * 0.1));
			double depth = hitting.dropShot ? 0.1 : 0.6 + 0.3 * Math.Max(0, along);
			depth = SetHitTarget.clamp01(depth + SetHitTarget.scatter(hitAccuracy) * 0.1);
			x = width * GameConfig.perfectShotTargetWidthMax;
			y = forward * (GameConfig.perfectShotTargetDepthMin + depth * (GameConfig.perfectShotTargetDepthMax - GameConfig.perfectShotTargetDepthMin));
		}
		hitting.target.reset(x, y, 0);
	}
}
