/*
 * Four transition timing constants, each 0.2, compiled into callers as const values.
 */
using System;

[Serializable]
public class Transitions
{
	public const double scorecardTime = 0.2;
	public const double changeEndsTime = 0.2;
	public const double overlayTextTime = 0.2;	
	public const double menuTransitionTime = 0.2;
}
