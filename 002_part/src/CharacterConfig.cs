/*
 * Defines the fixed hair style, hat style, skin colour and hair colour choices for characters as
 * public static strings, and builds preset HeadConfig pairs of hair and hat from them. HeadConfig
 * compares by value, so two presets built from equal strings count as equal. Static fields are
 * initialised in textual order, so each preset must stay below the strings it reads.
 */
using System;

[Serializable]
public class CharacterConfig
{
	public static String maleShort = "short";
	public static String maleMullet = "mullet";
	public static String maleSpiky = "spiky";
	public static String maleMedium = "medium";
	public static String maleCurly = "curly";
	public static String maleBald = "bald";

	public static String femaleBun = "bun";
	public static String femalePonytail = "ponytail";
	/// <summary>
	/// Holds the same text as maleShort, as femaleMedium does maleMedium, so HeadConfig.Equals
	/// cannot tell a male short-hair head from a female one with the same hat.
	/// </summary>
	public static String femaleShort = "short";
	public static String femalePlait = "plait";
	public static String femaleBig = "big";
	public static String femaleMedium = "medium";

	public static String band = "band";
	public static String visor = "visor";
	public static String cap = "cap";
	public static String none = "none";

	/// <summary>
	/// These initialisers read the style strings above; placed above them they would run first and
	/// capture null. Reassigning a style string later leaves presets already built unchanged.
	/// </summary>
	public static  HeadConfig femaleConfigBun = new HeadConfig(femaleBun, none);
	public static HeadConfig femaleConfigPonytail = new HeadConfig(femalePonytail, none);
	public static  HeadConfig femaleConfigShort = new HeadConfig(femaleShort, none);
	public static  HeadConfig femaleConfigPlait = new HeadConfig(femalePlait, none);
			
	public static HeadConfig femaleConfigCap = new HeadConfig(femalePonytail, cap);
	public static HeadConfig femaleConfigVisor = new HeadConfig(femaleBun, visor);
	public static HeadConfig femaleConfigBand = new HeadConfig(femalePonytail, band);

	public static HeadConfig maleConfigMedium = new HeadConfig(maleMedium, none);
	public static HeadConfig maleConfigSpiky = new HeadConfig(maleSpiky, none);
	public static HeadConfig maleConfigShort = new HeadConfig(maleShort, none);
	public static HeadConfig maleConfigMullet = new HeadConfig(maleMullet, none);
	
	public static HeadConfig maleConfigCap = new HeadConfig(maleShort, cap);
	public static HeadConfig maleConfigVisor = new HeadConfig(maleMedium, visor);
	public static HeadConfig maleConfigBand = new HeadConfig(maleMedium, band);
	
	/// <summary>
	/// Colours are kept as six-digit hex strings here, whereas ColourConfig stores converted Color
	/// values.
	/// </summary>
	public static String skinColor1 = "DDA580";
	public static String skinColor2 = "FAB47D";	
	public static String skinColor3 = "E09969";	
	public static String skinColor4 = "A57948";
	public static String skinColor5 = "82582E";
	public static String skinColor6 = "583B1B";
	
	public static String hairColor1 = "666666";	
	public static String hairColor2 = "FFCC66";
	public static String hairColor3 = "996633";
	public static String hairColor4 = "993300";
	public static String hairColor5 = "663300";
	public static String hairColor6 = "000000";
}

[Serializable]
public class HeadConfig
{
	public String hairStyle;
	public String hatStyle;
	
	public HeadConfig (String hairStyle, String hatStyle)
	{
		this.hairStyle = hairStyle;
		this.hatStyle = hatStyle;
	}
	
	/// <summary>
	/// True only when obj is a HeadConfig with the same hair and hat text; string == compares
	/// contents, and two null fields compare equal. A null or non-HeadConfig obj gives false.
	/// </summary>
	public override bool Equals(object obj)
	{
		HeadConfig otherConfig = obj as HeadConfig;
		bool ret = otherConfig != null;
		if (ret)
		{
			ret = hairStyle == otherConfig.hairStyle;
		}
		
		if (ret)
		{
			ret = hatStyle == otherConfig.hatStyle;
		}
		
		return ret;
	}
}
