/*
 * Holds the game's fixed settings as compile-time constants, plus a few static readonly values
 * that the static constructor fills in: server paths, service keys, advertising and notification
 * settings, build stamps, the shoe purchase list, supported language codes and in-app purchase
 * ids. The static constructor builds IAPIds, which maps each in-game item id to its store product
 * id, and isValidIAPId tests a store product id against the same private product constants. Only
 * constants are involved, so no call order is needed beyond the runtime running the static
 * constructor on first use.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Storage class used for global configuration data
/// </summary>
[System.Serializable]
public class AppConfig
{
    /// <summary>
    /// All members below are const or static, which serializers skip anyway, so the NonSerialized
    /// markers leave nothing to serialize for an AppConfig instance. A const is also copied into
    /// every caller at compile time, so changing one requires recompiling the code that reads it.
    /// </summary>
    [System.NonSerialized]
    public const string garteNoBragUrl = "http://www.tennisgames.example/";
    /// <summary>
    /// The only writable static here: nothing in this class assigns it, so it stays null until some
    /// other code sets it, and readers must allow for null before then.
    /// </summary>
    [System.NonSerialized ]
    public static string deviceId;
    [System.NonSerialized ]
    public const string version = "1.0.0";
    [System.NonSerialized ]
    public const string apiKey = "API_KEY";
    [System.NonSerialized ]
    public const string facebookAppId = "FACEBOOK_APP_ID";
    [System.NonSerialized ]
    public const string bragUrl = "http://www.tennisgames.example/r/tennis";
    [System.NonSerialized ]
    public const int startShowingMenuAds = 5;
    [System.NonSerialized ]
    public const int showAllMenuAds = 30;
    [System.NonSerialized ]
    public const int startShowingScorecardAds = 8;
    [System.NonSerialized ]
    public const int showAllScorecardAds = 30;
    [System.NonSerialized ]
    public const int quickChallengeLimit = 10;
    /// <summary>
    /// Holds the same text that StickTennis passes literally to AudioManager.playSound, which loads
    /// the clip from Resources at Audio/ plus this name; editing this constant does not change that
    /// call, so the two must be kept in line by hand.
    /// </summary>
    [System.NonSerialized ]
    public const string menuSoundName = "menu-sound";
    [System.NonSerialized ]
    public const int build = 2;
    /// <summary>
    /// Static readonly rather than const because DateTime cannot be const; the static constructor
    /// fills it in as a UTC value, so it is set from the first time any static member is read.
    /// </summary>
    [System.NonSerialized ]
    public static readonly DateTime buildDate;
    [System.NonSerialized ]
    public const uint switchPlatformBuildTime = 1435230263;
    [System.NonSerialized ]
    public const uint stringsFileBuildTime = 1434963255;
    [System.NonSerialized ]
    public const uint trainingDataBuildTime = 1423573729;
    [System.NonSerialized ]
    public const string notificationSenderId = "NOTIFICATION_SENDER_ID";
    [System.NonSerialized ]
    public const string notificationSoundName = "hitball";
    [System.NonSerialized ]
    public const string notificationIconName = "sticktennis_icon";
    [System.NonSerialized ]
    public const string notificationClassName = "air.com.garteno.sticktennis.AppEntry";
    [System.NonSerialized ]
    public const int startShowingInterstititalAds = 1;
    [System.NonSerialized ]
    public const int alwaysShowInterstititalAds = 11;
    [System.NonSerialized ]
    public const int skipInterstitialCount = 2;
    [System.NonSerialized ]
    public const string dummyMoPubBannerId = "MOPUB_DUMMY_BANNER_ID";
    [System.NonSerialized ]
    public const string dummyMoPubInterstitialId = "MOPUB_DUMMY_INTERSTITIAL_ID";
    /// <summary>
    /// Set by the static constructor to a jar:file URL that points into Application.dataPath, with
    /// the entry path after the '!' and a trailing slash so a bundle file name can be appended
    /// directly.
    /// </summary>
    [System.NonSerialized ]
    public static readonly string assetBundlePath;
    /// <summary>
    /// Set by the static constructor to Application.persistentDataPath followed by /images/, ending
    /// in a slash so callers can append a file name without adding a separator.
    /// </summary>
    [System.NonSerialized ]
    public static readonly string pngCachePath;
    [System.NonSerialized ]
    public const string apsalarKey = "APSALAR_KEY";
    [System.NonSerialized ]
    public const string apsalarSecret = "APSALAR_SECRET";
    [System.NonSerialized ]
    public const string secretKey = "SECRET_KEY";
    [System.NonSerialized ]
    public const string domain = "http://www.tennisgames.example";
    [System.NonSerialized ]
    public const string staticDomain = "http://static.tennisgames.example/db/tennislive/";
    [System.NonSerialized ]
    public const string imageDownloadUrl = "http://static.tennisgames.example/db/tennislive/";
    [System.NonSerialized ]
    public const string flurryiPhoneAppId = "FLURRY_IOS_APP_ID";
    [System.NonSerialized ]
    public const string flurryiPadAppId = "FLURRY_IOS_APP_ID";
    [System.NonSerialized ]
    public const string flurryAndroidAppId = "FLURRY_ANDROID_APP_ID";
    [System.NonSerialized ]
    public const string domainPostfix = "/api/tennistour/player";
    /// <summary>
    /// Both platform and store are set to the same literal by the static constructor, unlike the
    /// const platformStore beside them; as readonly fields their values are read at run time, not
    /// copied into callers.
    /// </summary>
    [System.NonSerialized ]
    public static readonly string platform;
    [System.NonSerialized ]
    public static readonly string store;
    [System.NonSerialized ]
    public const string platformStore = "google";
    [System.NonSerialized ]
    public const string garteNoUrl = "http://www.tennisgames.example/mobile/tennis-ios-support.php";
    [System.NonSerialized ]
    public const string iapId = "";
    [System.NonSerialized ]
    public const string iapPublicKey = "";
    [System.NonSerialized ]
    public const int iapTestMode = 0;
    [System.NonSerialized ]
    public const string appClassName = "";
    [System.NonSerialized ]
    public const string appId = "APP_STORE_ID";
    [System.NonSerialized ]
    public const string rateUrl = "market://details?id=com.garteno.sticktennistour";
    [System.NonSerialized ]
    public const string pushAppId = "com.garteno.sticktennistour";
    /// <summary>
    /// debug and adTesting are compile-time consts, so any code that tests them is decided when it
    /// is built; switching either on needs a rebuild, not a settings change.
    /// </summary>
    [System.NonSerialized ]
    public const bool debug = false;
    [System.NonSerialized ]
    public const bool adTesting = false;
    [System.NonSerialized ]
    public const string menuBannerId = "MOPUB_MENU_BANNER_ID";
    [System.NonSerialized ]
    public const string menuLeaderboardId = "MOPUB_MENU_LEADERBOARD_ID";
    [System.NonSerialized ]
    public const string liveInterstitialId = "MOPUB_LIVE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string practiceInterstitialId = "MOPUB_PRACTICE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string tourInterstitialId = "MOPUB_TOUR_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string liveTabletInterstitialId = "MOPUB_LIVE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string practiceTabletInterstitialId = "MOPUB_PRACTICE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string tourTabletInterstitialId = "MOPUB_TOUR_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchaseLiveInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchasePracticeInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchaseTourInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchaseLiveTabletInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchasePracticeTabletInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string postPurchaseTourTabletInterstitialId = "MOPUB_POST_PURCHASE_INTERSTITIAL_ID";
    [System.NonSerialized ]
    public const string purchaseCheetah = "racquetCheetah";
    [System.NonSerialized ]
    public const string purchaseSI135 = "racquetStandard";
    [System.NonSerialized ]
    public const string purchaseProPower = "racquetPower";
    [System.NonSerialized ]
    public const string purchaseProAccura = "racquetAccuracy";
    [System.NonSerialized ]
    public const string purchaseUltimaGS5 = "racquetUltima";
    [System.NonSerialized ]
    public const string purchaseUltimaX900 = "racquetUltimaX";
    [System.NonSerialized ]
    public const string purchaseUltimaX900R = "racquetWB";
    /// <summary>
    /// These three shoe purchase names are the ones the static constructor collects into
    /// shoesPurchases, in this order.
    /// </summary>
    [System.NonSerialized ]
    public const string purchaseStickReact = "shoeStickReact"; 
    [System.NonSerialized ]
    public const string purchaseStickSpeed = "shoeStickSpeed";
    [System.NonSerialized ]
    public const string purchaseStickResponders = "shoeStickResponders";
    /// <summary>
    /// Store product ids are private, so other code sees them only as IAPIds values or through
    /// isValidIAPId. Each id added to IAPIds in the static constructor is also tested in
    /// isValidIAPId, and the two lists hold the same 35 ids. A new product must be added in both
    /// places, or it will map without validating, or validate without mapping.
    /// </summary>
    [System.NonSerialized ]
    private const string purchaseIdShoe2 = "com.garteno.sticktennistour.shoe2";
    [System.NonSerialized ]
    private const string purchaseIdShoe3 = "com.garteno.sticktennistour.shoe3";
    [System.NonSerialized ]
    private const string purchaseIdShoe4 = "com.garteno.sticktennistour.shoe4";
    [System.NonSerialized ]
    private const string purchaseIdWildCard = "com.garteno.sticktennistour.wildcard_3";
    [System.NonSerialized ]
    private const string purchaseIdRacquet1 = "";
    [System.NonSerialized ]
    private const string purchaseIdRacquet2 = "com.garteno.sticktennistour.racquet1";
    [System.NonSerialized ]
    private const string purchaseIdRacquet3 = "com.garteno.sticktennistour.racquet2";
    [System.NonSerialized ]
    private const string purchaseIdRacquet4 = "com.garteno.sticktennistour.racquet3";
    [System.NonSerialized ]
    private const string purchaseIdRacquet5 = "com.garteno.sticktennistour.racquet4";
    [System.NonSerialized ]
    private const string purchaseIdRacquet6 = "com.garteno.sticktennistour.racquet5";
    [System.NonSerialized ]
    private const string purchaseIdRacquet7 = "com.garteno.sticktennistour.racquet6";
    [System.NonSerialized ]
    private const string purchaseIdRacquet8 = "com.garteno.sticktennistour.racquet7";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth1 = "";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth2 = "com.garteno.sticktennistour.clothes_kit_m2";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth3 = "com.garteno.sticktennistour.clothes_kit_m3";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth4 = "com.garteno.sticktennistour.clothes_kit_m4";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth5 = "com.garteno.sticktennistour.clothes_kit_m5";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth6 = "com.garteno.sticktennistour.clothes_kit_m6";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth7 = "com.garteno.sticktennistour.clothes_kit_m7";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth8 = "com.garteno.sticktennistour.clothes_kit_m8";
    [System.NonSerialized ]
    private const string purchaseIdMaleCloth9 = "com.garteno.sticktennistour.clothes_kit_m9";
    [System.NonSerialized ]
    private const string purchaseIdMaleBeacherPack = "com.garteno.sticktennistour.beacher_pack_m";
    [System.NonSerialized ]
    private const string purchaseIdMaleDominatorPack = "com.garteno.sticktennistour.dominator_pack_m";
    [System.NonSerialized ]
    private const string purchaseIdMaleElitePack = "com.garteno.sticktennistour.elite_pack_m";
    [System.NonSerialized ]
    private const string purchaseIdMalePropack = "com.garteno.sticktennistour.pro_pack_m";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth1 = "";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth2 = "com.garteno.sticktennistour.clothes_kit_f2";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth3 = "com.garteno.sticktennistour.clothes_kit_f3";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth4 = "com.garteno.sticktennistour.clothes_kit_f4";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth5 = "com.garteno.sticktennistour.clothes_kit_f5";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth6 = "com.garteno.sticktennistour.clothes_kit_f6";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth7 = "com.garteno.sticktennistour.clothes_kit_f7";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth8 = "com.garteno.sticktennistour.clothes_kit_f8";
    [System.NonSerialized ]
    private const string purchaseIdFemaleCloth9 = "com.garteno.sticktennistour.clothes_kit_f9";
    [System.NonSerialized ]
    private const string purchaseIdFemaleBeacherPack = "com.garteno.sticktennistour.beacher_pack_f";
    [System.NonSerialized ]
    private const string purchaseIdFemaleDominatorPack = "com.garteno.sticktennistour.dominator_pack_f";
    [System.NonSerialized ]
    private const string purchaseIdFemaleElitePack = "com.garteno.sticktennistour.elite_pack_f";
    [System.NonSerialized ]
    private const string purchaseIdFemalePropack = "com.garteno.sticktennistour.pro_pack_f";
    /// <summary>
    /// readonly fixes only the reference: callers can still change the contents of this array, just
    /// as they can change availableLanguages and IAPIds.
    /// </summary>
    [System.NonSerialized ]
    public static readonly UnityScript.Lang.Array shoesPurchases;
    [System.NonSerialized ]
    public static readonly String[] availableLanguages;
    /// <summary>
    /// Item ids used as IAPIds keys. idShoe1, idRacquet1, idMaleCloth1 and idFemaleCloth1 are never
    /// added to the table, so looking them up yields no store product id.
    /// </summary>
    [System.NonSerialized ]
    private const string idShoe1 = "stickBasic";
    [System.NonSerialized ]
    private const string idShoe2 = "stickReact";
    [System.NonSerialized ]
    private const string idShoe3 = "stickSpeed";
    [System.NonSerialized ]
    private const string idShoe4 = "stickResponders";
    [System.NonSerialized ]
    private const string idWildCard = "wildCard";
    [System.NonSerialized ]
    private const string idRacquet1 = "standard";
    [System.NonSerialized ]
    private const string idRacquet2 = "sI135";
    [System.NonSerialized ]
    private const string idRacquet3 = "cheetah";
    [System.NonSerialized ]
    private const string idRacquet4 = "proPower";
    [System.NonSerialized ]
    private const string idRacquet5 = "proAccura";
    [System.NonSerialized ]
    private const string idRacquet6 = "ultimaGS5";
    [System.NonSerialized ]
    private const string idRacquet7 = "ultimaX900";
    [System.NonSerialized ]
    private const string idRacquet8 = "ultimaX900R";
    [System.NonSerialized ]
    private const string idMaleCloth1 = "M_1";
    [System.NonSerialized ]
    private const string idMaleCloth2 = "M_2";
    [System.NonSerialized ]
    private const string idMaleCloth3 = "M_3";
    [System.NonSerialized ]
    private const string idMaleCloth4 = "M_4";
    [System.NonSerialized ]
    private const string idMaleCloth5 = "M_5";
    [System.NonSerialized ]
    private const string idMaleCloth6 = "M_6";
    [System.NonSerialized ]
    private const string idMaleCloth7 = "M_7";
    [System.NonSerialized ]
    private const string idMaleCloth8 = "M_8";
    [System.NonSerialized ]
    private const string idMaleCloth9 = "M_9";
    [System.NonSerialized ]
    private const string idMaleBeacher = "M_BeacherPack";
    [System.NonSerialized ]
    private const string idMaleDominator = "M_DominatorPack";
    [System.NonSerialized ]
    private const string idMaleElite = "M_ElitePack";
    [System.NonSerialized ]
    private const string idMalePro = "M_Propack";
    [System.NonSerialized ]
    private const string idFemaleCloth1 = "F_1";
    [System.NonSerialized ]
    private const string idFemaleCloth2 = "F_2";
    [System.NonSerialized ]
    private const string idFemaleCloth3 = "F_3";
    [System.NonSerialized ]
    private const string idFemaleCloth4 = "F_4";
    [System.NonSerialized ]
    private const string idFemaleCloth5 = "F_5";
    [System.NonSerialized ]
    private const string idFemaleCloth6 = "F_6";
    [System.NonSerialized ]
    private const string idFemaleCloth7 = "F_7";
    [System.NonSerialized ]
    private const string idFemaleCloth8 = "F_8";
    [System.NonSerialized ]
    private const string idFemaleCloth9 = "F_9";
    [System.NonSerialized ]
    private const string idFemaleBeacher = "F_BeacherPack";
    [System.NonSerialized ]
    private const string idFemaleDominator = "F_DominatorPack";
    [System.NonSerialized ]
    private const string idFemaleElite = "F_ElitePack";
    [System.NonSerialized ]
    private const string idFemalePro = "F_Propack";
    /// <summary>
    /// Lookup from in-game item id to store product id; for example, the value of idRacquet3 maps
    /// to the value of purchaseIdRacquet3. It is filled once in the static constructor and
    /// published only after every entry has been added.
    /// </summary>
    [System.NonSerialized ]
    public static readonly Hashtable IAPIds;
    /// <summary>
    /// Instances carry no state of their own; everything is reached through static members.
    /// </summary>
    public AppConfig()
    {
    }
    /// <summary>
    /// Runs once, before the first read of any static readonly field or the first call to a static
    /// method; consts are inlined and do not trigger it. If anything here throws, for example
    /// Hashtable.Add on a repeated key, every later use of the type fails with
    /// TypeInitializationException.
    /// </summary>
    static AppConfig()
    {
        // Stored with DateTimeKind.Utc so that conversions to local time treat it as UTC rather
        // than as unspecified.
        buildDate = new DateTime(2013, 9, 2, 10, 6, 52, DateTimeKind.Utc);
        assetBundlePath = RuntimeServices.op_Addition(RuntimeServices.op_Addition("jar:file://", Application.dataPath), "!/assets/assetBundles/");
        pngCachePath = RuntimeServices.op_Addition(Application.persistentDataPath, "/images/");
        // These are fixed literals, not values read from Application.platform, so they are the
        // same on every platform the build runs on.
        platform = "android";
        store = "android";
        // Wraps a string[] of the three shoe purchase names in a UnityScript Array, keeping their
        // order.
        shoesPurchases = (UnityScript.Lang.Array)new String[]{purchaseStickReact, purchaseStickSpeed, purchaseStickResponders};
        availableLanguages = new String[]{"en", "fr", "es"};
        // A Boo.Lang.Hash is used through the Hashtable type. Add throws ArgumentException on a
        // key that is already present, so each item id below must be distinct.
        Hashtable hash = new Boo.Lang.Hash();
        hash.Add(idShoe2, purchaseIdShoe2);
        hash.Add(idShoe3, purchaseIdShoe3);
        hash.Add(idShoe4, purchaseIdShoe4);
        hash.Add(idWildCard, purchaseIdWildCard);
        hash.Add(idRacquet2, purchaseIdRacquet2);
        hash.Add(idRacquet3, purchaseIdRacquet3);
        hash.Add(idRacquet4, purchaseIdRacquet4);
        hash.Add(idRacquet5, purchaseIdRacquet5);
        hash.Add(idRacquet6, purchaseIdRacquet6);
        hash.Add(idRacquet7, purchaseIdRacquet7);
        hash.Add(idRacquet8, purchaseIdRacquet8);
        hash.Add(idMaleCloth2, purchaseIdMaleCloth2);
        hash.Add(idMaleCloth3, purchaseIdMaleCloth3);
        hash.Add(idMaleCloth4, purchaseIdMaleCloth4);
        hash.Add(idMaleCloth5, purchaseIdMaleCloth5);
        hash.Add(idMaleCloth6, purchaseIdMaleCloth6);
        hash.Add(idMaleCloth7, purchaseIdMaleCloth7);
        hash.Add(idMaleCloth8, purchaseIdMaleCloth8);
        hash.Add(idMaleCloth9, purchaseIdMaleCloth9);
        hash.Add(idMaleBeacher, purchaseIdMaleBeacherPack);
        hash.Add(idMaleDominator, purchaseIdMaleDominatorPack);
        hash.Add(idMaleElite, purchaseIdMaleElitePack);
        hash.Add(idMalePro, purchaseIdMalePropack);
        hash.Add(idFemaleCloth2, purchaseIdFemaleCloth2);
        hash.Add(idFemaleCloth3, purchaseIdFemaleCloth3);
        hash.Add(idFemaleCloth4, purchaseIdFemaleCloth4);
        hash.Add(idFemaleCloth5, purchaseIdFemaleCloth5);
        hash.Add(idFemaleCloth6, purchaseIdFemaleCloth6);
        hash.Add(idFemaleCloth7, purchaseIdFemaleCloth7);
        hash.Add(idFemaleCloth8, purchaseIdFemaleCloth8);
        hash.Add(idFemaleCloth9, purchaseIdFemaleCloth9);
        hash.Add(idFemaleBeacher, purchaseIdFemaleBeacherPack);
        hash.Add(idFemaleDominator, purchaseIdFemaleDominatorPack);
        hash.Add(idFemaleElite, purchaseIdFemaleElitePack);
        hash.Add(idFemalePro, purchaseIdFemalePropack);
        // Assigned only after all 35 entries are in, so no reader sees a partly filled table.
        IAPIds = hash;
    }

    /// <summary>
    /// Returns true only when id equals one of the 35 private store product ids, compared with
    /// string ==, which is ordinal and case-sensitive. Item ids are not accepted: the value of
    /// idWildCard gives false, while the value of purchaseIdWildCard gives true. A null id matches
    /// none of the constants and gives false. The checks stop at the first match, so their order
    /// only affects speed.
    /// </summary>
    public static bool isValidIAPId(string id)
	{
        string text = id;
		if(text == purchaseIdShoe2)
		{
			return true;
		}
		else
        if(text == purchaseIdShoe3)
		{
			return true;
		}
		else
        if(text == purchaseIdShoe4)
		{
			return true;
		}
		else
        if(text == purchaseIdWildCard)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet2)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet3)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet4)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet5)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet6)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet7)
		{
			return true;
		}
		else
        if(text == purchaseIdRacquet8)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth2)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth3)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth4)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth5)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth6)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth7)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth8)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleCloth9)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleBeacherPack)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleDominatorPack)
		{
			return true;
		}
		else
        if(text == purchaseIdMaleElitePack)
		{
			return true;
		}
		else
        if(text == purchaseIdMalePropack)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth2)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth3)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth4)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth5)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth6)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth7)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth8)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleCloth9)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleBeacherPack)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleDominatorPack)
		{
			return true;
		}
		else
        if(text == purchaseIdFemaleElitePack)
		{
			return true;
		}
		else
        if(text == purchaseIdFemalePropack)
		{
			return true;
		}
		// Reached when no product id matched, including for null and for any item id.
		return false;
	}
}
