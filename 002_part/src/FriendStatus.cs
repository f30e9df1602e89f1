/*
 * String constants for friend states and request actions, compiled into callers as const values.
 */
using System;

[Serializable]
public class FriendStatus
{
	public const string respond = "respond";
	public const string accept = "accept";
	public const string decline = "decline";
	public const string cancel = "cancel";
	public const string none = "none";
	public const string friend = "friend";
	public const string requested = "requested";
	public const string stranger = "stranger";
}
