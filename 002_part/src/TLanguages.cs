using System.Globalization;
using UnityEngine;

/// <summary>
/// The device's preferred languages as ISO codes ("es", "fr" ...), which the strings store matches
/// against the languages it has. The engine only tells the system language by its English name
/// (SystemLanguage.Spanish), whose first two letters are not always the code, so it is turned
/// into its ISO code here; an unknown language gives an empty list.
/// </summary>
public static class TLanguages
{
	public static UnityScript.Lang.Array SystemLanguage
	{
		get
		{
			UnityScript.Lang.Array codes = new UnityScript.Lang.Array();
			string name = Application.systemLanguage.ToString();
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.NeutralCultures))
			{
				if (culture.EnglishName == name)
				{
					codes.Add(culture.TwoLetterISOLanguageName);
					break;
				}
			}
			return codes;
		}
	}
}
