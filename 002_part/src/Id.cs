/// <summary>
/// Holds the string and integer constants that the rest of the program uses as lookup keys and
/// labels: settings keys, ball pack keys, player and equipment ids, ranking table field names,
/// analytics event names and parameters, notification keys, and login keys. Every member is a
/// public const, which C# makes implicitly static, so the values belong to the type, no Id instance
/// carries any of them, and callers read them as Id.name. Const values are copied into referencing
/// code at compile time, so changing one requires rebuilding whatever uses it, and any data already
/// saved under the old string stays under that old string.
/// </summary>
[System.Serializable]
public class Id 
{
	//--Settings Ids--

	/// HIS STRING IS TO REMEMBER SAVED SETTINGS VERSION
	/// Change THIS VERSION STRING IF ANY MANUAL CHANGES TO SETTINGS IS REQUIRED
	[System.NonSerialized]
	public const string settingsVersion="version";//SYNC IN OTHER FILES
	/// THIS STRING IS TO SAVE DEVICE ID
	[System.NonSerialized]
	public const string deviceId="deviceId";
	/// THIS STRING IS TO SAVE SOUND VOLUME
	[System.NonSerialized]
	public const string soundVolume="soundVolume";
	/// THIS STRING IS TO SAVE SOUND TOGGLE
	[System.NonSerialized]
	public const string soundToggle="soundToggle";
	/// THIS STRING IS TO SAVE TUTORIAL COMPLETION
	[System.NonSerialized]
	public const string tutorialCompleted="tutorialCompleted";
	/// THIS STRING IS TO SAVE TIMES OPENED
	[System.NonSerialized]
	public const string timesOpened="timesOpened";
	/// <summary>
	/// Here the value matches the field name exactly, as it does for most settings keys. Further
	/// down some values differ from their names in case or spelling. Callers should therefore go
	/// through the constant rather than retyping the name, because ordinary string comparison is
	/// exact and case-sensitive.
	/// </summary>
	[System.NonSerialized]
	public const string firstMatchPlayed="firstMatchPlayed";
	/// <summary>
	/// installDate only names where an install date lives. Nothing in this class fixes the format
	/// of the value kept under it, so whatever code writes it and whatever code reads it must agree
	/// on that format themselves.
	/// </summary>
	[System.NonSerialized]
	public const string installDate="installDate";
	[System.NonSerialized]
	public const string show2012Slams="show2012Slams";
	/// <summary>
	/// The seven keys from playersDownloaded through friendsListDownloaded are distinct strings.
	/// Marking one data set as fetched therefore says nothing about any of the others.
	/// </summary>
	[System.NonSerialized]
	public const string playersDownloaded="playersDownloaded";
	[System.NonSerialized]
	public const string configDownloaded="configDownloaded";
	[System.NonSerialized]
	public const string languageDownloaded="languageDownloaded";
	[System.NonSerialized]
	public const string promosDownloaded="promosDownloaded";
	[System.NonSerialized]
	public const string menToursDownloaded="menToursDownloaded";
	[System.NonSerialized]
	public const string womenToursDownloaded="womenToursDownloaded";
	[System.NonSerialized]
	public const string friendsListDownloaded="friendsListDownloaded";
	/// <summary>
	/// Four FetchTimeStamp keys follow in a row (tour events, live events, live event results,
	/// trophies), and tourRanksFetchTimeStamp appears a few lines below. Each has its own string,
	/// so refreshing one data set leaves the other timestamps as they were.
	/// </summary>
	[System.NonSerialized]
	public const string tourEventsFetchTimeStamp="tourEventsFetchTimeStamp";
	[System.NonSerialized]
	public const string liveEventsFetchTimeStamp="liveEventsFetchTimeStamp";
	[System.NonSerialized]
	public const string liveEventResultsFetchTimeStamp="liveEventResultsFetchTimeStamp";
	[System.NonSerialized]
	public const string trophiesFetchTimeStamp="trophiesFetchTimeStamp";
	[System.NonSerialized]
	public const string tourTrophiesCount="tourTrophiesCount";
	/// <summary>
	/// The value starts with "livetrophies" in lower case while the field is liveTrophiesCount. A
	/// lookup that retypes the field name as a literal would miss it under case-sensitive
	/// comparison, so use the constant.
	/// </summary>
	[System.NonSerialized]
	public const string liveTrophiesCount="livetrophiesCount";
	[System.NonSerialized]
	public const string liveMatchesWonCount="liveMatchesWonCount";
	[System.NonSerialized]
	public const string pastEventsScenePageNumber="pastEventsScenePageNumber";
	[System.NonSerialized]
	public const string eventIdReplayed="eventIdReplayed";
	[System.NonSerialized]
	public const string tourRanksFetchTimeStamp="tourRanksFetchTimeStamp";
	[System.NonSerialized]
	public const string tourPointsUpdated="tourPointsUpdated";
	/// <summary>
	/// ratingComplete, requestRatingIn, timesRatingShown, ratingsDownloaded and
	/// unpurchasedRatingShown are five separate strings. Resetting any one of them leaves the rest
	/// untouched.
	/// </summary>
	[System.NonSerialized]
	public const string ratingComplete="ratingComplete";
	[System.NonSerialized]
	public const string requestRatingIn="requestRatingIn";
	[System.NonSerialized]
	public const string timesRatingShown="timesRatingShown";
	[System.NonSerialized]
	public const string ratingsDownloaded="ratingsDownloaded";
	[System.NonSerialized]
	public const string unpurchasedRatingShown="unpurchasedRatingShown";
	[System.NonSerialized]
	public const string facebookLoginShown="facebookLoginShown";
	[System.NonSerialized]
	public const string quickTutorialShown="quickTutorialShown";
	[System.NonSerialized]
	public const string drawTransitionShown="drawTransitionShown";
	[System.NonSerialized]
	public const string eventResultMessageShown="eventResultMessageShown";
	/// <summary>
	/// matchesPlayed, matchesWon and matchesLost are independent keys, and nothing here ties them
	/// together. Any relation such as played equalling won plus lost has to be kept by the code
	/// that writes them.
	/// </summary>
	[System.NonSerialized]
	public const string matchesPlayed="matchesPlayed";
	[System.NonSerialized]
	public const string matchesWon="matchesWon";
	[System.NonSerialized]
	public const string matchesLost="matchesLost";
	[System.NonSerialized]
	public const string mainMenuPosition="mainMenuPosition";
	[System.NonSerialized]
	public const string worldDomMenuPosition="worldDomMenuPosition";
	/// <summary>
	/// This value begins with a capital P, unlike the neighbouring menu position keys.
	/// "practiceMenuPosition" typed by hand would not match it.
	/// </summary>
	[System.NonSerialized]
	public const string practiceMenuPosition="PracticeMenuPosition";
	[System.NonSerialized]
	public const string clubMenuPosition="clubMenuPosition";
	[System.NonSerialized]
	public const string storeMenuPosition="storeMenuPosition";
	/// <summary>
	/// The value is spelled differently from the field name, so only the constant reliably reaches
	/// whatever is kept under this key.
	/// </summary>
	[System.NonSerialized]
	public const string liveMenuPosition="liveMenuPosiiton";
	[System.NonSerialized]
	public const string shoesMenuPosition="shoesMenuPosition";
	[System.NonSerialized]
	public const string racquetMenuPosition="racquetMenuPosition"; 
	[System.NonSerialized]
	public const string clothesMenuPosition="clothesMenuPosition";
	[System.NonSerialized]
	public const string dailyNewTrophyCount="dailyNewTrophyCount";
	[System.NonSerialized]
	public const string dailyNewTrophyBest="dailyNewTrophyBest";
	[System.NonSerialized]
	public const string friendChallengesLastSync="friendChallengesLastSync";
	/// <summary>
	/// Each slam menu position key here, through slamUsa2013MenMenuPosition, names one slam and,
	/// for the later ones, a men's or women's variant, giving twelve distinct strings. A new slam
	/// needs a new key rather than reusing an existing one, or two menus would share one stored
	/// position.
	/// </summary>
	[System.NonSerialized]
	public const string slamAus2012MenuPosition="slamAus2012MenuPosition";
	[System.NonSerialized]
	public const string slamFra2012MenuPosition="slamFra2012MenuPosition";
	[System.NonSerialized]
	public const string slamEng2012MenuPosition="slamEng2012MenuPosition";
	[System.NonSerialized]
	public const string slamUsa2012MenuPosition="slamUsa2012MenuPosition";
	[System.NonSerialized]
	public const string slamAus2013WomenMenuPosition="slamAus2013WomenMenuPosition";
	[System.NonSerialized]
	public const string slamFra2013WomenMenuPosition="slamFra2013WomenMenuPosition";
	[System.NonSerialized]
	public const string slamEng2013WomenMenuPosition="slamEng2013WomenMenuPosition";
	[System.NonSerialized]
	public const string slamUsa2013WomenMenuPosition="slamUsa2013WomenMenuPosition";
	[System.NonSerialized]
	public const string slamAus2013MenMenuPosition="slamAus2013MenMenuPosition";
	[System.NonSerialized]
	public const string slamFra2013MenMenuPosition="slamFra2013MenMenuPosition";
	[System.NonSerialized]
	public const string slamEng2013MenMenuPosition="slamEng2013MenMenuPosition";
	[System.NonSerialized]
	public const string slamUsa2013MenMenuPosition="slamUsa2013MenMenuPosition";
	/// <summary>
	/// The two last...LocalNotificationId keys and lastFriendChallengeId are separate strings. The
	/// last scheduled notification ids and the last friend challenge id are therefore tracked
	/// independently.
	/// </summary>
	[System.NonSerialized]
	public const string lastRetentionLocalNotificationId="lastRetentionLocalNotificationId";
	[System.NonSerialized]
	public const string lastFriendChallengeLocalNotificationId="lastFriendChallengeLocalNotificationId";
	[System.NonSerialized]
	public const string lastFriendChallengeId="lastFriendChallengeId";
	[System.NonSerialized]
	public const string proStoreSlamsMenuPosition="proStoreSlamsMenuPosition";
	[System.NonSerialized]
	public const string proStoreRaquetsMenuPosition="proStoreRaquetsMenuPosition";
	[System.NonSerialized]
	public const string proStoreWorldDomMenuPosition="proStoreWorldDomMenuPosition";
	[System.NonSerialized]
	public const string proStoreBallsMenuPosition="proStoreBallsMenuPosition";
	/// <summary>
	/// matchLoseCount and matchWinCount are different strings from matchesLost and matchesWon
	/// above. Code updating one pair does not update the other.
	/// </summary>
	[System.NonSerialized]
	public const string matchLoseCount = "matchLoseCount";
	[System.NonSerialized]
	public const string matchWinCount = "matchWinCount";
	[System.NonSerialized]
	public const string clubMenuVisitCount = "clubMenuVisitCount";
	[System.NonSerialized]
	public const string seasonNumber = "seasonNumber";
	[System.NonSerialized]
	public const string level3BossDefeated = "level3BossDefeated";
	/// <summary>
	/// This key and the next two each join two conditions with "or" in a single string. Each is one
	/// flag shared by both of its conditions, so the key alone cannot tell which condition set it.
	/// </summary>
	[System.NonSerialized]
	public const string finalBossDefeatedorChallengeLevel3Completed = "finalBossDefeatedorChallengeLevel3Completed";
	[System.NonSerialized]
	public const string challengeLevel5orTournamentRound1Completed = "challengeLevel5orTournamentRound1Completed";
	[System.NonSerialized]
	public const string secondTournamentStartedor10thChallengeCompleted = "secondTournamentStartedor10thChallengeCompleted";
	[System.NonSerialized]
	public const string challengePlayedCount = "challengePlayedCount";
	[System.NonSerialized]
	public const string tournamentPlayedCount = "tournamentPlayedCount";
	[System.NonSerialized]
	public const string showPromotionAd = "showPromotionAd";
	[System.NonSerialized]
	public const string buildURL = "buildURL";
	/// <summary>
	/// minVersionTraining, minVersionLive and minVersionTour give one minimum-version key per mode.
	/// Each mode's threshold can be held and compared separately.
	/// </summary>
	[System.NonSerialized]
	public const string minVersionTraining= "minVersionTraining";
	[System.NonSerialized]
	public const string minVersionLive = "minVersionLive";
	[System.NonSerialized]
	public const string minVersionTour = "minVersionTour";
	/// <summary>
	/// The trainingProgressNShown keys are numbered 1 to 3. A further stage would need its own key
	/// added here.
	/// </summary>
	[System.NonSerialized]
	public const string trainingProgress1Shown = "trainingProgress1Shown";
	[System.NonSerialized]
	public const string trainingProgress2Shown = "trainingProgress2Shown";
	[System.NonSerialized]
	public const string trainingProgress3Shown = "trainingProgress3Shown";
	/// THIS STRING IS TO SAVE LAST TIME WE EARNED BALLS
	[System.NonSerialized]
	public const string lastBallTime="lastBallTime";
	/// TO SAVE BALL PACK FROM 1 TO 5
	[System.NonSerialized]
	public const string currentBallCap="currentBallCap";
	/// TO SAVE WORLD DOM WELCOME BONUSES
	[System.NonSerialized]
	public const string worldDomWelcomeBonusGiven = "worldDomWelcomeBonusGiven"; 
	/// TO SAVE SLAMS WELCOME BONUSES
	[System.NonSerialized]
	public const string slamsWelcomeBonusGiven = "slamsWelcomeBonusGiven";
	/// TO SAVE FACEBOOK LOGIN BONUSES
	[System.NonSerialized]
	public const string facebookLoginBonusGiven = "facebookLoginBonusGiven";
	/// TO SAVE FRIEND CHALLENGES PURCAHESED BONUSE
	[System.NonSerialized]
	public const string friendsChallengePurchasedBonusGiven = "friendsChallengePurchasedBonusGiven";
	/// TO SAVE SINCE WHEN WE ARE DOING FREE CHALLENGES
	[System.NonSerialized]
	public const string dailyChallengeLastRunDay = "dailyChallengeLastRunDay";
	/// TO COUNT IF WE CAN DO FREE CHALLENGES OR NOT
	[System.NonSerialized]
	public const string dailyChallengeRunCount = "dailyChallengeRunCount";
	/// STANDARD WORLD DOM BALL
	[System.NonSerialized]
	public const string standardBallCap="standardBallCap";
	/// BALLS RATE
	[System.NonSerialized]
	public const string ballEarningRate="ballEarningRate";
	/// RATIO FO BALLS FOR ONE REPLAY
	[System.NonSerialized]
	public const string replaysToBallsRatio="replaysToBallsRatio";
	/// BONUS FOR LOGGING IN FIRST FACEBOOK TIME
	[System.NonSerialized]
	public const string facebookLoginBonus="facebookLoginBonus";
	/// BONUS FOR FIRST SLAMS TIME
	[System.NonSerialized]
	public const string slamsFirstTimeBonus="slamsFirstTimeBonus";
	/// BONUS FOR FIRST WORLD DOM TIME
	[System.NonSerialized]
	public const string worldDomFirstTimeBonus="worldDomFirstTimeBonus";
	/// BALLS PRIZE FOR WINNING A FRIEND CHALLENGE
	[System.NonSerialized]
	public const string friendsChallengeVictoryPrize="friendsChallengeVictoryPrize";
	/// BONUS FOR PLAYING DAILY CHALLENGE
	[System.NonSerialized]
	public const string dailyChallengeBonus="dailyChallengeBonus";
	/// BONUS FOR WELCOMEBACK IF YOU HAVE NOT PLAYED FOR 2 DAYS
	[System.NonSerialized]
	public const string welcomeBackBonus="welcomeBackBonus";
	/// PRICE TO START A MATCH IN WORLD DOM
	[System.NonSerialized]
	public const string worldDomMatchFee="worldDomMatchFee";
	/// PRICE TO START A FRIEND CHALLENGE
	[System.NonSerialized]
	public const string friendsChallengeMatchFee="friendsChallengeMatchFee";
	/// PRICE TO DO A DAILY CHALLENGE REPLAY 
	[System.NonSerialized]
	public const string dailyChallengeReplayFee="dailyChallengeReplayFee";
	/// PRICE TO START A SLAM IN SEED CATEGORY
	[System.NonSerialized]
	public const string slamEntryFeeSeed="slamEntryFeeSeed";
	//--Ball Ids--
	[System.NonSerialized]
	public const string ballPack1Balls="ballPack1Balls";
	/// <summary>
	/// Ball packs come in numbered pairs of a Balls key and a Cap key, one pair for each of packs 1
	/// to 5, matching the range stated for currentBallCap. A sixth pack would need both of its keys
	/// added.
	/// </summary>
	[System.NonSerialized]
	public const string ballPack1Cap="ballPack1Cap";
	[System.NonSerialized]
	public const string ballPack2Balls="ballPack2Balls";
	[System.NonSerialized]
	public const string ballPack2Cap="ballPack2Cap";
	[System.NonSerialized]
	public const string ballPack3Balls="ballPack3Balls";
	[System.NonSerialized]
	public const string ballPack3Cap="ballPack3Cap";
	[System.NonSerialized]
	public const string ballPack4Balls="ballPack4Balls";
	[System.NonSerialized]
	public const string ballPack4Cap="ballPack4Cap";
	[System.NonSerialized]
	public const string ballPack5Balls="ballPack5Balls";
	[System.NonSerialized]
	public const string ballPack5Cap="ballPack5Cap";
	
