// Stand-in for the MoPub ad bridge's MoPubInterstitial: no ad is ever loaded; prepareAd answers each listener "interstitialFailed", show answers "interstitialExpiredOnShow".
using System;
using System.Collections.Generic;
using System.Reflection;

public class MoPubInterstitial
{
	// The interstitials made since the last forgetCurrentAds; prepareAd answers each of them.
	static readonly List<MoPubInterstitial> current = new List<MoPubInterstitial>();

	readonly string adUnitId;
	readonly object listener;

	public MoPubInterstitial(string adUnitId, object listener)
	{
		this.adUnitId = adUnitId;
		this.listener = listener;
		current.Add(this);
	}

	internal static void Reset()
	{
		current.Clear();
	}

	public static void prepareAd()
	{
		foreach (MoPubInterstitial ad in current.ToArray())
		{
			Console.WriteLine("MoPub: no interstitial for " + ad.adUnitId);
			ad.Answer("interstitialFailed");
		}
	}

	public static void forgetCurrentAds()
	{
		current.Clear();
	}

	public void show()
	{
		Answer("interstitialExpiredOnShow");
	}

	// The native bridge calls its listener back by method name.
	void Answer(string callback)
	{
		if (listener == null)
			return;
		MethodInfo m = listener.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
		if (m != null)
			m.Invoke(listener, BindingFlags.DoNotWrapExceptions, null, null, null);
	}
}
