/*
 * Names each game mode by a string id and classifies ids by gender, event kind and tier using
 * exact string comparison. Event ids fall into timing, placement and service at novice,
 * intermediate and advanced tiers, plus a second set of those three tiers, with four boss ids per
 * gender. getFlurryLevelFor turns an id into a level from 1 to 22 shared by the female and male
 * variants of a mode. The fields must stay const because getFlurryLevelFor uses them as switch
 * case labels.
 */
using System;

[Serializable]
public class GameModes
{
	//test modes
	public const string test = "test";
	/// <summary>
	/// The test, practice, tutorial, tour and live ids fall in none of the groups below, so every
	/// predicate returns false for them and getFlurryLevelFor returns 0.
	/// </summary>
	public const string practice = "practice";
	
	//tutorial
	public const string tutorialMale = "tutorial1";
	public const string tutorialFemale = "tutorial2";
	
	//live play
	public const string tour = "tour";	
	public const string live = "live";
	
	//timing tournament
	public const string timingNoviceFemale = "practiceF1";
	/// <summary>
	/// Suffix numbers in these ids are not the levels getFlurryLevelFor returns: practiceF20 gives
	/// 18, not 20. Male ids mirror these with M in place of F and the same suffixes.
	/// </summary>
	public const string timingIntermediateFemale = "practiceF5";
	public const string timingAdvanceFemale = "practiceF9";
	public const string timingNovice2Female = "practiceF13";
	public const string timingIntermediate2Female = "practiceF17";
	public const string timingAdvanced2Female = "practiceF20";
	
	//placement tournament	
	public const string placementNoviceFemale = "practiceF2";
	public const string placementIntermediateFemale = "practiceF6";
	public const string placementAdvanceFemale = "practiceF10";
	public const string placementNovice2Female = "practiceF14";
	public const string placementIntermediate2Female = "practiceF18";
	public const string placementAdvanced2Female = "practiceF21";
	
	//service tournament	
	public const string serviceNoviceFemale = "practiceF3";
	public const string serviceIntermediateFemale = "practiceF7";
	public const string serviceAdvanceFemale = "practiceF11";
	public const string serviceNovice2Female = "practiceF15";
	public const string serviceIntermediate2Female = "practiceF19";
	public const string serviceAdvanced2Female = "practiceF22";
	
	//timing tournament
	public const string timingNoviceMale = "practiceM1";
	public const string timingIntermediateMale = "practiceM5";
	public const string timingAdvanceMale = "practiceM9";
	public const string timingNovice2Male = "practiceM13";
	public const string timingIntermediate2Male = "practiceM17";
	public const string timingAdvanced2Male = "practiceM20";
	
	//placement tournament
	public const string placementNoviceMale = "practiceM2";
	public const string placementIntermediateMale = "practiceM6";
	public const string placementAdvanceMale = "practiceM10";
	public const string placementNovice2Male = "practiceM14";
	public const string placementIntermediate2Male = "practiceM18";
	public const string placementAdvanced2Male = "practiceM21";
	
	//service tournament
	public const string serviceNoviceMale = "practiceM3";
	public const string serviceIntermediateMale = "practiceM7";
	public const string serviceAdvanceMale = "practiceM11";
	public const string serviceNovice2Male = "practiceM15";
	public const string serviceIntermediate2Male = "practiceM19";
	public const string serviceAdvanced2Male = "practiceM22";
	
	//bosses
	public const string bossNoviceFemale = "club1";
	/// <summary>
	/// Boss ids take odd suffixes for female and even for male, instead of the F or M letter the
	/// event ids use.
	/// </summary>
	public const string bossIntermediateFemale = "club3";
	public const string bossAdvanceFemale = "club5";
	public const string bossFinalFemale = "club7";
	
	public const string bossNoviceMale = "club2";
	public const string bossIntermediateMale = "club4";
	public const string bossAdvanceMale = "club6";
	public const string bossFinalMale = "club8";

	
	/// <summary>
	/// True only for the 22 female event and boss ids; the female tutorial id is not listed, so it
	/// gives false, as does a null id.
	/// </summary>
	public static bool isFemale(string id) {
		return id == timingNoviceFemale ||
			   id == timingNovice2Female ||
			   id == timingIntermediateFemale ||
			   id == timingIntermediate2Female ||
			   id == timingAdvanceFemale ||
			   id == timingAdvanced2Female ||
			   id == placementNoviceFemale ||
			   id == placementNovice2Female||
			   id == placementIntermediateFemale ||
			   id == placementIntermediate2Female ||
			   id == placementAdvanceFemale || 
			   id == placementAdvanced2Female ||
			   id == serviceNoviceFemale||
			   id == serviceNovice2Female||
			   id == serviceIntermediateFemale ||
			   id == serviceIntermediate2Female ||
			   id == serviceAdvanceFemale||
			   id == serviceAdvanced2Female ||
			   id == bossNoviceFemale ||
			   id == bossIntermediateFemale ||
			   id == bossAdvanceFemale ||
			   id == bossFinalFemale;
	}
		
