/// <summary>
/// Names for the tournament results the tour list compares against: a result is a
/// TourProgress.Round, the last round reached (WINNER = won the final, RUNNER_UP = lost it, LOSE =
/// any result).
/// </summary>
public static class TournamentState
{
	public static class Result
	{
		public const TourProgress.Round LOSE = TourProgress.Round.R1;
		public const TourProgress.Round RUNNER_UP = TourProgress.Round.R6;
		public const TourProgress.Round WINNER = TourProgress.Round.Finish;
	}
}
