/*
 * Wraps a trophy image URL and derives a file name and a normal image URL from it. Assigning
 * handURL recomputes fileName and, when the URL is non-empty, starts downloads through
 * ImageDownloader, fetching the hand image only if downloadAllTrophies is set and the normal image
 * in every case. The constructors set downloadAllTrophies before handURL, so the flag already
 * holds its final value when those downloads begin.
 */
using System;
using UnityEngine;

[Serializable]
public class TrophyURL
{
	private  string _handURL;
	private string fileName;
	private bool downloadAllTrophies = true;
	private bool _TrophyURL_initialized;
	
	public TrophyURL(string handURL)
	{
		if (_TrophyURL_initialized) return;
		downloadAllTrophies = true;
		_TrophyURL_initialized = true;
		downloadAllTrophies = true;
		this.handURL = handURL;
	}
	
	public TrophyURL(string handURL, bool downloadAllTrophies)
	{
		if (!_TrophyURL_initialized)
		{
			this.downloadAllTrophies = true;
			_TrophyURL_initialized = true;
		}
		this.downloadAllTrophies = downloadAllTrophies;
		this.handURL = handURL;
	}

	public virtual string handURL
	{
		get
		{
			return _handURL;
		}
		set
		{
			_handURL = value;
			if (string.IsNullOrEmpty(_handURL))
			{
				fileName = null;
				return;
			}
			fileName = _handURL.Substring(handURL.LastIndexOf("/") + 1).Split(new char[]{"@"[0]})[0];
			if (isValid)
			{
				downloadIfNotExists();
			}
		}
	}
	
	public virtual string normalURL
	{
		get
		{
			// Drops everything from the first underscore in fileName and puts that shorter name
			// into the URL; e.g. fileName "gold_abc" becomes "gold". This throws if fileName is
			// null.
			string newFileName = fileName.Split(new char[]{"_"[0]})[0];
			return handURL.Replace(fileName, newFileName);
		}
	}
	
	public virtual string handType
	{
		get
		{
			// Needs an underscore in fileName and at least six characters after it; e.g.
			// "gold_abcdefg" gives "f".
			string val = fileName.Split(new char[]{"_"[0]})[1];
			return val.Substring(5, 1);
		}
	}
	
	public virtual void downloadIfNotExists()
	{
		if (downloadAllTrophies)
		{
			ImageDownloader.downloadIfNotExists(handURL);
		}
		ImageDownloader.downloadIfNotExists(normalURL);
	}

	public virtual void downloadHandsIfNotExists()
	{
		ImageDownloader.downloadIfNotExists(handURL);
	}

	public virtual bool isValid
	{
		get
		{
			bool rc = !string.IsNullOrEmpty(_handURL);
			if (!rc)
			{
				rc = !string.IsNullOrEmpty(fileName);
			}
			return rc;
		}
	}
}
