/*
 * Holds a voucher's status and the live event it belongs to, parsed from JSON. If the "event"
 * entry is missing or fails to parse, the voucher is still returned, with liveEvent set to null.
 */
using UnityEngine;
using System;
using SimpleJSON;

[Serializable]
public class Voucher {

	public string id;
	
	public string status;
	
	public LiveEvent liveEvent;
	
	public Voucher()
	{
	}
	
	public static Voucher parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}
	
	/// <summary>
	/// Updates the passed instance in place when given one; id is not read from the JSON.
	/// </summary>
	public static Voucher parseJSON(JSONClass json, Voucher voucher)
	{
		if(voucher == null)
			voucher = new Voucher();
		
		voucher.status = (string)json["status"];
		
		try
		{
			voucher.liveEvent = LiveEvent.parseJSON(json["event"] as JSONClass);
		}
		catch(Exception e)
		{
			voucher.liveEvent = null;
		}
	
		return voucher;
	}	
	
}
