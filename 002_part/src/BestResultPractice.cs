/*
 * Keeps one practice level's best result and converts it from a table row, storing both score
 * lists as comma-separated text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BestResultPractice
{
	public string matchId;
	public int attempts;
	public bool complete;
	public int stars;

	public bool syncRequired;
	public List<int> playerScore;
	public List<int> opponentScore;
	
	/// <summary>
	/// Results built in code start flagged for sync, while results loaded from a row take the flag
	/// from the row.
	/// </summary>
	public BestResultPractice(){
		syncRequired = true;
	}
	
	public BestResultPractice(DataRow row){
		rowToEntity(row);
	}
	
	public virtual BestResultPractice rowToEntity (DataRow row)
	{        
		matchId = (string)row["matchId"];
        attempts = (int)row["attempts"];
        complete = (bool)row["complete"];
        stars = (int)row["stars"];
        syncRequired = (bool)row["syncRequired"];

		try{
			playerScore = new List<int>();
			// Text like "6,4,7" becomes [6,4,7]. A blank or non-numeric piece makes int.Parse
			// throw, and the catch leaves the list null.
			string[] scores =  row["playerScore"].ToString().Split(",".ToCharArray());
			for(int i=0; i<scores.Length; i++){
				playerScore.Add(int.Parse(scores[i]));
			}
		}catch(Exception){
			playerScore = null;
		}

		try{
			opponentScore = new List<int>();
			string[] scores =  row["opponentScore"].ToString().Split(",".ToCharArray());
			for(int i=0; i<scores.Length; i++){
				opponentScore.Add(int.Parse(scores[i]));
			}
		}catch(Exception){
			opponentScore = null;
		}
		
		return this;
	}
	
	/// <summary>
	/// Reverses that parsing: [6,4] gives "6,4", and null gives an empty string, which reads back
	/// as a null list.
	/// </summary>
	public virtual string scoreToStr(List<int> score){
		string st = string.Empty;
		if(score!=null){
			int count = score.Count;
			for(int i=0; i<count; i++){
				st+=score[i];
				if(i<count-1){
					st +=",";
				}
			}	
		}
		
		return st;
		
	}
}
