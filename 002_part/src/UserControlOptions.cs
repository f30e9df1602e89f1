/*
 * Integer codes for input methods, numbered from 1.
 */
using System;

[Serializable]
public class UserControlOptions
{
	public static int touch			= 1;
	public static int mouse			= 2;
	public static int trackpad		= 3;
	public static int keyboard		= 4;
}
