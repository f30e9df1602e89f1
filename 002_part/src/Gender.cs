/*
 * String constants for the two gender values, compiled into callers as const values.
 */
using System;

[Serializable]
public class Gender
{
	public const string male = "male";
	public const string female = "female";
}