	/// <summary>
	/// Matches the six timing ids of each gender across all six tiers; isPlacement and isService
	/// below have the same shape for their own events.
	/// </summary>
	public static bool isTiming (string id)
	{
		return id == timingNoviceFemale ||
			   id == timingIntermediateFemale ||
			   id == timingAdvanceFemale||
			   id == timingNovice2Female ||
			   id == timingIntermediate2Female ||
			   id == timingAdvanced2Female||
			   id == timingNoviceMale ||
			   id == timingIntermediateMale ||
			   id == timingAdvanceMale ||
			   id == timingNovice2Male ||
			   id == timingIntermediate2Male ||
			   id == timingAdvanced2Male;
	}
		
	public static bool isPlacement (string id)
	{
		return id == placementNoviceFemale ||
			   id == placementIntermediateFemale ||
			   id == placementAdvanceFemale  ||
			   id == placementNovice2Female||
			   id == placementIntermediate2Female ||
			   id == placementAdvanced2Female ||
			   id == placementNoviceMale||
			   id == placementIntermediateMale ||
			   id == placementAdvanceMale||
			   id == placementNovice2Male ||
			   id == placementIntermediate2Male ||
			   id == placementAdvanced2Male;
	}
		
	/// <summary>
	/// The same twelve-id pattern as isTiming but for service, listed male first; order does not
	/// change the result.
	/// </summary>
	public static bool isService (string id)
	{
		return id == serviceNoviceMale||
			   id == serviceIntermediateMale||
			   id == serviceAdvanceMale||
			   id == serviceNovice2Male ||
			   id == serviceIntermediate2Male ||
			   id == serviceAdvanced2Male||
			   id == serviceNoviceFemale||
			   id == serviceIntermediateFemale||
			   id == serviceAdvanceFemale||
			   id == serviceNovice2Female||
			   id == serviceIntermediate2Female||
			   id == serviceAdvanced2Female;
	}
		
	/// <summary>
	/// Includes each gender's advanced boss but not the final boss, so isAdvance(bossFinalFemale)
	/// is false; isIntermediate and isNovice likewise include their tier's boss.
	/// </summary>
	public static bool isAdvance (string id)
	{
		return id == serviceAdvanceMale || 
			   id == placementAdvanceMale || 
			   id == timingAdvanceMale ||
			   id == bossAdvanceMale ||
			   id == serviceAdvanceFemale || 
			   id == placementAdvanceFemale || 
			   id == timingAdvanceFemale ||
			   id == bossAdvanceFemale;
	}
	/// <summary>
	/// Covers only second-set advanced events; no boss belongs to the second tier set, so none of
	/// the three second-set predicates matches a boss id.
	/// </summary>
	public static bool isAdvanced2 (string id)
	{
		return id == serviceAdvanced2Male || 
			   id == placementAdvanced2Male || 
			   id == timingAdvanced2Male ||
			   id == serviceAdvanced2Female || 
			   id == placementAdvanced2Female || 
			   id == timingAdvanced2Female;
	}
	public static bool isIntermediate (string id)
	{
		return id == serviceIntermediateMale ||
			   id == placementIntermediateMale ||
			   id == timingIntermediateMale ||
			   id == bossIntermediateMale ||
			   id == serviceIntermediateFemale ||
			   id == placementIntermediateFemale ||
			   id == timingIntermediateFemale ||
			   id == bossIntermediateFemale;
	}
	public static bool isIntermediate2 (string id)
	{
		return id == serviceIntermediate2Male ||
			   id == placementIntermediate2Male ||
			   id == timingIntermediate2Male ||
			   id == serviceIntermediate2Female ||
			   id == placementIntermediate2Female ||
			   id == timingIntermediate2Female;
	}
	
