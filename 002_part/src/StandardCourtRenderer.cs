/*
 * Configures a court scene from a VenueConfig: shadows, the officials' colour and detail sprite,
 * surface texture, singles or doubles lines and covers, the logo and the scuff marks. It also
 * mirrors the officials and shadows for the court end. Each part is chosen by comparing a config
 * string to fixed values, and a value that matches none of them leaves that part as it was. In the
 * editor, while not playing, Update reapplies both setters every frame from the serialized _end1
 * and _venueConfig, so inspector changes show at once.
 */
using System;

using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class StandardCourtRenderer : MonoBehaviour
{

    public Transform netShadow;

    public Transform shadow;

    public Transform officialsTransform;

    public Transform umpireLogo;

    public ColorComponent umpireColor;

    public ColorComponent backboardColour;

    public GameObject surfaceLeft;

    public GameObject surfaceRight;

    public GameObject surfaceCoverLeft;

    public GameObject surfaceCoverRight;

    public GameObject surfaceMownLines;

    public GameObject surfaceMownLinesLeft;

    public GameObject surfaceMownLinesRight;

    public GameObject linesSingle;

    public GameObject linesDouble;

    public tk2dSprite logoType;

    public tk2dSprite umpireDetail;

	public GameObject marksGrass;

	public GameObject marksScuff;
	
	public ColorComponent surfaceColour;
	
	public ColorComponent surroundColour;

    public GameObject vignette;


	/// <summary>
	/// The property is write-only; its state lives in the serialized _end1 field, which Update
	/// feeds back in edit mode.
	/// </summary>
	public virtual object end1
	{
		set
		{
			_end1 = (bool)value;
			// True gives the officials, shadow and netShadow an x scale of 1 and umpireLogo an x
			// scale of -1; false swaps every sign, so the logo is always mirrored against the
			// officials.
			officialsTransform.localScale = new Vector3(_end1 ? 1 : - 1, officialsTransform.localScale.y, officialsTransform.localScale.z);
			umpireLogo.localScale = new Vector3((_end1 ? - 1 : 1), umpireLogo.localScale.y, umpireLogo.localScale.z);
		    shadow.localScale = new Vector3( _end1 ? 1 : -1, shadow.localScale.y, shadow.localScale.z);
		    netShadow.localScale = new Vector3( _end1 ? 1 : -1, netShadow.localScale.y, netShadow.localScale.z);
		    // netShadow is flipped on y as well as on x, so for false it ends at (-1, -1).
		    netShadow.localScale = new Vector3( netShadow.localScale.x, _end1 ? 1 : -1, netShadow.localScale.z);
		}
	}
	
	public bool _end1;

    public virtual VenueConfig venueConfig
	{
	    get
	    {
	        return _venueConfig;
	    }
	    set
	    {
			_venueConfig = value;
		    // Reads through the venueConfig getter, which returns the value just stored.
		    netShadow.gameObject.SetActive(venueConfig.netShadow);
		    shadow.gameObject.SetActive(venueConfig.shadow);

			// Officials are always switched on; the "none" case below only swaps in the no-umpire
			// detail sprite.
			officialsTransform.gameObject.SetActive(true);
	        string dictionaryCaseName1 = venueConfig.officials;
	        // The five named colours share one detail sprite and differ only in umpireColor; an
	        // unknown name leaves both the sprite and the colour unchanged.
	        if (dictionaryCaseName1 == "black")
			{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_umpire2_detail");
				umpireColor.color = ColourConfig.officialsBlack;
			}
			else
			{
	            if (dictionaryCaseName1 == "green")
				{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_umpire2_detail");
					umpireColor.color = ColourConfig.officialsGreen;
				}
				else
				{
	                if (dictionaryCaseName1 == "purple")
					{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_umpire2_detail");
					umpireColor.color = ColourConfig.officialsPurple;
					}
					else
					{
	                    if (dictionaryCaseName1 == "blue")
						{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_umpire2_detail");
						umpireColor.color = ColourConfig.officialsBlue;
						}
						else
						{
	                        if (dictionaryCaseName1 == "brown")
							{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_umpire2_detail");
							umpireColor.color = ColourConfig.officialsBrown;
							}
							else
							{
	                            if (dictionaryCaseName1 == "none")
								{
				((tk2dBaseSprite)umpireDetail).SetSprite("4_officials_no_umpire_detail");
								// With no umpire, the colour is still set, to officialsBrown.
								umpireColor.color = ColourConfig.officialsBrown;
								}
							}
						}
					}
				}
			}

			backboardColour.color = venueConfig.backboard;
			surfaceColour.color = venueConfig.courtSurface;
			surroundColour.color = venueConfig.courtSurround;
	        // Each surface case loads the same half sprite into both halves. Only mownGrass also
	        // loads the mow line sprites and shows the surfaceMownLines group, which grass, hard
	        // and clay hide.
	        string dictionaryCaseName2 = venueConfig.surfaceTexture;
	        if (dictionaryCaseName2 == "grass")
			{
				BitmapSprite.AddSprite("SpriteCollections/court_layer_8", "11_surface_grass_half", surfaceLeft);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_8", "11_surface_grass_half", surfaceRight);
				surfaceMownLines.SetActive(false);
			}
			else
			{
	            if (dictionaryCaseName2 == "mownGrass")
				{
				BitmapSprite.AddSprite("SpriteCollections/court_layer_8", "11_surface_grass_half", surfaceLeft);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_8", "11_surface_grass_half", surfaceRight);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_7", "10_mow_lines", surfaceMownLinesLeft);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_7", "10_mow_lines", surfaceMownLinesRight);
				surfaceMownLines.SetActive(true);
				}
				else
				{
	                if (dictionaryCaseName2 == "hard")
					{
				BitmapSprite.AddSprite("SpriteCollections/court_layer_9", "11_surface_hard_half", surfaceLeft);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_9", "11_surface_hard_half", surfaceRight);
				surfaceMownLines.SetActive(false);
					}
					else
					{
	                    if (dictionaryCaseName2 == "clay")
						{
				BitmapSprite.AddSprite("SpriteCollections/court_layer_10", "11_surface_clay_half", surfaceLeft);
				BitmapSprite.AddSprite("SpriteCollections/court_layer_10", "11_surface_clay_half", surfaceRight);
				surfaceMownLines.SetActive(false);
						}
					}
				}
			}

	        string dictionaryCaseName3 = venueConfig.courtType;
	        if (dictionaryCaseName3 == "doubles")
			{
				// Doubles shows both line sets, stretches surfaceColour to an x scale of 1 and
				// hides the singles covers.
				linesDouble.SetActive(true);
				linesSingle.SetActive(true);
            		surfaceColour.transform.localScale = new Vector3(1f,surfaceColour.transform.localScale.y,surfaceColour.transform.localScale.z);
				surfaceCoverLeft.SetActive(false);
				surfaceCoverRight.SetActive(false);
			}
			else
			{
	            if (dictionaryCaseName3 == "singles")
				{
				linesDouble.SetActive(false);
				linesSingle.SetActive(true);
            		// Singles narrows the surface colour to 0.76 of its full x scale and draws
            		// cover halves only on a hard surface.
            		surfaceColour.transform.localScale = new Vector3(0.76f,surfaceColour.transform.localScale.y,surfaceColour.transform.localScale.z);
				
				    // Reads surfaceTexture again, so a singles hard court gets both the full hard
				    // surface halves and the single cover halves.
				    if (venueConfig.surfaceTexture == "hard")
					{
						surfaceCoverLeft.SetActive(true);
						BitmapSprite.AddSprite("SpriteCollections/court_layer_9", "11_surface_hard_single_half", surfaceCoverLeft);

						surfaceCoverRight.SetActive(true);
						BitmapSprite.AddSprite("SpriteCollections/court_layer_9", "11_surface_hard_single_half", surfaceCoverRight);
					}
				    else
					{
						surfaceCoverLeft.SetActive(false);
						surfaceCoverRight.SetActive(false);
					}
				}
			}

	        string dictionaryCaseName4 = venueConfig.linesLogo;
	        if (dictionaryCaseName4 == "solid")
			{
				logoType.gameObject.SetActive(true);
				logoType.SetSprite("8_logo_solid");
			}
			else
			{
	            if (dictionaryCaseName4 == "worn")
				{
				logoType.gameObject.SetActive(true);
				logoType.SetSprite("8_logo_worn");
				}
				else
				{
	                // For "none" the logo object is hidden, and its current sprite is left as it
	                // is.
	                if (dictionaryCaseName4 == "none") logoType.gameObject.SetActive(false);
				}
			}

	        // scuff and wornGrass each show one marks object and hide the other; none hides both.
	        string dictionaryCaseName5 = venueConfig.scuffMarks;
	        if (dictionaryCaseName5 == "scuff")
			{
				marksScuff.SetActive(true);
				marksGrass.SetActive(false);
			}
			else
			{
	            if (dictionaryCaseName5 == "wornGrass")
				{
				marksScuff.SetActive(false);
				marksGrass.SetActive(true);
				}
				else
				{
	                if (dictionaryCaseName5 == "none")
					{
				marksScuff.SetActive(false);
				marksGrass.SetActive(false);
					}
				}
			}
	    }
	}
	
	public VenueConfig _venueConfig;

    public virtual void Update()
    {
        // Runs only in the editor outside play mode, so at runtime the setters run only when other
        // code assigns them.
        if (Application.isEditor && !Application.isPlaying)
        {
            end1 = _end1;
            venueConfig = _venueConfig;
        }
    }
}
