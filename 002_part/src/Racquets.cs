/*
 * Translates racquet ids to and from purchase ids and to localised names and descriptions, each
 * through a fixed switch. The two id conversions are inverses for the eight listed racquets, with
 * standard tied to an empty purchase id; unknown input falls back to the empty id or to standard.
 */
using System;

[Serializable]
public class Racquets
{	
	/// <summary>
	/// An unknown or null racquet id returns empty, the same as standard, so it converts back as
	/// standard.
	/// </summary>
	public static string purchaseIdFromRacquetId(string racquetId) 
	{
		switch(racquetId)
		{
			case "standard": return "";
			case "cheetah": return "racquetCheetah";
			case "sI135": return "racquetStandard";
			case "proPower": return "racquetPower";
			case "proAccura": return "racquetAccuracy";
			case "ultimaGS5": return "racquetUltima";
			case "ultimaX900": return "racquetUltimaX";
			case "ultimaX900R": return "racquetWB";				
		}
		return "";
	}
	
	/// <summary>
	/// The parameter holds a purchase id despite its name; racquetStandard gives sI135, not
	/// standard.
	/// </summary>
	public static string racquetIdFromPurchaseId(string racquetId) 
	{
		switch(racquetId)
		{
			case "": return "standard";
			case "racquetCheetah":return "cheetah";
			case "racquetStandard": return "sI135";
			case "racquetPower": return "proPower";
			case "racquetAccuracy": return "proAccura";
			case "racquetUltima": return "ultimaGS5";
			case "racquetUltimaX": return "ultimaX900";
			case "racquetWB": return "ultimaX900R";
		}
		return "standard";
	}
	
	public static string getDisplayNameFromRacquetId(string id)
	{
		switch(id)
		{
			// Text comes from StringsStore keys whose numbers do not follow this case order:
			// cheetah uses racquet2Name and sI135 uses racquet1Name.
			case "standard":return StringsStore.Get("standardRacquetName");
			case "cheetah":return StringsStore.Get("racquet2Name");
			case "sI135": return StringsStore.Get("racquet1Name");			
			case "proPower": return StringsStore.Get("racquet3Name");
			case "proAccura": return StringsStore.Get("racquet4Name");
			case "ultimaGS5": return StringsStore.Get("racquet5Name");
			case "ultimaX900": return StringsStore.Get("racquet6Name");
			case "ultimaX900R": return StringsStore.Get("racquet7Name");
		}
		return "";
	}
	
	public static string getDescriptionFromRacquetId(string id)
	{
		switch(id)
		{
			// The standard racquet has no description key and returns empty; ultimaX900R reads a
			// key named in a different pattern.
			case "standard":return "";
			case "cheetah":return StringsStore.Get("racquet2Description");
			case "sI135": return StringsStore.Get("racquet1Description");			
			case "proPower": return StringsStore.Get("racquet3Description");
			case "proAccura": return StringsStore.Get("racquet4Description");
			case "ultimaGS5": return StringsStore.Get("racquet5Description");
			case "ultimaX900": return StringsStore.Get("racquet6Description");
			case "ultimaX900R": return StringsStore.Get("displayDescriptionDominatorWB900");
		}
		return "";
	}
	
	public static bool isDominatorWB(string id) {
		return id == "ultimaX900R";
	}
}
