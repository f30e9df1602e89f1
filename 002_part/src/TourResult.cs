/*
 * Stores one tour match outcome: the round reached, performance and tour points, and score lists
 * for both sides. It is built either from a SimpleJSON object, where the result arrives as a round
 * key string converted through TourProgress.roundEnum, or from a DataRow whose round column is
 * unboxed straight into the enum. Scores are stored as comma-separated integers, and scoreToStr
 * turns a list back into that form.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityEngine;
using UnityScript.Lang;
	
[System.Serializable]
public class TourResult 
{
	public  string matchId;
	public TourProgress.Round  result;
	public  int performancePoints;
	public  int tourPoints;
	
	/// <summary>
	/// Sum of both kinds of points; e.g. 40 performance and 100 tour points give 140.
	/// </summary>
	public virtual int totalPoints
	{
		get{ return performancePoints + tourPoints; }
	}
	
	public  List<int> playerScore;
	public  List<int> opponentScore;
	public  bool syncRequired;
	
	/// <summary>
	/// New instances start out marked as needing sync.
	/// </summary>
	public TourResult()
	{
		syncRequired = true;
	}
	
	public TourResult(DataRow row)
	{
		rowToEntity(row);
	}
	
	/// <summary>
	/// A missing or non-numeric points field throws from int.Parse; an unknown result key becomes
	/// TourProgress.Round.R1.
	/// </summary>
	public static TourResult parseJSON(JSONClass json)
	{
		TourResult t = new TourResult();
		t.matchId = (string) json["matchId"];
		t.result = TourProgress.roundEnum((string)json["result"]);
		t.tourPoints = int.Parse( (string) json["tourPoints"]);
		t.performancePoints = int.Parse( (string) json["performancePoints"]);
		return t;
	}
	

	public virtual TourResult rowToEntity( DataRow row)
	{
		matchId=  (string)  ((string) (row["matchId"] is string ? row["matchId"] : RuntimeServices.Coerce(row["matchId"], typeof(string)))); 
		// The round column feeds the result field; the boxed value must be a Round or an int for
		// the unboxing cast to succeed.
		result=  (TourProgress.Round) (TourProgress.Round) row["round"];
		tourPoints= RuntimeServices.UnboxInt32(row["tourPoints"]);
		performancePoints= RuntimeServices.UnboxInt32(row["performancePoints"]);
		
		string[] scores = null;
		int _j = 0;
		string str = null;
		try
		{
			// Any failure while reading or parsing leaves playerScore null rather than partly
			// filled: "6,4,7" gives [6,4,7], while "6,4,x" or an empty string gives null.
			playerScore= new List<int>();
			str= (string) ((string) (row["playerScore"] is string ? row["playerScore"] : RuntimeServices.Coerce(row["playerScore"], typeof(string))));
			scores= str.Split(',');
			for (_j = 0; _j < Extensions.get_length(scores); _j++)
			{
				playerScore.Add(int.Parse(scores[_j]));
			}
		}
		catch(Exception e)
		{
			playerScore= null;
		}
		
		try
		{
			opponentScore= new List<int>();
			str= (string) ((string) (row["opponentScore"] is string ? row["opponentScore"] : RuntimeServices.Coerce(row["opponentScore"], typeof(string))));
			scores= str.Split(',');
			for (_j = 0; _j < Extensions.get_length(scores); _j++)
			{
				opponentScore.Add(int.Parse( scores[_j]));
			}
		}
		catch(Exception e)
		{
			opponentScore= null;
		}
		
		scores = null;
		syncRequired= RuntimeServices.UnboxBoolean(row["syncRequired"]);
		return this;
	}

	/// <summary>
	/// Reverses the row format: [6,4,7] becomes "6,4,7", and null or an empty list gives the empty
	/// string.
	/// </summary>
	public virtual string scoreToStr( List<int> score)
	{
		string str = string.Empty;
		if (!RuntimeServices.EqualityOperator(score, null))
		{
			int _count = score.Count;
			for (int _i = 0; _i < _count; _i++)
			{
				str = RuntimeServices.op_Addition(str,  score[_i].ToString());
				if (_i < _count-1)
				{
					str = RuntimeServices.op_Addition(str,  ",");
				}
			}
		}
		return str;
	}
}