	//--Player Ids--
	[System.NonSerialized]
	public const string racquetStandard="standard",racquetSI135="sI135",racquetCheetah="cheetah",racquetProPower="proPower",racquetProAccura="proAccura",racquetUltimaGS5="ultimaGS5",racquetUltimaX900="ultimaX900",racquetUltimaX900R="ultimaX900R";
	/// <summary>
	/// One attribute covers every field declared in a multi-field statement like this one. The shoe
	/// ids, like the racquet ids above, drop the field's prefix, so the value is "stickBasic", not
	/// "shoeStickBasic".
	/// </summary>
	[System.NonSerialized]
	public const string shoeStickBasic="stickBasic",shoeStickReact="stickReact",shoeStickSpeed="stickSpeed",shoeStickResponders="stickResponders";
	[System.NonSerialized]
	public const string clothesStandard="M_F_standard";
	/// <summary>
	/// The three hasPlayed keys are independent flags, one each for training, tour and live.
	/// Setting one leaves the others unchanged.
	/// </summary>
	[System.NonSerialized]
	public const string hasPlayedTraining="hasPlayedTraining",hasPlayedTour="hasPlayedTour",hasPlayedLive="hasPlayedLive";
	//Player Custom Info Ids
	[System.NonSerialized]
	public const string displayName="displayName",playerId="playerId",trophy="trophy",playerGender="playerGender",sex="sex",handed="handed",backhandHands="backhandHands",hairStyle="hairStyle",headGear="headGear",skinColour="skinColour",hairColour="hairColour",hatColour="hatColour",kitColour="kitColour",kitSecondaryColour="kitSecondaryColour",racquet="racquet",shoes="shoes",clothes="clothes";
	
