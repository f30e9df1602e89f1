// Stand-in for the Flurry analytics bridge FlurryManager: events, user id and errors go to the console only; it keeps the session's minutes.
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using UnityEngine;

public class FlurryManager : MonoBehaviour
{
	static readonly Stopwatch session = Stopwatch.StartNew();

	// The session starts with the agent (or at the first use of the class if the agent is never started).
	public static void initFlurryAgent(string iPhoneAppId, string iPadAppId, string androidAppId)
	{
		session.Restart();
		Console.WriteLine("Flurry: session started");
	}

	public static void logEvent(string eventName)
	{
		Console.WriteLine("Flurry event: " + eventName);
	}

	public static void logEvent(string eventName, Hashtable parameters)
	{
		StringBuilder line = new StringBuilder("Flurry event: ").Append(eventName);
		if (parameters != null)
		{
			string separator = " {";
			foreach (DictionaryEntry e in parameters)
			{
				line.Append(separator).Append(e.Key).Append('=').Append(e.Value);
				separator = ", ";
			}
			if (parameters.Count > 0)
				line.Append('}');
		}
		Console.WriteLine(line.ToString());
	}

	public static void setUserID(string userId)
	{
		Console.WriteLine("Flurry user: " + userId);
	}

	public static void onError(string errorId, string message, string exceptionClass)
	{
		Console.WriteLine("Flurry error " + errorId + ": " + message + " (" + exceptionClass + ")");
	}

	public static double getMinutesInSession()
	{
		return session.Elapsed.TotalMinutes;
	}
}
