/*
 * Drives a tile background that is either a standard background tinted by main and court colours,
 * or a custom image loaded through a SmartSprite. Setting a URL shows both layers with clear tints
 * and hides the standard one once the image arrives. Setting a colour shows the standard layer and
 * hides the custom one.
 */
using System;

using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class TileBackground : MonoBehaviour
{

    public GameObject standardBackground;

    public tk2dSprite mainColourSprite;

    public tk2dSprite courtColourSprite;

    public GameObject customBackground;

    public SmartSprite smartSprite;

	public virtual object backgroundUrl
	{
		set
		{
			if (standardBackground) standardBackground.SetActive(true);
			if (customBackground) customBackground.SetActive(true);
			((tk2dBaseSprite)mainColourSprite).color = new Color((float)0, (float)0, (float)0, (float)0);
			if (courtColourSprite) ((tk2dBaseSprite)courtColourSprite).color = new Color((float)0, (float)0, (float)0, (float)0);

			((SignalBase)smartSprite.onLoaded).add(disableStandardBackground);
			// An empty silhouette id means SmartSprite shows no placeholder texture, only the
			// downloaded image.
			smartSprite.load( (string)value, string.Empty );
		}
	}

    private void disableStandardBackground()
    {
        ((SignalBase)smartSprite.onLoaded).remove(disableStandardBackground);
        standardBackground.SetActive(false);
    }

	public virtual object mainColour
	{
		set
		{
			if (standardBackground) standardBackground.SetActive(true);
			if (customBackground) customBackground.SetActive(false);
			_mainColour = (Color)value;
			((tk2dBaseSprite)mainColourSprite).color = (Color)value;
		}
	}

    public Color _mainColour;

	public virtual object courtColour
	{
		set
		{
			if (standardBackground) standardBackground.SetActive(true);
			if (customBackground) customBackground.SetActive(false);
			// The court tint is optional: with no courtColourSprite assigned, the value is not
			// even stored.
			if (courtColourSprite)
			{
				_courtColour = (Color)value;
				((tk2dBaseSprite)courtColourSprite).color = (Color)value;
			}
		}
	}

    public Color _courtColour;

    public ColourConfig.Presets mainColourPreset;

    public ColourConfig.Presets courtColourPreset;

    public virtual void Update()
    {
        if (!Application.isPlaying)
        {
            // In edit mode only, a preset other than None overrides the stored colour, and then
            // both setters apply the colours every frame.
            if (mainColourPreset != ColourConfig.Presets.None) _mainColour = ColourConfig.presetToColour(mainColourPreset);
            if (courtColourPreset != ColourConfig.Presets.None) _courtColour = ColourConfig.presetToColour(courtColourPreset);
            mainColour = _mainColour;
            courtColour = _courtColour;
        }
    }

    public virtual void OnDestroy()
    {
        if (smartSprite)
        {
            ((SignalBase)smartSprite.onLoaded).remove(disableStandardBackground);
            smartSprite = null;
        }
    }
}
