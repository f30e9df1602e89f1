/*
 * Holds a slam result read from a table row by direct casts; slamId is filled from the row's
 * matchId column.
 */
using System;

[Serializable]
public class BestResultSlam
{
	public string slamId;
	public string playerId;
	public int roundsWon;
	public int timesWon;
	
	public BestResultSlam(){
	}
	
	public BestResultSlam(DataRow row){
			rowToEntity(row);
	}
	
	public virtual BestResultSlam rowToEntity (DataRow row)
	{        
		slamId = (string)row["matchId"];
		playerId = (string)row["playerId"];
		roundsWon = (int)row["roundsWon"];
		timesWon = (int)row["timesWon"];
		
		return this;
	}
	
}
