/*
 * Maps lower-case surface names to display names; any other input, null included, yields Hard.
 */
using System;

[Serializable]
public class Surfaces
{
	public static string hard			= "Hard";
	public static string clay			= "Clay";
	public static string grass			= "Grass";
	
	public static string toSurface(string surface)
	{
		switch(surface)
		{
			case "hard":
				return hard;
			case "clay":
				return clay;
			case "grass":
				return grass;
		}
		return Surfaces.hard;
	}
}
