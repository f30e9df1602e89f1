/*
 * Holds a venue's settings, filled either from a JSON object or from a database row, and converts
 * them into a VenueConfig. Both loaders read the same core fields, and read the court appearance
 * block only when assets is empty. toVenueConfig derives the venue id from the last segment of the
 * assets path and then copies either the court appearance fields or the tile image, depending on
 * whether the resulting config is custom.
 */
using UnityEngine;
using System;
using SimpleJSON;
using System.Text;
using System.Data;

[Serializable]
public class VenueParams {

	public string id;
	public string surface;
	
	public bool crowd;
	
	public bool french;
	
	public bool umpire;
	
	public string[] ambient;
	
	public string assets;
	
	public string tileImage;
	
	public Color menuBackground;

	public bool shadow;

	public bool netShadow;

	public string officials;

	public Color backboard;

	public Color courtSurface;

	public Color courtSurround;

	public string surfaceTexture;

	public string courtType;

	public string linesLogo;

	public string scuffMarks;

	public VenueParams()
	{
	}
	
	public VenueParams(DataRow row)
	{
		rowToEntity(row);
	}
	
	/// <summary>
	/// Substitutes "{OS}" with "android" and "{RES}" with the current tk2d platform string; returns
	/// empty when there is no assets path.
	/// </summary>
	string cookUrl()
	{
		return !string.IsNullOrEmpty(assets) ? assets.Replace("{OS}", "android").Replace("{RES}", tk2dSystem.CurrentPlatform) : string.Empty;
	}

	public virtual string getVenueIdFromUrl()
	{
		string venueId = string.Empty;
		
		if(!string.IsNullOrEmpty(assets))
		{
			// Takes the text after the last '/', cuts it at the first '@' and lowercases it:
			// "bundles/Grass@hd" yields "grass"; a value without '/' or '@' is used whole.
			venueId = assets.Substring(assets.LastIndexOf("/") + 1).Split("@"[0])[0].ToLower();
		}
		
		return venueId;
	}
	
