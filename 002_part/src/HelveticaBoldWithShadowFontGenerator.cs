using System;
using UnityEngine;

/// <summary>
/// Text effect of the bold Helvetica labels: the text is drawn with a coloured shadow under it.
/// Keeps the shadow colour that UpdateShadowColor and AlphaChannel set (the whole colour, or only
/// its opacity when a label fades).
/// </summary>
[Serializable]
public class HelveticaBoldWithShadowFontGenerator : MonoBehaviour
{
	public Color shadowColour = new Color(0f, 0f, 0f, 0.5f);

	public virtual void updateShadowColour(Color colour)
	{
		shadowColour = colour;
	}

	public virtual void updateShadowColourAlphaOnly(float alpha)
	{
		shadowColour = new Color(shadowColour.r, shadowColour.g, shadowColour.b, alpha);
	}
}
