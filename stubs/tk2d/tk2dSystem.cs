// Stand-in for 2D Toolkit's tk2dSystem: the asset platform ("1x", "2x", "4x") the game picks.
public class tk2dSystem
{
	static string currentPlatform = "1x";

	public static string CurrentPlatform
	{
		get { return currentPlatform; }
		set { currentPlatform = value; }
	}

	// The stand-ins' own reset (not 2D Toolkit API), for Host.Reset.
	internal static void Reset()
	{
		currentPlatform = "1x";
	}
}
