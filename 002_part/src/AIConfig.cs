/*
 * Holds publicly writable static doubles named for net and baseline positions, so any change made
 * at run time is seen by every reader.
 */
using System;
using UnityEngine;

[Serializable]
public partial class AIConfig {
	public static double netPositionY = 10;
	public static double netPositionVariation = 2;
	public static double baselinePositionY = 42;
	public static double baselinePositionVariation = 4;
	public static double atNetY = 26;
	public static double nearNetY = 33;
	public static double ballBehindYou = -12;
}
