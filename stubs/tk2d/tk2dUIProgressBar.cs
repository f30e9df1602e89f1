// Stand-in for 2D Toolkit's tk2dUIProgressBar: keeps the progress value (0 to 1, clamped as 2D Toolkit does); nothing is drawn.
using System;
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	float percent;

	public float Value
	{
		get { return percent; }
		set { percent = Math.Max(0f, Math.Min(1f, value)); }
	}
}
