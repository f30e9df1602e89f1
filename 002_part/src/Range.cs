/*
 * Serializable pair of double bounds, a min and a max value.
 */
using System;
using UnityEngine;


[Serializable]
public class Range
{
	public double min;
	public double max;
}
