/*
 * Converts between DateTime and Unix seconds held as uint, and measures elapsed time against the
 * current UTC clock.
 */
using System;
using UnityEngine;

public static class timestamp {
	private static DateTime epochStart = new DateTime(1970,1,1);
	
	public static uint now(){
		// Returns whole seconds since epochStart; the cast drops the fraction.
		return (uint)(System.DateTime.UtcNow-epochStart).TotalSeconds;
	}
	
	/// <summary>
	/// The uint difference is cast to int, so a start time in the future wraps around and comes out
	/// negative, giving false: now 100 and since 105 give -5.
	/// </summary>
	public static bool secondsPassedSince(uint secondsPassed, uint sinceTimeStamp){
		int diff = (int)(now()-sinceTimeStamp);
		return diff > (int)secondsPassed;
	}
	
	public static uint forDate(DateTime date){
		return (uint)(date-epochStart).TotalSeconds;
	}
	
	public static DateTime unixTimeStampToDateTime( uint unixTimeStamp ){
	    // Unix timestamp is seconds past epoch
	    DateTime dtDateTime = epochStart.AddSeconds( unixTimeStamp );
	    return dtDateTime;
	}
	
	public static TimeSpan unixTimeDiff(uint unixTimeStampEnd, uint unixTimeStampStart){
		TimeSpan timeDiff = unixTimeStampToDateTime(unixTimeStampEnd).Subtract(unixTimeStampToDateTime(unixTimeStampStart));
		return timeDiff;	
	}
	
	public static TimeSpan timeSpanElapsedSince(uint unixTimeStampStart){
		TimeSpan timeDiff = unixTimeStampToDateTime(now()).Subtract(unixTimeStampToDateTime(unixTimeStampStart));
		return timeDiff;	
	}
	
	/// <summary>
	/// Counts whole days only, so 36 hours elapsed gives 1.
	/// </summary>
	public static int daysElapsedSince(uint unixTimeStampStart){
		TimeSpan timeDiff = timeSpanElapsedSince(unixTimeStampStart);
		return timeDiff.Days;	
	}

	public static int currentUtcYear(){
		return DateTime.UtcNow.Year;
	}
}