	//--Ranking Table Ids--
	[System.NonSerialized]
	public const string typeRankingTable="type",displayNameRankingTable="displayName",playerIdRankingTable="playerid",rankRankingTable="rank",pointsRankingTable="points",regionRankingTable="regionName",weekRankingTable="week",currentRank="current",previousRank="previous";
	//--Qualifiers Ids--
	[System.NonSerialized]
	public const int qualifierNone=0,qualifier1=1,qualifier2=2;
	
	//--Following followers Ids
	[System.NonSerialized]
	public const string following="following",followers="followers";
	//-- Flurry Ids------
	[System.NonSerialized]
	public const string flurryGameMode="Game Mode",flurryItem="Item",flurryClubHouse="clubhouse";
	/// <summary>
	/// Several values in the flurry groups contain spaces and capital letters, such as "Days since
	/// install", unlike the camelCase settings keys. They are matched as written, spaces included.
	/// </summary>
	[System.NonSerialized]
	public const string flurryTraining="training", flurryMainMenu="main menu", flurryLive="live",flurryTour="tour",flurryService="Service",flurryDaysSinceInstall="Days since install",flurryMinutesInSession="Minutes in session",flurryError="Error";
	/// <summary>
	/// flurryHow, flurryResult and flurryAction are capitalised while the values on the next line
	/// are lower case. The case of each value is part of the string and must be kept.
	/// </summary>
	[System.NonSerialized]
	public const string flurryHow="How",flurryResult="Result",flurryAction="Action";
	/// <summary>
	/// "completed" is a prefix of "completed first time". A StartsWith or Contains test for
	/// flurryCompleted would therefore also match flurryCompletedFirstTime, whereas an exact
	/// comparison keeps them apart.
	/// </summary>
	[System.NonSerialized]
	public const string flurryStarted="started",flurryReStarted="restarted",flurryForfeited="forfeited",flurryFailed="failed",flurryCompletedFirstTime="completed first time",flurryCompleted="completed";
	/// <summary>
	/// flurryTourSelection has the value "Tour", which differs only in case from flurryTour
	/// ("tour") above. An ordinal comparison treats them as different strings, while a
	/// case-insensitive one would merge them.
	/// </summary>
	[System.NonSerialized]
	public const string flurryTourSelection="Tour",flurryMens="Mens",flurryWomens="Womens",flurryTournament="Tournament",flurryDuration="Duration",flurryLevelDuration="Level duration",flurryEvent="Event",flurryCampaign="Campaign";
	/// <summary>
	/// flurryToken is the plural "Tokens". flurryUpsell is "Upsell", the same string as gaUpsell
	/// further down, so the two are interchangeable wherever only the value matters.
	/// </summary>
	[System.NonSerialized]
	public const string flurryLoginCancelled="login cancelled",flurryWin="win",flurryLose="lose",flurryToken="Tokens",flurrySeason="Season",flurryUpsell="Upsell";
	
