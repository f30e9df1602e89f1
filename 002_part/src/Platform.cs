/*
 * String ids for platforms, stored as const values that callers compile in, so changing a value
 * needs every caller rebuilt.
 */
using System;

[Serializable]
public class Platform
{
	public const string desktop = "desktop";
	public const string ios = "ios";
	public const string android = "android";
	public const string google = "google";
	public const string amazon = "amazon";
	public const string samsung = "samsung";
	public const string playbook = "playbook";
	public const string blackberry = "blackberry";
}
