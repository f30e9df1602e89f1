/*
 * Maps the Presets enum to Color values converted once from hex strings through STCommon.HexToRGB
 * when the class is first used. presetToColour is the lookup; the shadow and officials colours are
 * separate named values with no preset member.
 */
using System;
using UnityEngine;

[Serializable]
public class ColourConfig
{
	/// <summary>
	/// Each member has its own case in presetToColour; a new member needs a matching case and
	/// colour field, or it falls back to the default Color.
	/// </summary>
	public enum Presets{
		None,
		Blue, 
		Green1,
		Green2,
		Green3,
		Green4,	
		Training,
		Live,
		Tour,
		GreyBg,
		GreenBg,
		Brown,
	}
		
	/// <summary>
	/// Being static readonly, these are converted during type initialisation and cannot be
	/// reassigned afterwards; several fields hold the same hex value.
	/// </summary>
	public static readonly Color helevticaShadowGreen = STCommon.HexToRGB("009933");
	public static readonly Color helevticaShadowWhite = STCommon.HexToRGB("FFFFFF");
	public static readonly Color helevticaShadowBlue = STCommon.HexToRGB("FFFFFF");
	public static readonly Color helevticaShadowGrey = STCommon.HexToRGB("FFFFFF");
	public static readonly Color helevticaShadowDarkGreen = STCommon.HexToRGB("2F9A33");
	
	public static readonly Color none = STCommon.HexToRGB("000000");
	public static readonly Color blue = STCommon.HexToRGB("0E4E8B");
	public static readonly Color green1 = STCommon.HexToRGB("009933");
	public static readonly Color green2 = STCommon.HexToRGB("33CC33");
	public static readonly Color green3 = STCommon.HexToRGB("00CC99");
	public static readonly Color green4 = STCommon.HexToRGB("669966");	
	public static readonly Color training = STCommon.HexToRGB("9900CC");
	public static readonly Color live = STCommon.HexToRGB("003399");
	public static readonly Color tour = STCommon.HexToRGB("006633");	
	public static readonly Color greyBg = STCommon.HexToRGB("494F56");	
	public static readonly Color greenBg = STCommon.HexToRGB("006E3C");
	public static readonly Color brown = STCommon.HexToRGB("006E3C");
	
	public static readonly Color officialsBlack = STCommon.HexToRGB("333333");
	public static readonly Color officialsGreen = STCommon.HexToRGB("003300");
	public static readonly Color officialsPurple = STCommon.HexToRGB("663399");
	public static readonly Color officialsBlue = STCommon.HexToRGB("1170B1");
	public static readonly Color officialsBrown = STCommon.HexToRGB("633F2D");

	/// <summary>
	/// Returns the field matching the preset, so Presets.Live gives live. ret starts as new Color()
	/// with every component zero, and that is returned only for an integer cast to Presets that no
	/// case names.
	/// </summary>
	public static Color presetToColour (Presets preset)
	{
		Color ret = new Color ();
		switch (preset) 
		{
			case Presets.Blue:
				ret = ColourConfig.blue; 
				break;
			case Presets.Green1:
				ret = ColourConfig.green1; 
				break;
			case Presets.Green2:
				ret = ColourConfig.green2; 
				break;
			case Presets.Green3:
				ret = ColourConfig.green3; 
				break;
			case Presets.Green4:
				ret = ColourConfig.green4; 
				break;
			case Presets.Live:
				ret = ColourConfig.live; 
				break;
			case Presets.Tour:
				ret = ColourConfig.tour; 
				break;
			case Presets.Brown:
				ret = ColourConfig.brown; 
				break;
			case Presets.Training:
				ret = ColourConfig.training; 
				break;
			case Presets.None:
				ret = ColourConfig.none; 
				break;
			case Presets.GreyBg:
				ret = ColourConfig.greyBg;
				break;
			case Presets.GreenBg:
				ret = ColourConfig.greenBg;
				break;
		}	
		return ret;
	}
}
