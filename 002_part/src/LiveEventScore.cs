/*
 * Holds one side's live event score: per-set game counts as a list, plus set, game and point
 * totals. The list is converted to and from comma-separated text for storage and JSON, and two
 * sides are compared to decide a winner or a straight-sets win.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;

[Serializable]
public class LiveEventScore {

	public List<int>	score;
	public int			sets;
	public int			games;
	public int			points;

	public LiveEventScore() { 
	
	} 

	public LiveEventScore(List<int> score, int sets, int games, int points)
	{
		this.score	= score;
		this.sets	= sets;
		this.games	= games;
		this.points	= points;
	}

	public LiveEventScore(string scoreStr, int sets, int games, int points)
	{
		score			= stringToScore(scoreStr);
		this.sets		= sets;
		this.games		= games;
		this.points		= points;
	}

	// JSON Parsing
	public static LiveEventScore parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static LiveEventScore parseJSON(JSONClass json, LiveEventScore liveEventScore) {
		if (liveEventScore == null)
			liveEventScore = new LiveEventScore();
		
		liveEventScore.score		= stringToScore( (string)json["score"] );
		liveEventScore.sets			= int.Parse((string)json["sets"]);
		liveEventScore.games		= int.Parse((string)json["games"]);
		liveEventScore.points		= int.Parse((string)json["points"]);
		return liveEventScore;
	}

	// HASH
	public Hashtable toHashtable()
	{
		return toHashtable( null );
	}
	
	public Hashtable toHashtable( Hashtable data )
	{
		if( data == null )	
			data				= new Hashtable();
		
		data["score"]				= scoreToString();
		data["sets"]				= sets;
		data["games"]				= games;
		data["points"]				= points;
		
		return data;
	}

	/// <summary>
	/// Null or empty input gives an empty list; for example, 6,4,7 gives [6, 4, 7], and a
	/// non-numeric piece throws FormatException.
	/// </summary>
	public static List<int> stringToScore(string str) {
		List<int> score = new List<int>();
		if(!string.IsNullOrEmpty(str)) {
			string[] numberStr = str.Split(","[0]);
			for(int i = 0; i < numberStr.Length; i++) {
				score.Add( int.Parse(numberStr[i]) );
			}
		}
		return score;
	}

	public bool greaterThan(LiveEventScore rhs) {
		int lhsScore = 0;
		int rhsScore = 0;
		// With no sets on either side, games decide, then points; for example, 0 sets each and 3
		// games to 2 wins. Otherwise the per-set values are summed, so 6,4 beats 3,6 by 10 to 9.
		if(this.sets == 0 && rhs.sets == 0) {
			if(this.games == 0 && rhs.games == 0) {
				return this.points > rhs.points;
			}
			else {
				return this.games > rhs.games;
			}
		}
		this.score.ForEach(delegate(int item){
			lhsScore += item;
		});
		rhs.score.ForEach(delegate(int item){
			rhsScore += item;
		});
		return lhsScore > rhsScore;
	}

	public bool wonStrightSets(LiveEventScore opp) {
		int lhsGames = 0;
		int rhsGames = 0;
		bool won = true;
		if(sets == 0 && opp.sets == 0)
			return false;
		// Only the first min(count) entries are compared, and the player must lead in total and
		// lose no entry; for example, 6,7 against 4,6 wins, while 6,3,6 against 4,6,2 does not.
		for(int i = 0; i < Mathf.Min( opp.score.Count, score.Count ); i++) {
			lhsGames += score[i];
			rhsGames += opp.score[i];
			if(score[i] < opp.score[i])
				won = false;
		}
		return (lhsGames > rhsGames) ? won : lhsGames > rhsGames;
	}

	public string scoreToString()
	{
		// Inverse of stringToScore; a null list gives an empty string.
		string str = string.Empty;
		if(score != null)
		{
			for(int i=0; i<score.Count; i++) {
				str += score[i];
				if( i < score.Count-1 )
					str += ",";
			}
		}
		return str;
	}
}
