/*
 * Maps tournament rounds between three forms: the Round enum, fixed key strings such as "round1"
 * or "quarter-final", and localized title and intro text looked up through StringsStore. roundName
 * and roundEnum convert between the enum and its key using the same seven strings in enum order,
 * and intToRound maps a zero-based integer onto the enum. Every member is static, so the key array
 * is the only shared state.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TourProgress 
{
	[System.Serializable]
	public enum Round
	{
		R1,R2,R3,
		R4,R5,R6,
		Finish
	}
	[NonSerialized]
	static string[] roundNames = new string[] { "round1","round2","round3","quarter-final","semi-final","runnerUp","winner"};
		
	public static string roundName(Round round)
	{
		return roundNames[(int) round];
	}
	/// <summary>
	/// Any string that matches none of the seven keys, including null, falls through to a default
	/// Round, which is R1 (value 0).
	/// </summary>
	public static Round roundEnum(string roundName)
	{
		string _roundName = roundName;
		Round _round = new Round();
		return (
			_roundName == "round1" ? Round.R1 :
			_roundName == "round2" ? Round.R2 :
			_roundName == "round3" ? Round.R3 :
			_roundName == "quarter-final" ? Round.R4 :
			_roundName == "semi-final" ? Round.R5 :
			_roundName == "runnerUp" ? Round.R6 :
			_roundName == "winner" ? Round.Finish : _round);
	}
	
	/// <summary>
	/// Title keys differ from roundNames: R4 to R6 use "round4" to "round6" rather than
	/// "quarter-final" and the other key strings.
	/// </summary>
	public static string roundTitle(Round round)
	{
		string res = string.Empty; 
		
		switch(round)
		{
		case Round.R1:
			res = StringsStore.Get("round1");
			break;
		case Round.R2:
			res = StringsStore.Get("round2");
			break;
		case Round.R3:
			res = StringsStore.Get("round3");
			break;
		case Round.R4:
			res = StringsStore.Get("round4");
			break;
		case Round.R5:
			res = StringsStore.Get("round5");
			break;
		case Round.R6:
			res = StringsStore.Get("round6");
			break;
		case Round.Finish:
			res = StringsStore.Get("winner");
			break;
		default:
			StringsStore.Get("none");
			break;
		}
		return res;
	}
	
	/// <summary>
	/// Finish and any value outside R1 to R6 return string.Empty.
	/// </summary>
	public static string roundIntro(Round round)
	{
		string res = string.Empty; 
		
		switch(round)
		{
		case Round.R1:
			res = StringsStore.Get("introTourRound1");
			break;
		case Round.R2:
			res = StringsStore.Get("introTourRound2");
			break;
		case Round.R3:
			res = StringsStore.Get("introTourRound3");
			break;
		case Round.R4:
			res = StringsStore.Get("introTourRound4");
			break;
		case Round.R5:
			res = StringsStore.Get("introTourRound5");
			break;
		case Round.R6:
			res = StringsStore.Get("introTourRound6");
			break;
			default:
			StringsStore.Get("none");
			break;
		}
		return res;
	}
	/// <summary>
	/// Reverses the enum's integer values 0 to 6; any other number, negative or above 6, maps to
	/// R1.
	/// </summary>
	public static Round intToRound(int round)
	{
		switch (round)
		{
			case 0: return Round.R1;
			case 1: return Round.R2;
			case 2: return Round.R3;
			case 3: return Round.R4;
			case 4: return Round.R5;
			case 5: return Round.R6;
			case 6: return Round.Finish;
			default: return Round.R1;
		}
	}
}
