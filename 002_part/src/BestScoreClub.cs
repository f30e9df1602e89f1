/*
 * Holds a club match's best score, read from a table row by direct casts, so each column must
 * already have the field's type or the cast throws.
 */
using System;

[Serializable]
public class BestScoreClub
{
	public string matchId;
	public string scoreText;
	public int gameDifference;
	public int gameCount;
	
	public BestScoreClub(){
	}
	
	public BestScoreClub(DataRow row){
			rowToEntity(row);
	}
	
	public virtual BestScoreClub rowToEntity (DataRow row)
	{        
		matchId = (string)row["matchId"];
		scoreText = (string)row["scoreText"];
		gameDifference = (int)row["gameDifference"];
		gameCount = (int)row["gameCount"];
		
		return this;
	}
	
}
