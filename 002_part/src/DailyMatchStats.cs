/*
 * Holds each side's result of a daily match, with the score as text plus set, game and point
 * counts, and a latitude and longitude, read column by column from a DataRow.
 */
using System;
using System.Data;

[Serializable]
public class DailyMatchStats {
	public string			id;
	public string			playerScore;
	public int              playerSets;
	public int              playerGames;
	public int              playerPoints;
	public string			opponentScore;
	public int              opponentSets;
	public int              opponentGames;
	public int              opponentPoints;
	public double			latitude;
	public double			longitude;

	public DailyMatchStats() {
	}
	
	public DailyMatchStats( DataRow row ) {
		rowToEntity( row );
	}
	
	public DailyMatchStats rowToEntity( DataRow row ) {
		id					= (string)row["id"];
		playerScore			= (string)row["playerScore"];

		playerSets			= (int)row["playerSets"];
		playerGames			= (int)row["playerGames"];
		playerPoints		= (int)row["playerPoints"];

		opponentScore		= (string)row["opponentScore"];

		opponentSets		= (int)row["opponentSets"];
		opponentGames		= (int)row["opponentGames"];
		opponentPoints		= (int)row["opponentPoints"];
		// Both coordinates are unboxed as double, so the columns must hold doubles; a float or
		// decimal value throws InvalidCastException.
		latitude			= (double)row["latitude"];
		longitude			= (double)row["longitude"];

		return this;
	}
}
