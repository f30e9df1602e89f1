/*
 * At Start, applies the chosen shadow colour and opacity to a HelveticaBoldWithShadowFontGenerator
 * on the same object; without one it does nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public partial class UpdateShadowColor : MonoBehaviour
{
	public float ShadowOpacity;

	public ShadowColors ShadowColor;

	[System.Serializable]
	public enum ShadowColors
	{
		DARK_BLUE,		
		BLACK,
	}
	
	public UpdateShadowColor()
	{
		ShadowOpacity = 0.5f;
	}
	
	public virtual void Start()
	{
		var helveticaBSFontGenerator = gameObject.GetComponent<HelveticaBoldWithShadowFontGenerator>();
		if (helveticaBSFontGenerator != null)
		{
			helveticaBSFontGenerator.updateShadowColour(STCommon.HexToRGB(GetHexCode()));
			helveticaBSFontGenerator.updateShadowColourAlphaOnly(ShadowOpacity);
		}
	}
	
	/// <summary>
	/// Maps the enum to a six-digit hex string for STCommon.HexToRGB; a value outside the enum
	/// gives null.
	/// </summary>
	private string GetHexCode()
	{
		switch (ShadowColor)
		{
			case ShadowColors.DARK_BLUE:
			{
				return "160A6A";
			}
			case ShadowColors.BLACK:
			{
				return "000000";
			}
		}
		return null;
	}
}