	//----Flurry event Ids----//
	//--Ad events--
	[System.NonSerialized]
	public const string flurryAd_banner_tapped="Ad_banner_tapped";
	//--IAP events--
	[System.NonSerialized]
	public const string flurryIAP_restored="IAP_restored",flurryIAP_tapped="IAP_tapped",flurryIAP_promotion_initiated="IAP_promotion_{0}_initiated",flurryIAP_promotion_confirmed="IAP_promotion_{0}_confirmed",flurryIAP_promotion_cancelled="IAP_promotion_{0}_cancelled";
	/// <summary>
	/// IAP events come in initiated, confirmed and cancelled triples per item type, and the clothes
	/// group adds a tried event. The promotion names just above carry a {0} slot and must go
	/// through string.Format before use; for example, string.Format(flurryIAP_promotion_confirmed,
	/// "x") gives "IAP_promotion_x_confirmed".
	/// </summary>
	[System.NonSerialized]
	public const string flurryIAP_wildcard_initiated="IAP_wildcard_initiated",flurryIAP_wildcard_confirmed="IAP_wildcard_confirmed",flurryIAP_wildcard_cancelled="IAP_wildcard_cancelled";
	[System.NonSerialized]
	public const string flurryIAP_racquets_initiated="IAP_racquets_initiated",flurryIAP_racquets_confirmed="IAP_racquets_confirmed",flurryIAP_racquets_cancelled="IAP_racquets_cancelled";
	[System.NonSerialized]
	public const string flurryIAP_shoes_initiated="IAP_shoes_initiated",flurryIAP_shoes_confirmed="IAP_shoes_confirmed",flurryIAP_shoes_cancelled="IAP_shoes_cancelled";
	[System.NonSerialized]
	public const string flurryIAP_clothes_tried="IAP_clothes_tried",flurryIAP_clothes_initiated="IAP_clothes_initiated",flurryIAP_clothes_confirmed="IAP_clothes_confirmed",flurryIAP_clothes_cancelled="IAP_clothes_cancelled";
	/// <summary>
	/// One failure name serves every item type, unlike the per-type triples above. The event name
	/// alone does not show which item type failed.
	/// </summary>
	[System.NonSerialized]
	public const string flurryIAP_failed="IAP_failed";
	//--Sign in events--
	[System.NonSerialized]
	public const string flurryLogged_in="Logged_in",flurryLogged_out="Logged_out";
	[System.NonSerialized]
	public const string flurryCreated_GarteNo_account="Created_GarteNo_account",flurryLogin_error="Login_error",flurryAnonymous_User="Anonymous_User";
	
