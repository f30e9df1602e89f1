/*
 * Holds the achievement ids used for reporting, as compile-time string constants, plus a static
 * table that maps each id to its Google Play id. The static constructor fills the table once,
 * before the class is first used. It adds one entry per constant, keyed by a repeated string
 * literal rather than by the constant itself. AchievementService.achievementComplete looks up the
 * Google id by the reported id. So an id added here without a matching table entry, or with a
 * literal that differs by one character, gives a null Google id.
 */
using System;
using System.Collections;
using Boo.Lang;

[Serializable]
public class Achievements
{
	/// <summary>
	/// Each constant's value shares one reverse-domain prefix, and the full value is what both
	/// platforms and the table key on.
	/// </summary>
	[NonSerialized]
	public const string ace = "com.garteno.sticktennistour.ace";

	[NonSerialized]
	public const string hitWinner = "com.garteno.sticktennistour.hitWinner";

	[NonSerialized]
	public const string firstServe = "com.garteno.sticktennistour.firstServe";

	[NonSerialized]
	public const string breadstick = "com.garteno.sticktennistour.breadstick";

	[NonSerialized]
	public const string bagel = "com.garteno.sticktennistour.bagel";

	[NonSerialized]
	public const string dblBagel = "com.garteno.sticktennistour.dblBagel";

	[NonSerialized]
	public const string trpBagel = "com.garteno.sticktennistour.trpBagel";

	/// <summary>
	/// The constant names here (noviceBoss, intermediateBoss, advancedBoss, superBoss) differ from
	/// their value suffixes (novBoss, intBoss, advBoss, supBoss). Any lookup must use the value,
	/// not the name.
	/// </summary>
	[NonSerialized]
	public const string noviceBoss = "com.garteno.sticktennistour.novBoss";

	[NonSerialized]
	public const string intermediateBoss = "com.garteno.sticktennistour.intBoss";

	[NonSerialized]
	public const string advancedBoss = "com.garteno.sticktennistour.advBoss";

	[NonSerialized]
	public const string superBoss = "com.garteno.sticktennistour.supBoss";

	[NonSerialized]
	public const string top10 = "com.garteno.sticktennistour.top10";

	/// <summary>
	/// The value is spelled "worldno1", not the constant's "worldNo1". The table key repeats that
	/// exact spelling.
	/// </summary>
	[NonSerialized]
	public const string worldNo1 = "com.garteno.sticktennistour.worldno1";

	[NonSerialized]
	public const string biggerCabinet = "com.garteno.sticktennistour.biggerCabinet";

	[NonSerialized]
	public const string cannotbeSerious = "com.garteno.sticktennistour.cannotbeSerious";

	[NonSerialized]
	public const string changeofScenery = "com.garteno.sticktennistour.changeofScenery";

	[NonSerialized]
	public const string keepingUp = "com.garteno.sticktennistour.keepingUp";

	[NonSerialized]
	public const string swag = "com.garteno.sticktennistour.swag";

	[NonSerialized]
	public const string welcomeAboard = "com.garteno.sticktennistour.welcomeAboard";

	[NonSerialized]
	public const string socialite = "com.garteno.sticktennistour.socialite";

	[NonSerialized]
	public const string backfromDead = "com.garteno.sticktennistour.backfromDead";

	[NonSerialized]
	public const string partoftheFurniture = "com.garteno.sticktennistour.partoftheFurniture";

	[NonSerialized]
	public const string firstofMany = "com.garteno.sticktennistour.firstofMany";

	[NonSerialized]
	public const string grandSlam = "com.garteno.sticktennistour.grandSlam";

	/// <summary>
	/// Maps a Game Center id to a Google Play id string, and callers read it with an as cast to
	/// string. readonly fixes only the reference, so the table's entries can still be changed
	/// through the Hashtable.
	/// </summary>
	[NonSerialized]
	public static readonly Hashtable googleAchievemtsIds;

