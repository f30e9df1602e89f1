/*
 * Declares the fixed venue configurations as static readonly VenueConfig values and looks them up
 * by string id. It also converts ids to and from a capitalised form for the UI.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Venues
{
    /// <summary>
    /// These initializers call Sound.Instance() and STUtils when the Venues class is first
    /// initialised. parkGrass passes null instead of an ambient clip list.
    /// </summary>
    [NonSerialized]
    public static readonly VenueConfig training = new VenueConfig("training", Surfaces.hard, "court-training-end1", "court-training-end2", false, false, false, new List<AudioClip>
    {
        Sound.Instance().TrainingAmbient1,
        Sound.Instance().TrainingAmbient2
    }, STUtils.constructInGameBundleUrl("training"));

    [NonSerialized]
    public static readonly VenueConfig park = new VenueConfig("park", Surfaces.hard, "court-park-end1", "court-park-end2", false, false, false, new List<AudioClip>
    {
        Sound.Instance().ParkAmbient
    }, STUtils.constructInGameBundleUrl("park"));

    [NonSerialized]
    public static readonly VenueConfig parkGrass = new VenueConfig("parkgrass", Surfaces.grass, "court-parkgrass-end1", "court-parkgrass-end2", true, true, false, null, STUtils.constructInGameBundleUrl("parkgrass"));

    /// <summary>
    /// A null or unmatched id falls back to training. Matching is case-sensitive, so "Park" also
    /// returns training.
    /// </summary>
    public static VenueConfig getVenue(string id)
    {
        VenueConfig result = Venues.training;
        string text = id;
        if (text != null)
        {
            if (text == "training")
            {
                result = Venues.training;
            }
            else if (text == "park")
            {
                result = Venues.park;
            }
            else if (text == "parkgrass")
            {
                result = Venues.parkGrass;
            }
        }
        return result;
    }

    /// <summary>
    /// Upper-cases the first character, so "parkgrass" becomes "Parkgrass". An empty string makes
    /// Substring throw, and null throws NullReferenceException.
    /// </summary>
    public static string idToUI(string id)
    {
        return id.Substring(0, 1).ToUpper() + id.Substring(1);
    }

    /// <summary>
    /// Reverses idToUI for lowercase ids, so "Park" becomes "park".
    /// </summary>
    public static string UItoId(string id)
    {
        return id.Substring(0, 1).ToLower() + id.Substring(1);
    }
}