	//--Social Sharing events
	[System.NonSerialized]
	public const string flurryTwitter_share_match="Twitter_share_match";
	/// <summary>
	/// Match and trophy sharing events are separate strings for each network. A share to one
	/// network is named apart from a share to the other.
	/// </summary>
	[System.NonSerialized]
	public const string flurryFB_share_match="FB_share_match";
	[System.NonSerialized]
	public const string flurryFB_share_trophy="FB_share_trophy",flurryTwitter_share_trophy="Twitter_share_trophy";
	
	//--Play Events--
	[System.NonSerialized]
	public const string flurryTraining_Level_Play="Training_Level_{0}_Play",flurryTraining_Level_End="Training_Level_{0}_End";
	/// <summary>
	/// The training level names just above contain a {0} slot, so
	/// string.Format(flurryTraining_Level_Play, 3) yields "Training_Level_3_Play"; left
	/// unformatted, the literal "{0}" would remain. Tour chosen and tour changed are two distinct
	/// events.
	/// </summary>
	[System.NonSerialized]
	public const string flurryTour_chosen="Tour_chosen",flurryTour_changed="Tour_changed";
	/// <summary>
	/// Tournament and live events each have started, forfeited, completed and failed names, with
	/// failed declared in its own statement just after. A forfeit and a failure therefore land
	/// under different names.
	/// </summary>
	[System.NonSerialized]
	public const string flurryTournament_started="Tournament_started",flurryTournament_forfeited="Tournament_forfeited",flurryTournament_completed="Tournament_completed";
	[System.NonSerialized]
	public const string flurryTournament_failed="Tournament_failed";
	[System.NonSerialized]
	public const string flurryFirst_mode_played="First_mode_played";
	[System.NonSerialized]
	public const string flurryLive_started="Live_started",flurryLive_forfeited="Live_forfeited",flurryLive_completed="Live_completed";
	[System.NonSerialized]
	public const string flurryLive_failed="Live_failed";
	
