/*
 * String ids for three push notification targets, each equal to its field name.
 */
using System;

[Serializable]
public class PushNotificationType
{
	public const string liveResultsScreen = "liveResultsScreen";
	public const string liveEventTile = "liveEventTile";
	public const string tourMainMenu = "tourMainMenu";
}
