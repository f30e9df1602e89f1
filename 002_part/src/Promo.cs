/*
 * Describes a promotional campaign, with per-language image URLs, a link, a redirect flag, a date
 * window and a colour, loaded from a DataRow or from JSON, and picks the image that matches the
 * device language.
 */
using System;
using System.Data;
using System.Globalization;
using UnityEngine;
using SimpleJSON;

[Serializable]
public class Promo {
	public string campaign;
	public JSONClass images;
	public string link;
	public bool redirects;
	public DateTime startTime;
	public DateTime endTime;
	public Color colour;
	public string imageUrl;

	public Promo() {
	}
	
	public Promo( DataRow row ) {
		rowToEntity( row );
	}

	public Promo( JSONClass json ) {
		parseJSON( json, this );
	}

	public Promo rowToEntity( DataRow row ) {
		// imageJson holds JSON text that is parsed back into the same language-keyed object the
		// JSON path reads from image.
		this.images = (JSONClass)JSON.Parse((string)row["imageJson"]);
		this.link = (string)row["link"];
		this.redirects = (bool)row["redirects"];
		this.colour = STCommon.HexToRGB((string)row["colour"]);
		this.campaign = (string)row["campaign"];
		return this;
	}

	public string selectImageUrl(StringsStoreSqlite stringsStore) {
		if (images != null) {
			string deviceLang = stringsStore.getDeviceLanguage();
			// If the image is not available for the device lang, use 'default'
			if (images[deviceLang] == null) {
				deviceLang = "default";
			}
			// The chosen URL is cached in imageUrl as well as returned; with no images the method
			// returns null and leaves imageUrl unchanged.
			this.imageUrl = (string)images[deviceLang];
			return (string)images[deviceLang];
		}
		return null;
	}

	// JSON
	public static Promo parseJSON(JSONClass json) {
		return parseJSON(json, null);
	}
	
	public static Promo parseJSON(JSONClass json, Promo promo) {
		if (promo == null)
			promo = new Promo();
		
		// Date format needs to be parsed
		string format = "yyyy-MM-dd";
		promo.images	= (JSONClass)json["image"];
		promo.link		= (string)json["link"]["url"];
		string redirectStr = (string)json["link"]["redirect"];
		// Any casing of true enables redirects.
		promo.redirects = redirectStr.ToLower() == "true" ? true : false;
		string dateStr = (string)json["dates"]["start"];
		// ParseExact with the invariant culture accepts only the yyyy-MM-dd shape and throws
		// FormatException otherwise, so both the start and end dates are required.
		promo.startTime	= DateTime.ParseExact( dateStr, format, System.Globalization.CultureInfo.InvariantCulture );
		dateStr			= (string)json["dates"]["end"];
		promo.endTime	= DateTime.ParseExact( dateStr, format, System.Globalization.CultureInfo.InvariantCulture );
		promo.colour	= STCommon.HexToRGB((string)json["colour"]);
		promo.campaign	= (string)json["campaign"];
		return promo;
	}
}
