/*
 * Formats a DateTime as HTTP-style date text using English day and month abbreviations.
 */
using System;
using UnityEngine;

[Serializable]
public class httpDate:MonoBehaviour
{
	public static readonly UnityScript.Lang.Array days = new string[]{"Sun","Mon","Tue","Wed","Thu","Fri","Sat"};
	public static readonly UnityScript.Lang.Array months = new string[]{"Jan","Feb","Mar","Apr","May","Jun","Jul","Aug","Sep","Oct","Nov","Dec"};

	/// <summary>
	/// The date's fields are used as given and GMT is appended, so the text is accurate only for a
	/// UTC date.
	/// </summary>
	public static string lt(DateTime date){
		return days[(int)date.DayOfWeek] + ", " + padWithZeros(date.Day) + " " + months[date.Month-1] + " " + date.Year + " " + padWithZeros(date.Hour) + ":"  + padWithZeros(date.Minute) + ":" + padWithZeros(date.Second) + " GMT";//"Sun, 06 Nov 1994 08:49:37 GMT"
	}
	
	/// <summary>
	/// Pads single digits: 5 gives "05" and 12 gives "12".
	/// </summary>
	public static string padWithZeros(int num){
		return (num>=10?num.ToString():"0"+num);
	}
}