	//--Cross Promotions
	[System.NonSerialized]
	public const string flurryCross_promo_tile_shown="Cross_promo_tile_shown";
	//--Moipub Interstitials--
	[System.NonSerialized]
	public const string flurryMoPub_Interstitial_LoadBlocked_Ramping="MoPub_{0}_Interstitial_LoadBlocked_Ramping",flurryMoPub_Interstitial_LoadFailed="MoPub_{0}_Interstitial_LoadFailed",flurryMoPub_Interstitial_LoadSuccess_Ready_ShowFailed="MoPub_{0}_Interstitial_LoadSuccess_Ready_ShowFailed",flurryMoPub_Interstitial_LoadSuccess_Ready_ShowSuccess="MoPub_{0}_Interstitial_LoadSuccess_Ready_ShowSuccess",flurryMoPub_Interstitial_LoadSuccess_NotReady="MoPub_{0}_Interstitial_LoadSuccess_NotReady",flurryMoPub_Interstitial_LoadSuccess_Expired="MoPub_{0}_Interstitial_LoadSuccess_Expired",flurryMoPub_Interstitial_LoadSuccess_NotUsed="MoPub_{0}_Interstitial_LoadSuccess_NotUsed";
	
	/// <summary>
	/// flurryPaid has the same value, "Paid", as gaPaid. Season_start and Season_end use an
	/// underscore and a capital, unlike the gaSeason value "season".
	/// </summary>
	[System.NonSerialized]
	public const string flurryPaid="Paid",flurryFree="Free",flurrySeasonStart="Season_start",flurrySeasonEnd="Season_end",flurryPurchaseWildcardOrEarnTokensShown="Purchase_wildcard_or_earn_tokens_shown",flurryConsumeWildcardShown="Consume_wildcard_shown";
	/// <summary>
	/// flurryRank is "rank", identical to rankRankingTable, so comparing a value against either
	/// constant gives the same result.
	/// </summary>
	[System.NonSerialized]
	public const string flurryAchievedRank="Achieved_rank",flurryRank="rank";
	