	static Achievements()
	{
		// Filled in a local and assigned at the end, so the static field is set only after all 24
		// entries are added.
		Hashtable gp = new Hash();
		// Hashtable.Add throws on a duplicate key. A repeated id in this list would make the
		// static constructor fail, leaving the whole type unusable.
		gp.Add("com.garteno.sticktennistour.ace", "GOOGLE_PLAY_ACHIEVEMENT_ID_ACE");
		gp.Add("com.garteno.sticktennistour.hitWinner", "GOOGLE_PLAY_ACHIEVEMENT_ID_HIT_WINNER");
		gp.Add("com.garteno.sticktennistour.firstServe", "GOOGLE_PLAY_ACHIEVEMENT_ID_FIRST_SERVE");
		gp.Add("com.garteno.sticktennistour.breadstick", "GOOGLE_PLAY_ACHIEVEMENT_ID_BREADSTICK");
		gp.Add("com.garteno.sticktennistour.bagel", "GOOGLE_PLAY_ACHIEVEMENT_ID_BAGEL");
		gp.Add("com.garteno.sticktennistour.dblBagel", "GOOGLE_PLAY_ACHIEVEMENT_ID_DBL_BAGEL");
		gp.Add("com.garteno.sticktennistour.trpBagel", "GOOGLE_PLAY_ACHIEVEMENT_ID_TRP_BAGEL");
		gp.Add("com.garteno.sticktennistour.novBoss", "GOOGLE_PLAY_ACHIEVEMENT_ID_NOVICE_BOSS");
		gp.Add("com.garteno.sticktennistour.intBoss", "GOOGLE_PLAY_ACHIEVEMENT_ID_INTERMEDIATE_BOSS");
		gp.Add("com.garteno.sticktennistour.advBoss", "GOOGLE_PLAY_ACHIEVEMENT_ID_ADVANCED_BOSS");
		gp.Add("com.garteno.sticktennistour.supBoss", "GOOGLE_PLAY_ACHIEVEMENT_ID_SUPER_BOSS");
		gp.Add("com.garteno.sticktennistour.top10", "GOOGLE_PLAY_ACHIEVEMENT_ID_TOP10");
		gp.Add("com.garteno.sticktennistour.worldno1", "GOOGLE_PLAY_ACHIEVEMENT_ID_WORLD_NO1");
		gp.Add("com.garteno.sticktennistour.biggerCabinet", "GOOGLE_PLAY_ACHIEVEMENT_ID_BIGGER_CABINET");
		gp.Add("com.garteno.sticktennistour.cannotbeSerious", "GOOGLE_PLAY_ACHIEVEMENT_ID_CANNOT_BE_SERIOUS");
		gp.Add("com.garteno.sticktennistour.changeofScenery", "GOOGLE_PLAY_ACHIEVEMENT_ID_CHANGE_OF_SCENERY");
		gp.Add("com.garteno.sticktennistour.keepingUp", "GOOGLE_PLAY_ACHIEVEMENT_ID_KEEPING_UP");
		gp.Add("com.garteno.sticktennistour.swag", "GOOGLE_PLAY_ACHIEVEMENT_ID_SWAG");
		gp.Add("com.garteno.sticktennistour.welcomeAboard", "GOOGLE_PLAY_ACHIEVEMENT_ID_WELCOME_ABOARD");
		gp.Add("com.garteno.sticktennistour.socialite", "GOOGLE_PLAY_ACHIEVEMENT_ID_SOCIALITE");
		gp.Add("com.garteno.sticktennistour.backfromDead", "GOOGLE_PLAY_ACHIEVEMENT_ID_BACK_FROM_DEAD");
		gp.Add("com.garteno.sticktennistour.partoftheFurniture", "GOOGLE_PLAY_ACHIEVEMENT_ID_PART_OF_THE_FURNITURE");
		gp.Add("com.garteno.sticktennistour.firstofMany", "GOOGLE_PLAY_ACHIEVEMENT_ID_FIRST_OF_MANY");
		gp.Add("com.garteno.sticktennistour.grandSlam", "GOOGLE_PLAY_ACHIEVEMENT_ID_GRAND_SLAM");
		Achievements.googleAchievemtsIds = gp;
	}
}
