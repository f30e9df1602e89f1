/*
 * Translates shoe ids to and from purchase ids and to localised name, price and description text
 * through fixed switches, with stickBasic tied to an empty purchase id.
 */
using System;

[Serializable]
public class Shoes
{
	public static string purchaseIdFromShoeId(string shoeId)
	{
		switch(shoeId)
		{
			case "stickBasic": return "";
			case "stickReact": return "shoeStickReact";
			case "stickSpeed": return "shoeStickSpeed";	
			case "stickResponders": return "shoeStickResponders";	
		}
		return "";
	}
		
	/// <summary>
	/// An empty id gives stickBasic, but any unknown purchase id gives standard, which matches none
	/// of the four shoe ids here, so the display lookups below return empty for it.
	/// </summary>
	public static string shoeIdFromPurchaseId(string shoeId)
	{
		switch(shoeId)
		{
			case "": return "stickBasic";
			case "shoeStickReact": return "stickReact";			
			case "shoeStickSpeed": return "stickSpeed";	
			case "shoeStickResponders": return "stickResponders";	
		}
		return "standard";
	}
	
	public static string getDisplayNameFromShoeId(string id)
	{
		switch(id)
		{
			case "stickBasic": return StringsStore.Get("shoeStickBasic");
			case "stickReact": return StringsStore.Get("shoeStickReact");
			case "stickSpeed": return StringsStore.Get("shoeStickSpeed");
			case "stickResponders": return StringsStore.Get("shoeStickResponders");
		}
		return "";
	}
	
	/// <summary>
	/// Price text is a StringsStore entry per shoe, so stickBasic has a price key even though its
	/// purchase id is empty.
	/// </summary>
	public static string getDisplayPriceTitleFromShoeId(string id)
	{
		switch(id)
		{
			case "stickBasic": return StringsStore.Get("shoeStickBasicPrice");
			case "stickReact": return StringsStore.Get("shoeStickReactPrice");
			case "stickSpeed": return StringsStore.Get("shoeStickSpeedPrice");
			case "stickResponders": return StringsStore.Get("shoeStickRespondersPrice");
		}
		return "";
	}
	
	/// <summary>
	/// As with the racquet descriptions, the basic item returns empty without a lookup.
	/// </summary>
	public static string getDisplayDescriptionFromShoeId(string id)
	{
		switch(id)
		{
			case "stickBasic": return "";
			case "stickReact": return StringsStore.Get("displayDescriptionReact");
			case "stickSpeed": return StringsStore.Get("displayDescriptionSpeed");
			case "stickResponders": return StringsStore.Get("displayDescriptionResponders");
		}
		return "";
	}
}
