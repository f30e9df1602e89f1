using System;
using UnityEngine;

/// <summary>
/// Picks where an ordinary (not perfectly timed) shot lands: HitSystem.calculateHitTarget calls
/// setHitTarget with the hitter, the accuracy it worked out from the timing, and the swipe, and
/// the result goes to hitting.target, a point on the ground of the other half. The ranges come
/// from GameConfig and reach beyond the lines, so a poorly struck ball can land long, wide or,
/// on a serve, outside the service box. Higher accuracy keeps the landing point nearer the aim.
/// </summary>
[Serializable]
public class SetHitTarget
{
	/// <summary>
	/// Serves: the box is chosen by the server's service side (diagonally across), the swipe
	/// across the court aims toward the T or wide, and the depth falls inside the serve depth
	/// range. Other shots: the swipe across the court aims left or right, a forward swipe aims
	/// deeper, and a drop shot aims short.
	/// </summary>
	public static void setHitTarget(Player player, int hitAccuracy, Vector2 swipeDirection, Hitting hitting)
	{
		aim(player, swipeDirection, out double forward, out double across, out double along);

		double x;
		double y;
		if (player.isServing)
		{
			double depthMin = GameConfig.serveTargetDepthMin;
			double depthMax = GameConfig.serveTargetDepthMax;
			double widthMin = GameConfig.serveTargetWidthMin;
			double widthMax = GameConfig.serveTargetWidthMax;
			if (player.secondServe)
			{
				depthMin = GameConfig.secondServeTargetDepthMin;
				depthMax = GameConfig.secondServeTargetDepthMax;
				widthMin = GameConfig.secondServeTargetWidthMin;
				widthMax = GameConfig.secondServeTargetWidthMax;
			}
			// The server stands on the side courtSide * serviceSide of the centre line, so the box
			// is on the other side.
			double box = -player.courtSide * player.serviceSide;
			// A swipe toward the box's sideline aims wide, toward the centre line aims down the T.
			double aim = 0.5 + 0.35 * across * box;
			double width = clamp01(aim + scatter(hitAccuracy) * 0.25);
			double depth = weighted(hitAccuracy);
			x = box * (widthMin + width * (widthMax - widthMin));
			y = forward * (depthMin + depth * (depthMax - depthMin));
		}
		else
		{
			// A full sideways swipe aims at the line; the scatter can carry the ball past it.
			double width = Math.Max(-1, Math.Min(1, across * 0.7 + scatter(hitAccuracy) * 0.3));
			double depth = hitting.dropShot ? 0.1 : 0.5 + 0.25 * Math.Max(0, along);
			depth = clamp01(depth + scatter(hitAccuracy) * 0.2);
			x = width * GameConfig.shotTargetWidthMax;
			y = forward * (GameConfig.shotTargetDepthMin + depth * (GameConfig.shotTargetDepthMax - GameConfig.shotTargetDepthMin));
		}
		hitting.target.reset(x, y, 0);
	}

	/// <summary>
	/// The swipe as aims, also for SetPerfectHitTarget: forward is the sign of y on the other half,
	/// across the swipe's share across the court (-1..1), along its share toward the far baseline.
	/// </summary>
	public static void aim(Player player, Vector2 swipeDirection, out double forward, out double across, out double along)
	{
		// y of the target is on the other half: the hitter's court side is the sign of its own half.
		forward = -player.courtSide;
		across = 0;
		along = 1;
		double length = Math.Sqrt((double)swipeDirection.x * swipeDirection.x + (double)swipeDirection.y * swipeDirection.y);
		// No swipe at all aims straight down the middle.
		if (length > 0)
		{
			across = swipeDirection.x / length;
			along = swipeDirection.y * forward / length;
		}
	}

	/// <summary>
	/// A draw in 0..1 around 0.5; the higher the accuracy, the closer to 0.5 (WeightedRandom
	/// averages that many uniform draws). Accuracy below 1 counts as 1.
	/// </summary>
	public static double weighted(int hitAccuracy)
	{
		return WeightedRandom.Get(hitAccuracy < 1 ? 1 : hitAccuracy);
	}

	/// <summary>
	/// A deviation in -1..1 around 0, narrower for higher accuracy.
	/// </summary>
	public static double scatter(int hitAccuracy)
	{
		return (weighted(hitAccuracy) - 0.5) * 2;
	}

	public static double clamp01(double value)
	{
		return value < 0 ? 0 : (value > 1 ? 1 : value);
	}
}
