/*
 * Records a use of a tour consumable (tokens or wildcards) for one season and tournament, and
 * rebuilds such a record from a string of six fields joined by dataSplitter. The typed constructor
 * stores the enum as its integer code, while the string constructor falls back to empty and zero
 * values when the field count is wrong.
 */
using System;
using SimpleJSON;
	
[System.Serializable]
public class TourRecord 
{
	[System.NonSerialized]
	public static string dataSplitter = ";*;";

	
	public string seasonId;
	public string tournamentId;
	public int isFemale;
	public int consumed;
	public int quantity;
	public int syncRequired;
	
	[System.Serializable]
	public enum TourConsumable { TOKENS=1, WILDCARDS=2 }
	
	public TourRecord(string seasonId, string tournamentId, int isFemale, TourConsumable consumed, int quantity, int syncRequired)
	{
		init(seasonId, tournamentId, isFemale, consumed, quantity, syncRequired);
	}

	private void init(string seasonId, string tournamentId, int isFemale, TourConsumable consumed, 
							int quantity, int syncRequired)
	{
		this.seasonId = seasonId;
		this.tournamentId = tournamentId;
		this.isFemale = isFemale;
		this.consumed = consumableType(consumed);
		this.quantity = quantity;
		this.syncRequired = syncRequired;
	}
	/// <summary>
	/// Returns 1 for TOKENS and 2 for WILDCARDS; any other enum value, such as a cast 0, gives 0.
	/// </summary>
	private int consumableType(TourConsumable tourConsumable)
	{
		switch(tourConsumable)
		{
			case TourConsumable.TOKENS: return (int) TourConsumable.TOKENS;
			case TourConsumable.WILDCARDS: return (int) TourConsumable.WILDCARDS;
			default: return 0;
		}
	}
	
	public TourRecord(string data)
	{
		TourRecord _this = this;
		string[] parts = data.Split(new string[]{dataSplitter},StringSplitOptions.None);

		// Exactly six parts are required; e.g. "s1;*;t2;*;0;*;1;*;5;*;1" fills every field, and
		// any other count resets the record. A non-numeric value in the last four parts throws
		// from Convert.ToInt32.
		if (parts.Length == 6)
		{
			seasonId = parts[0];
			tournamentId = parts[1];
			isFemale = System.Convert.ToInt32(parts[2]);
			consumed = System.Convert.ToInt32(parts[3]);
			quantity = System.Convert.ToInt32(parts[4]);
			syncRequired = System.Convert.ToInt32(parts[5]);
		}
		else
		{
			_this.init(string.Empty, string.Empty, 0, 0, 0, 0);
		}
	}

}
