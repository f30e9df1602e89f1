/*
 * Fixed depth values for game displays, each shifted by the same depthAdjustment of 41 so their
 * relative order is kept. For example, court becomes 241 and textOverlay -59. scoreCard and
 * tutorialOverlay share -109.
 */
using UnityEngine;
using System;

[Serializable]
public class GameDisplayDepths
{
	//for iPhones / small devices
	private static double depthAdjustment			= 41;

	public static double court						= 200 + depthAdjustment;
	public static double placementTarget			= 200 - 10 + depthAdjustment;

	public static double textOverlay				= -100 + depthAdjustment;
	public static double pracometer					= -110 + depthAdjustment;
	public static double pauseHint					= -115 + depthAdjustment;
	public static double courtBlur					= -120 + depthAdjustment;
	public static double courtBlur2					= -121 + depthAdjustment;
	public static double scoreBoard					= -130 + depthAdjustment;
	public static double pauseButton				= -140 + depthAdjustment;
	public static double pauseButtonHeartbeat		= -141 + depthAdjustment;
	public static double scoreCard					= -150 + depthAdjustment;
	public static double tutorialOverlay			= -150 + depthAdjustment;
	public static double matchResult				= -155 + depthAdjustment;
	public static double finalScoreCard				= -160 + depthAdjustment;

	public static double practiceLevelProgress		= -165 + depthAdjustment;
}