	public static bool isNovice (string id)
	{
		return id == serviceNoviceMale ||
			   id == placementNoviceMale ||
			   id == timingNoviceMale ||
			   id == bossNoviceMale ||
			   id == serviceNoviceFemale ||
			   id == placementNoviceFemale ||
			   id == timingNoviceFemale ||
			   id == bossNoviceFemale;
	}
	public static bool isNovice2 (string id)
	{
		return id == serviceNovice2Male ||
			   id == placementNovice2Male ||
			   id == timingNovice2Male ||
			   id == serviceNovice2Female ||
			   id == placementNovice2Female ||
			   id == timingNovice2Female;
	}
	
	/// <summary>
	/// True for any of the 18 second-set event ids; for practiceM17, isNovice2 is false and
	/// isIntermediate2 is true.
	/// </summary>
	public static bool isLevel2 (string id)
	{
		return isNovice2(id) || isIntermediate2(id) || isAdvanced2(id);
	}
	
	
	public static bool isBoss (string id)
	{
		return id == bossNoviceFemale ||
			   id == bossIntermediateFemale ||
			   id == bossAdvanceFemale ||
			   id == bossFinalFemale ||
			   id == bossNoviceMale ||
			   id == bossIntermediateMale ||
			   id == bossAdvanceMale ||
			   id == bossFinalMale;
	}
	/// <summary>
	/// Narrower than isBoss: only the two advanced bosses, while isFinalBoss matches the two final
	/// bosses.
	/// </summary>
	public static bool isAdvancedBoss (string id)
	{
		return id == bossAdvanceMale ||
			   id == bossAdvanceFemale;
	}
	public static bool isFinalBoss (string id)
	{
		return id == bossFinalFemale ||
			   id == bossFinalMale;
	}
	
	/// <summary>
	/// Looks the id up in a fixed table rather than parsing it. Within each tier the order is
	/// timing, placement, service, then their second-set versions, then the boss: novice covers 1
	/// to 7, intermediate 8 to 14, advanced 15 to 21, and the final boss is 22. For example
	/// placementIntermediate2Male gives 12. Male and female variants return the same level.
	/// </summary>
	public static int getFlurryLevelFor(string gameMode)
	{
		// A switch on a string compares contents; a null gameMode matches no case and reaches
		// default.
		switch (gameMode)
		{
			case timingNoviceFemale:
			    return 1;
			case timingIntermediateFemale:
			    return 8;
			case timingAdvanceFemale:
			    return 15;
			case timingNovice2Female:
			    return 4;
			case timingIntermediate2Female:
			    return 11;
			case timingAdvanced2Female:
			    return 18;
			case placementNoviceFemale:
			    return 2;
			case placementIntermediateFemale:
			    return 9;
			case placementAdvanceFemale:
			    return 16;
			case placementNovice2Female:
			    return 5;
			case placementIntermediate2Female:
			    return 12;
			case placementAdvanced2Female:
			    return 19;
			case serviceNoviceFemale:
			    return 3;
			case serviceIntermediateFemale:
			    return 10;
			case serviceAdvanceFemale:
			    return 17;
			case serviceNovice2Female:
			    return 6;
			case serviceIntermediate2Female:
			    return 13;
			case serviceAdvanced2Female:
			    return 20;
			case timingNoviceMale:
			    return 1;
			case timingIntermediateMale:
			    return 8;
			case timingAdvanceMale:
			    return 15;
			case timingNovice2Male:
			    return 4;
			case timingIntermediate2Male:
			    return 11;
			case timingAdvanced2Male:
			    return 18;
			case placementNoviceMale:
			    return 2;
			case placementIntermediateMale:
			    return 9;
			case placementAdvanceMale:
			    return 16;
			case placementNovice2Male:
			    return 5;
			case placementIntermediate2Male:
			    return 12;
			case placementAdvanced2Male:
			    return 19;
			case serviceNoviceMale:
			    return 3;
			case serviceIntermediateMale:
			    return 10;
			case serviceAdvanceMale:
			    return 17;
			case serviceNovice2Male:
			    return 6;
			case serviceIntermediate2Male:
			    return 13;
			case serviceAdvanced2Male:
			    return 20;
			case bossNoviceFemale:
			    return 7;
			case bossIntermediateFemale:
			    return 14;
			case bossAdvanceFemale:
			    return 21;
			case bossFinalFemale:
			    return 22;
			case bossNoviceMale:
			    return 7;
			case bossIntermediateMale:
			    return 14;
			case bossAdvanceMale:
			    return 21;
			case bossFinalMale:
			    return 22;
			// 0 marks any id outside the table, such as test, practice, tutorial, tour or live.
			default:
			    return 0;
		}
	}
}
