/*
 * Token rules for tour rounds; getTokensAchieved gives the tokens earned for a round reached.
 */
using Boo.Lang;

public static class TourConfig
{
	// 0-7 tokens: for R0-R7
	public const int enteringTournamentTokens			= 1;
	public const int winningRoundOneTokens				= 1;
	public const int winningRoundTwoTokens				= 1;
	public const int winningRoundThreeTokens			= 1;
	public const int winningQuaterFinalsTokens			= 1;
	public const int winningSemiFinalsTokens			= 1;
	public const int winningFinalsTokens				= 1;
	
	//rewards
	public const int numberOfWildCardsInPack			= 3;
	
	/// <summary>
	/// A forfeit gives 0. Otherwise R1 to R6 give 1 to 6, Finish gives 7, and any other round gives
	/// 0.
	/// </summary>
	public static int getTokensAchieved(TourProgress.Round round, bool forfeited)
	{
		int tokensAchieved		= 0;
		if(forfeited){
			
			tokensAchieved			= 0;
			
		}else{
			switch(round)
			{
				case TourProgress.Round.R1:
					tokensAchieved	= 1;
					break;
				case TourProgress.Round.R2:
					tokensAchieved	= 2;
					break;
				case TourProgress.Round.R3:
					tokensAchieved	= 3;
					break;
				case TourProgress.Round.R4:
					tokensAchieved	= 4;
					break;
				case TourProgress.Round.R5:
					tokensAchieved	= 5;
					break;
				case TourProgress.Round.R6:
					tokensAchieved	= 6;
					break;
				case TourProgress.Round.Finish:
					tokensAchieved	= 7;
					break;
				default:
					tokensAchieved	= 0;
					break;
			}
		}
		return tokensAchieved;
	}
}