	//-- Notification Ids-----
	[System.NonSerialized]
	public const string pnMenuDeeplink="menuDeeplink";
	/// <summary>
	/// The pn prefix appears only on the field names, so the strings actually looked up are
	/// "menuDeeplink" and "matchId".
	/// </summary>
	[System.NonSerialized]
	public const string pnMatchId="matchId";
	/// <summary>
	/// currentTourWeek and the last-fetched, last-viewed and last-updated week keys below are
	/// separate strings. Each of those weeks can lag behind the current week independently.
	/// </summary>
	[System.NonSerialized]
	public const string currentTourWeek = "currentTourWeek";
	[System.NonSerialized]
	public const string lastFetchedTourRankWeek = "lastFetchedTourRankWeek";
	[System.NonSerialized]
	public const string lastFetchedLocalizedRankWeek = "lastFetchedLocalizedRankWeek";
	[System.NonSerialized]
	public const string lastViewedRankWeekOverlay = "lastViewedRankWeekOverlay";
	[System.NonSerialized]
	public const string lastUpdatedWeeklyRank="lastUpdatedWeeklyRank";
	/// <summary>
	/// Each sign-in service has an id key and a name key, the gpg pair and the gc pair. One
	/// service's stored identity does not overwrite the other's.
	/// </summary>
	[System.NonSerialized]
	public const string gpgLoginId = "gpgLoginId"; 
	[System.NonSerialized]
	public const string gpgLoginName = "gpgLoginName";
	[System.NonSerialized]
	public const string gcLoginId = "gcLoginId";
	[System.NonSerialized]
	public const string gcLoginName = "gcLoginName";
	
