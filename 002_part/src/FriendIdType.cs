/*
 * Single string constant naming the only friend id type defined here.
 */
using System;

[Serializable]
public class FriendIdType
{
	public const string facebook = "facebook";
}
