/*
 * Holds the default values for several groups of keyed settings, each a static Hashtable from a
 * setting name to its starting value. readonly fixes only the references, so the contents of each
 * table can still be changed at run time. Entries are computed once, when the class is first
 * initialized.
 */
using System;
using System.Collections;
using UnityEngine;

[System.Serializable()]
public class Defaults
{	
	/// <summary>
	/// Most values are integers; installDate, playersDownloaded and configDownloaded instead hold
	/// what the timestamp helpers return. installDate is taken from timestamp.now() when the type
	/// initializes, not each time the table is read. Hashtable keys are compared case-sensitively,
	/// so a lookup must match spellings such as PracticeMenuPosition and TokensForTournament
	/// exactly.
	/// </summary>
	[System.NonSerialized]
	public static readonly Hashtable settings = new Hashtable() {
		{ "version", 0},
		{ "soundVolume", 1 },
		{ "soundToggle", 1 },
		{ "tutorialCompleted", 0 },
		{ "timesOpened", 0 },
		{ "firstMatchPlayed", 0 },
		{ "installDate", timestamp.now() },
		{ "show2012Slams", 0 },
		{ "playersDownloaded", timestamp.forDate(AppConfig.buildDate) },
		{ "configDownloaded", timestamp.forDate(AppConfig.buildDate) },
		{ "promosDownloaded", 0 },
		{ "menToursDownloaded", 0 },
		{ "womenToursDownloaded", 0 },
		{ "ratingComplete", 0 },
		{ "requestRatingIn", 0 },
		{ "timesRatingShown", 0 },
		{ "matchesWon", 0 },
		{ "matchesLost", 0 },
		{ "matchWinCount", 0 },
		{ "matchLoseCount", 0 },
		{ "unpurchasedRatingShown", 0 },
		{ "facebookLoginShown", 0 },
		{ "quickTutorialShown", 0 },
		{ "mainMenuPosition", 1 },
		{ "worldDomMenuPosition", 0 },
		{ "PracticeMenuPosition", 0 },
		{ "clubMenuPosition", 1 },
		{ "storeMenuPosition", 0 },
		{ "dailyNewTrophyCount", 0 },
		{ "dailyNewTrophyBest", 0 },
		{ "friendChallengesLastSync", 0 },
		{ "slamAus2012MenuPosition", 0 },
		{ "slamFra2012MenuPosition", 0 },
		{ "slamEng2012MenuPosition", 0 },
		{ "slamUsa2012MenuPosition", 0 },
		{ "slamAus2013WomenMenuPosition", -1 },
		{ "slamFra2013WomenMenuPosition", -1 },
		{ "slamEng2013WomenMenuPosition", -1 },
		{ "slamUsa2013WomenMenuPosition", -1 },
		{ "slamAus2013MenMenuPosition", -1 },
		{ "slamFra2013MenMenuPosition", -1 },
		{ "slamEng2013MenMenuPosition", -1 },
		{ "slamUsa2013MenMenuPosition", -1 },
		{ "lastRetentionLocalNotificationId", 0 },
		{ "lastFriendChallengeLocalNotificationId", 0 },
		{ "lastFriendChallengeId", 0 },
		{ "proStoreSlamsMenuPosition", 0 },
		{ "proStoreRaquetsMenuPosition", 0 },
		{ "proStoreWorldDomMenuPosition", 0 },
		{ "proStoreBallsMenuPosition", 0 },
		{ "TokensForTournament", 0 },
		{ "WildCardsForTournament", 0 },
		{ "TokenSyncRequired", 0 },
		{ "WildCardSyncRequired", 0 },
		{ "level3BossDefeated", 0 },
		{ "finalBossDefeatedorChallengeLevel3Completed", 0 },
		{ "challengeLevel5orTournamentRound1Completed", 0 },
		{ "secondTournamentStartedor10thChallengeCompleted", 0 },
		{ "challengePlayedCount", 0 },
		{ "tournamentPlayedCount", 0 },
		{ "showPromotionAd", 0 },
	};
	
	/// <summary>
	/// Kept separate from settings because these defaults are strings rather than numbers.
	/// </summary>
	[System.NonSerialized]
	public static readonly Hashtable textSettings = new Hashtable() {
		{ "buildURL", string.Empty }
	};
	
	/// <summary>
	/// Defaults for purchase and bonus counters; every entry starts at 0.
	/// </summary>
	[System.NonSerialized]
	public static readonly Hashtable purchaseSettings = new Hashtable() {
		{ "lastBallTime", 0 },
		{ "currentBallCap", 0 },
		{ "worldDomWelcomeBonusGiven", 0 },
		{ "slamsWelcomeBonusGiven", 0 },
		{ "facebookLoginBonusGiven", 0 },
		{ "friendsChallengePurchasedBonusGiven", 0 },
		{ "dailyChallengeLastRunDay", 0 },
		{ "dailyChallengeRunCount", 0 },
	};

	/// <summary>
	/// A new account starts with the display name "Anonymous" and an empty player id and gender.
	/// </summary>
	[System.NonSerialized]
	public static readonly Hashtable accountSettings = new Hashtable() {
		{ "displayName",  "Anonymous" },
		{ "playerId", string.Empty },
		{ "trophy", "http://link/to/image.png" },
		{ "playerGender", string.Empty },
	};
		
	/// <summary>
	/// Appearance and equipment defaults, all stored as strings, including the hand count "2". The
	/// clothes id "M_F_standard" contains both M and F, so the gender filter in
	/// ConfigStore.retrieveAllClothes matches it for either gender.
	/// </summary>
	[System.NonSerialized]
	public static readonly Hashtable avatarSettings = new Hashtable() {
		{ "handed", "right" },
		{ "backhandHands", "2" },
		{ "hairStyle", "medium" },
		{ "headGear", "none" },
		{ "skinColour", "F4B475" },
		{ "hairColour", "A47235" },
		{ "hatColour", "FFFFFF" },
		{ "kitColour", "FFFFFF" },
		{ "kitSecondaryColour", "BC4251" },
		{ "racquet", "standard" },
		{ "shoes", "stickBasic" },
		{ "clothes", "M_F_standard" }
	};
}
