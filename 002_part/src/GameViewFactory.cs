/// <summary>
/// Maps a match to a view name: timing, placement and service ids use PracticeGameView, and all
/// others TennisScene.
/// </summary>
public static class GameViewFactory
{
	public static string GameView(MatchConfig match)
	{
		if (GameModes.isTiming(match.id) || GameModes.isPlacement(match.id) || GameModes.isService(match.id))
		{
			return "PracticeGameView";
		}
		return "TennisScene";
	}
}