	public static VenueParams parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}
	
	/// <summary>
	/// When an existing instance is passed, it is updated in place, and any field this method does
	/// not set keeps its old value.
	/// </summary>
	public static VenueParams parseJSON(JSONClass json, VenueParams venueParams)
	{
		if(venueParams == null)
			venueParams = new VenueParams();
	
		venueParams.surface = (string)json["surface"];
		venueParams.assets = (string)json["assets"];
		
		// A missing menuBackground key falls back to black.
		if(json["menuBackground"] != null)
			venueParams.menuBackground = STCommon.HexToRGB((string)json["menuBackground"]);
		else
			venueParams.menuBackground = Color.black;
		
		venueParams.tileImage = (string)json["tileImage"];
		
		string value = string.Empty;
		
		try
		{
			value = (string)json["crowd"];
			
			// Only the exact string "true" gives true; "True", "1" or a missing key give false.
			venueParams.crowd = value == "true" ? true : false;
		}
		catch(Exception e)
		{
			venueParams.crowd = false;
		}
		
		try
		{
			value = (string)json["french"];
			
			venueParams.french = value == "true" ? true : false;
		}
		catch(Exception e)
		{
			venueParams.french = false;
		}
		
		try
		{
			value = (string)json["umpire"];
			
			venueParams.umpire = value == "true" ? true : false;
		}
		catch(Exception e)
		{
			venueParams.umpire = false;
		}

		try
		{
			JSONArray arr = (JSONArray)json["ambient"];
						
			int count = arr.Count;
			
			// An empty array leaves ambient unchanged rather than clearing it; a missing or
			// non-array value leads to the catch, which sets it to null.
			if(count > 0)
			{
				venueParams.ambient = new string[count];
				
				for(int i = 0; i < count; i++)
					venueParams.ambient[i] = (string)arr[i];
			}			
		}
		catch(Exception e)
		{
			
			venueParams.ambient = null;
				
			Debug.LogError(e);
		}
		
		// The court appearance block under "config" is read only when there is no assets path.
		if(string.IsNullOrEmpty(venueParams.assets))
		{
			value = (string)json["config"]["netShadow"];
			
			venueParams.netShadow = value == "true" ? true : false;

			value = (string)json["config"]["shadow"];

			venueParams.shadow = value == "true" ? true : false;

			venueParams.officials = (string)json["config"]["officials"];

			venueParams.backboard = STCommon.HexToRGB((string)json["config"]["backboard"]);
			
			venueParams.courtSurface = STCommon.HexToRGB((string)json["config"]["courtSurface"]);

			venueParams.courtSurround = STCommon.HexToRGB((string)json["config"]["courtSurround"]);

			venueParams.surfaceTexture = (string)json["config"]["surfaceTexture"];

			venueParams.courtType = (string)json["config"]["courtType"];

			venueParams.linesLogo = (string)json["config"]["linesLogo"];
			
			venueParams.scuffMarks = (string)json["config"]["scuffMarks"];
		}

		return venueParams;
	}
	
	public static string[] stringToArray(string str)
	{
		// Splits on commas, so "a,b" becomes {"a","b"}; null or empty input returns null rather
		// than an empty array.
		return !string.IsNullOrEmpty(str) ? str.Split(","[0]) : null;
	}
	
	/// <summary>
	/// Joins the entries with commas, so stringToArray can split the result back apart.
	/// </summary>
	public virtual string ambientToString()
	{
		string ambientStr;
		if(ambient != null)
		{
			StringBuilder ambientBuilder = new StringBuilder();
			// Example: {"a","b"} becomes "a,b"; a null array gives null, which stringToArray also
			// returns for null input.
			for(int i = 0; i < ambient.Length; i++)
				ambientBuilder.Append(i > 0 ? "," : string.Empty).Append(ambient[i]);
			
			ambientStr = ambientBuilder.ToString();
		}
		else
			ambientStr = null;
		return ambientStr;
	}
	
	/// <summary>
	/// Reads the same fields as parseJSON from the venue-prefixed row columns and returns this
	/// instance so calls can be chained.
	/// </summary>
	public virtual VenueParams rowToEntity(DataRow row)
	{
		surface = (string)row["venueSurface"];
		assets = (string)row["venueAssetBundle"];
		tileImage = (string)row["venueTileImage"];
		
		try
		{
			// A failed cast, for example on a database null or a non-boolean value, leaves the
			// flag false.
			crowd = (bool)row["venueCrowd"];
		}
		catch(Exception e)
		{
			crowd = false;
		}
		
		try
		{
			french = (bool)row["venueFrench"];
		}
		catch(Exception e)
		{
			french = false;
		}
		
		try
		{
			if(row["venueUmpire"] != null)
				umpire = (bool)row["venueUmpire"];
			//if venue umpire missing inactive umpire
			else
				umpire = false;
		}
		catch(Exception e)
		{
			umpire = false;
		}
		
		ambient = stringToArray((string)row["venueAmbient"]);
		
		// Unlike parseJSON, there is no black fallback here, so menuBackground keeps its previous
		// value when the column is null.
		if(row["menuBackground"] != null)
			menuBackground = STCommon.HexToRGB((string)row["menuBackground"]);

		if(string.IsNullOrEmpty(assets))
		{
			try
			{
				netShadow = (bool)row["venueNetShadow"];
			}
			catch(Exception e)
			{
				netShadow = false;
			}
			try
			{
				shadow = (bool)row["venueShadow"];
			}
			catch(Exception e)
			{
				shadow = false;
			}
			officials = (string)row["venueOfficials"];
			backboard = STCommon.HexToRGB((string)row["venueBackboard"]);
			courtSurface = STCommon.HexToRGB((string)row["venueCourtSurface"]);
			courtSurround = STCommon.HexToRGB((string)row["venueCourtSurround"]);
			surfaceTexture = (string)row["venueSurfaceTexture"];
			courtType = (string)row["venueCourtType"];
			linesLogo = (string)row["venueLinesLogo"];
			scuffMarks = (string)row["venueScuffMarks"];
		}

		return this;
	}
	
	public virtual VenueConfig toVenueConfig()
	{
		string venueId = getVenueIdFromUrl();
		
		string venueIdKey = venueId.ToLower();
		
		// Both court names are built from the lowercased id, so assets "x/Grass@hd" gives
		// "court-grass-end1" and "court-grass-end2".
		VenueConfig venueConfig = new VenueConfig(venueId, Surfaces.toSurface(surface), 
			string.Format("court-{0}-end1", venueIdKey), 
			string.Format("court-{0}-end2", venueIdKey),
			crowd,
			umpire, french, Sound.Instance().getAudioList(ambient), cookUrl());
		
		// Non-custom configs use the court surface colour for the menu background; custom ones use
		// menuBackground.
		venueConfig.menuBgnColour = !venueConfig.isCustom ? this.courtSurface : this.menuBackground;

		if(!venueConfig.isCustom)
		{
			venueConfig.shadow = this.shadow;
			venueConfig.netShadow = this.netShadow;
			venueConfig.officials = this.officials;
			venueConfig.backboard = this.backboard;
			venueConfig.courtSurface = this.courtSurface;
			venueConfig.courtSurround = this.courtSurround;
			venueConfig.surfaceTexture = this.surfaceTexture;
			venueConfig.courtType = this.courtType;
			venueConfig.linesLogo = this.linesLogo;
			venueConfig.scuffMarks = this.scuffMarks;
		}
		else
			venueConfig.tileImage = this.tileImage;
		
		return venueConfig;
	}
	
}
