/*
 * Parses the winner and runnerUp trophy URLs from a SimpleJSON object into TrophyURL instances
 * built with downloadAllTrophies false, so each fetches only its normal image, and reuses a passed
 * instance or makes a new one.
 */
using System;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityEngine;
	
[System.Serializable]
public class TourTrophies 
{
	public  TrophyURL winner;
	public  TrophyURL runnerUp;
	
	
	public static TourTrophies parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	public static TourTrophies parseJSON(JSONClass json, TourTrophies trophies)
	{
		if (RuntimeServices.EqualityOperator(trophies, null))
		{
			trophies = new TourTrophies();
		}
		trophies.winner = new TrophyURL((string) json["winner"],false);
		trophies.runnerUp = new TrophyURL((string) json["runnerUp"],false);
		

		return trophies;
	}
}