	//--GA Ids--
	[System.NonSerialized]
	public const string gaSeparator = ":";
	/// <summary>
	/// gaSeparator joins GA id parts; for example, gaInAppEvent + gaSeparator + gaRacquet
	/// concatenates to "InApp:Racquet". No part should itself contain ":" if the joined result is
	/// later split on it.
	/// </summary>
	[System.NonSerialized]
	public const string gaPaid = "Paid";
	[System.NonSerialized]
	public const string gaUnpaid = "Unpaid";
	[System.NonSerialized]
	public const string gaInAppEvent = "InApp";
	/// <summary>
	/// gaMode's value keeps its "ga" prefix as "gaMode", unlike the other GA ids, whose values drop
	/// it.
	/// </summary>
	[System.NonSerialized]
	public const string gaMode = "gaMode";
	[System.NonSerialized]
	public const string gaPreMatch = "PreMatch";
	[System.NonSerialized]
	public const string gaClubHouse = "ClubHouse";
	[System.NonSerialized]
	public const string gaMainMenu = "MainMenu";
	[System.NonSerialized]
	public const string gaTrainingMenu = "TrainingMenu";
	[System.NonSerialized]
	public const string gaWildCard = "WildCard";
	[System.NonSerialized]
	public const string gaClothes = "Clothes";
	[System.NonSerialized]
	public const string gaRacquet = "Racquet";
	[System.NonSerialized]
	public const string gaPromotion = "Promotion";
	[System.NonSerialized]
	public const string gaShoes = "Shoes";
	[System.NonSerialized]
	public const string gaTraining = "Training";
	[System.NonSerialized]
	public const string gaLevel = "Level";
	/// <summary>
	/// gaRound, gaStart, gaEnd, gaForfeit and gaFail are lower case while gaLevel and gaTraining
	/// are capitalised. Case is kept exactly in any string joined from them.
	/// </summary>
	[System.NonSerialized]
	public const string gaRound = "round";
	[System.NonSerialized]
	public const string gaStart = "start";
	[System.NonSerialized]
	public const string gaEnd = "end";
	[System.NonSerialized]
	public const string gaForfeit = "forfeit";
	[System.NonSerialized]
	public const string gaFail = "fail";
	/// <summary>
	/// gaTour's value is "tournament" and gaLive's is "Challenge". The values, not the field names,
	/// are what appear in any joined GA string.
	/// </summary>
	[System.NonSerialized]
	public const string gaTour = "tournament";
	[System.NonSerialized]
	public const string gaLive = "Challenge";
	[System.NonSerialized]
	public const string gaAnonymous = "Anonymous";
	[System.NonSerialized]
	public const string gaSeason = "season";
	/// <summary>
	/// These two GA ids are camelCase while most GA ids are single capitalised words, so their case
	/// too must be kept as written.
	/// </summary>
	[System.NonSerialized]
	public const string gaPurchaseWildcardOrTokens = "purchaseWildcardOrTokens";
	[System.NonSerialized]
	public const string gaConsumeWildCardShown = "consumeWildCardShown";
	[System.NonSerialized]
	public const string gaUpsell = "Upsell";
	
	/// <summary>
	/// The token and wildcard keys each have a matching SyncRequired key below, giving two parallel
	/// pairs. Their values are PascalCase, unlike the camelCase settings keys, so they must be used
	/// exactly as written.
	/// </summary>
	[System.NonSerialized]
	public const string tokenKey = "TokensForTournament";
	[System.NonSerialized]
	public const string wildCardKey = "WildCardsForTournament";
	[System.NonSerialized]
	public const string tokenSyncRequired = "TokenSyncRequired";
	[System.NonSerialized]
	public const string wildCardSyncRequired = "WildCardSyncRequired";
	//--Login Ids--
	[System.NonSerialized]
	public const string facebookLogoutInProgress = "facebookLogoutInProgress";
	/// <summary>
	/// isFacebookLogin and facebookLogoutInProgress are separate keys. A logout still in progress
	/// and the current login state are held independently.
	/// </summary>
	[System.NonSerialized]
	public const string isFacebookLogin="isFacebookLogin";
}
