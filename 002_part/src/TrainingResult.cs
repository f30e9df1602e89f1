/*
 * Holds the outcome of one training match: player and match ids, a result string, and both score
 * lists. It loads from a DataRow, with the player id passed in separately, or from SimpleJSON, and
 * writes back out through toHashtable. Scores travel as comma-separated integers, converted by
 * strToScore on the way in and by scoreToStr on the way out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TrainingResult 
{
	public  string playerId;
	public  string matchId;
	public  string result ;
	public  List<int> playerScore;
	public  List<int> opponentScore;
	public  bool syncRequired;
	
	private bool _TrainingResult_initialized;
	
	public TrainingResult()
	{
		if (_TrainingResult_initialized) return;
		syncRequired = false;
		_TrainingResult_initialized = true;
	}
	
	/// <summary>
	/// syncRequired is not defaulted here; rowToEntity sets it from the row.
	/// </summary>
	public TrainingResult(string playerId, DataRow row)
	{
		if (!_TrainingResult_initialized)
		{
			_TrainingResult_initialized = true;
		}
		rowToEntity(playerId, row);
	}
	

	/// <summary>
	/// result is not read from the row and keeps its prior value. A missing column or a
	/// syncRequired that is not a boxed bool throws.
	/// </summary>
	public virtual TrainingResult rowToEntity(string playerId, DataRow row)
	{
		this.playerId = playerId;
		matchId =  (string)  ((string) (row["matchId"] is string ? row["matchId"] : RuntimeServices.Coerce(row["matchId"], typeof(string)))); 
		playerScore = strToScore((string)  ((string) (row["playerScore"] is string ? row["playerScore"] : RuntimeServices.Coerce(row["playerScore"], typeof(string))))); 
		opponentScore = strToScore((string)  ((string) (row["opponentScore"] is string ? row["opponentScore"] : RuntimeServices.Coerce(row["opponentScore"], typeof(string))))); 
		syncRequired= RuntimeServices.UnboxBoolean(row["syncRequired"]);
		return this;
	}

	public static TrainingResult parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// syncRequired is left untouched: false on a new instance and the caller's value on a reused
	/// one.
	/// </summary>
	public static TrainingResult parseJSON(JSONClass json, TrainingResult trainingResult)
	{
		if (RuntimeServices.EqualityOperator(trainingResult, null))
		{
			trainingResult = new TrainingResult();
		}
		trainingResult.playerId=  (string) json["playerId"];
		trainingResult.matchId = (string) json["matchId"];
		trainingResult.result = (string) json["result"];
		trainingResult.playerScore = trainingResult.strToScore((string) json["playerScore"]);
		trainingResult.opponentScore = trainingResult.strToScore((string) json["opponentScore"]);
		return trainingResult;
	}

	/// <summary>
	/// Null or empty input gives an empty list, and "3,1" gives [3,1]; any part that fails to
	/// parse, e.g. in "3,,1", gives null instead of a partial list, so callers must handle both an
	/// empty list and null.
	/// </summary>
	public virtual List<int> strToScore( string str)
	{
		string[] scores = null;
		int _j = 0;
		List<int> score = new List<int>();
		if (!string.IsNullOrEmpty(str))
		{
			try
			{
				scores = str.Split(',');
				for (_j = 0; _j < Extensions.get_length(scores); _j++)
				{
					score.Add(int.Parse(scores[_j]));
				}
			}
			catch(Exception e)
			{
				score = null;
			}
			return score;
		}
		return score;
	}
	
	public virtual  string scoreToStr( List<int> score)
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
	
	/// <summary>
	/// Null score lists are left out of the table, while an empty list is written as the empty
	/// string; syncRequired is not included.
	/// </summary>
	public virtual  Hashtable toHashtable()
	{
		Hashtable table = new Hashtable();
		table[ "playerId"] =  playerId;
		table[ "matchId"] =  matchId;
		table[ "result" ] =  result;
		if (!RuntimeServices.EqualityOperator(playerScore,  null))
		{
			table[ "playerScore"] = scoreToStr(playerScore);
		}
		if (!RuntimeServices.EqualityOperator(opponentScore,  null))
		{
			table[ "opponentScore"] =  scoreToStr(opponentScore);
		}
		return table;
	}
}
