/*
 * Holds one match's best-score record, with score text, game and set counts and differences, a win
 * flag and stars, filled column by column from a DataRow.
 */
using System;
using System.Data;

[Serializable]
public class BestScoreWorldDom {
	public  string		matchId;
	public  string		scoreText;
	public 	int			matchStatsId;
	public int			gameDifference;
	public int			gameCount;
	public int			setDifference;
	public int			setCount;
	public bool			won;
	public int			stars;

	public BestScoreWorldDom() {}

	public BestScoreWorldDom( DataRow row ) {
		rowToEntity( row );
	}

	/// <summary>
	/// Each column is cast directly, so a missing column throws, and a DBNull or mismatched type
	/// throws InvalidCastException; it returns this so the call can be chained.
	/// </summary>
	public BestScoreWorldDom rowToEntity( DataRow row ) {
		matchId				= (string)row["matchId"];
		scoreText			= (string)row["scoreText"];
		gameDifference		= (int)row["gameDifference"];
		gameCount			= (int)row["gameCount"];
		setDifference		= (int)row["setDifference"];
		setCount			= (int)row["setCount"];
		won					= (bool)row["won"];
		stars				= (int)row["stars"];

		return this;
	}
}
