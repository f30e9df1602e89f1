/*
 * String constants naming two player pack kinds, compiled into callers as const values.
 */
using System;

[Serializable]
public class FriendChallengePlayerPacks
{
	public const string opponents = "opponents";
    public const string basic = "basic";
}
