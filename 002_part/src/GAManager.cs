/*
 * Builds colon-separated analytics event strings and sends them through GA.API's Design, Business
 * and Error events. Most design events start with the user segment taken from purchaseManager.
 * purchaseManager and app are static fields that callers assign. userSegment tolerates a null
 * purchaseManager, but logPurchase dereferences it without a check, and logLoginEvent calls app
 * for two scene names.
 */
using System;
using Boo.Lang;
using UnityEngine;

public static class GAManager
{
	[NonSerialized]
	public static PurchaseManager purchaseManager;
	[NonSerialized]
	public static App app;
	[NonSerialized]
	static string[] roundNames = new string[] {"1", "2", "3", "QF", "SF", "F", "F"};
	
	/// <summary>
	/// An explicit segment wins; otherwise the value is "Unpaid" if nothing was purchased, else
	/// "Paid". With no manager the value is null, and concatenation turns it into an empty prefix,
	/// so the event starts with ":".
	/// </summary>
	static string userSegment {
		get {
			return purchaseManager != null ? !String.IsNullOrEmpty(purchaseManager.userSegment) ? purchaseManager.userSegment : !purchaseManager.hasPurchasedAnything() ? "Unpaid" : "Paid" : null;
		}
	}

	/// <summary>
	/// With segment "Paid", levelId "4" and state "Start" the event is
	/// "Paid:Training:Level-4:Start"; the overload below also attaches a float value.
	/// </summary>
	public static void logTrainingProgress(string levelId, string state)
	{
		GA.API.Design.NewEvent(userSegment + ":Training:" + "Level" + "-" + levelId + ":" + state);
	}

	public static void logTrainingProgress(string levelId, string state, float attempts)
	{
		GA.API.Design.NewEvent(userSegment + ":Training:" + "Level" + "-" + levelId + ":" + state, attempts);
	}
	
	public static void logTourProgress(string matchId, int levelId, string state)
	{
		// levelId indexes roundNames: 0 gives "1", 3 gives "QF", and both 5 and 6 give "F". Values
		// outside 0 to 6 throw IndexOutOfRangeException, and e.g.
		// "Paid:tournament-m1:round-QF:Won" is sent.
		GA.API.Design.NewEvent(userSegment + ":" + "tournament" + "-" + matchId + ":" + "round" + "-" + roundNames[levelId] + ":" + state);
	}

	public static void logTourProgress(string matchId, int levelId, string state, float remainingTokens)
	{
		GA.API.Design.NewEvent(userSegment + ":" + "tournament" + "-" + matchId + ":" + "round" + "-" + roundNames[levelId] + ":" + state, remainingTokens);
	}

	public static void logSeasonProgress(int seasonId, string state, float remainingTokens)
	{
		GA.API.Design.NewEvent(userSegment + ":" + "season" + "-" + seasonId.ToString() + ":" + state, remainingTokens);
	}
	
	public static void logSeasonProgress(int seasonId, string state)
	{
		GA.API.Design.NewEvent(userSegment + ":" + "season" + "-" + seasonId.ToString() + ":" + state);
	}

	public static void logTournamentEvent(string matchId, string eventId)
	{
		GA.API.Design.NewEvent(userSegment + ":" + "tournament" + "-" + matchId + ":" + eventId);
	}

	public static void logTournamentRankEvent(int rank)
	{
		// No separator precedes the rank, so rank 3 gives "Paid:achievedRank3".
		GA.API.Design.NewEvent(userSegment + ":" + "achievedRank" + rank.ToString());
	}

	public static void logPurchase(string purchaseSource, string purchasedItemType, string inAppId)
	{
		// Only a first purchase is logged. This event has no segment prefix, and the int cast
		// drops any fractional amount, so 0.99 becomes 0.
		if(Boo.Lang.Runtime.RuntimeServices.ToBool(purchaseManager.isFirstPurchase()))
			GA.API.Business.NewEvent ("InApp" + ":" + purchaseSource + ":" + purchasedItemType + ":" + inAppId, purchaseManager.getLocalizedProductCurrency (inAppId), (int)purchaseManager.getLocalizedProductAmount (inAppId));
	}

	public static void logLiveProgress(string matchId, GameType gameType, string state)
	{
		// A scoreType other than the three known ones leaves an empty label, e.g. gameLength 3
		// with "sets" gives "Paid:Challenge:3-Set:m1:Start".
		string scoreType = string.Empty;
		if(gameType.scoreType == "sets")
			scoreType = "Set";
		else if(gameType.scoreType == "games")
			scoreType = "Game";
		else if(gameType.scoreType == "points")
			scoreType = "Point";
		
		GA.API.Design.NewEvent(userSegment + ":" + "Challenge" + ":" + gameType.gameLength + "-" + scoreType + ":" + matchId + ":" + state);
	}

	public static void logLoginEvent(string sourceScene, string service, string playerId)
	{
		string screen = string.Empty;

		// For these two scenes the view two steps back is logged instead; if that view is itself
		// one of them, its own case below still matches.
		if (sourceScene == "GarteNoCreateAccount" || sourceScene == "Gartenologin")
			sourceScene = app.getPreviousView(2);
			
		switch(sourceScene)
		{
			case "AnonymousLogin":
				screen = "ClubHouse";
				break;
			case "Login":
				screen = "LaunchScene";
				break;
			case "RankingScene":
				screen = "RankingScene";
				break;
			case "FriendsScene":
				screen = "FriendsScene";
				break;
			case "Gartenologin":
				screen = "Gartenologin";
				break;
			case "GarteNoCreateAccount":
				screen = "GarteNoCreateAccount";
				break;
			// Unrecognised scenes send no event at all.
			default:
				return;
		}
		GA.API.Design.NewEvent(userSegment + ":" + "Login" + ":" + screen + ":" + service);
	}

	public static void logError(string error)
	{
		GA.API.Error.NewEvent(GA_Error.SeverityType.error, error);
	}

	public static void logCriticalError(string error)
	{
		GA.API.Error.NewEvent(GA_Error.SeverityType.critical, error);
	}

	/// <summary>
	/// Null response or error becomes empty text in the three-line message; this differs from
	/// logError below only in severity.
	/// </summary>
	public static void logCriticalError(string url, string response, string error)
	{
		var message = string.Format("URL: {0}\nRESPONSE: {1}\nError: {2}", url, (response != null) ? response : string.Empty, (error != null) ? error : string.Empty);
		GA.API.Error.NewEvent(GA_Error.SeverityType.critical, message);
	}
	
	public static void logError(string url, string response, string error)
	{
		var message = string.Format("URL: {0}\nRESPONSE: {1}\nError: {2}", url, (response != null) ? response : string.Empty, (error != null) ? error : string.Empty);
		GA.API.Error.NewEvent(GA_Error.SeverityType.error, message);
	}
}
