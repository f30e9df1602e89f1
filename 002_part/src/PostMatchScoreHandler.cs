using System;

/// <summary>
/// Stores a finished match's score in the way its game mode needs (tour, live, practice, boss
/// practice); the match config carries one, and Tennis and Practice call it at the end of a match.
/// </summary>
public interface PostMatchScoreHandler
{
	void storeScore(MatchConfig match, ScoreConfig playerScore, ScoreConfig opponentScore, Score playerMatchScore, Score opponentMatchScore, TimeSpan playDuration);
}
