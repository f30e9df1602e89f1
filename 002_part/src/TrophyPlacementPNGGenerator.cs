/*
 * Renders a neutral character holding each listed trophy and saves one screenshot per trophy,
 * first for a male model and then for a female one. Start is a coroutine. It builds the character
 * and waits a frame. Then, for each trophy name, it sets the model's trophy from a URL built from
 * the name, requests a screenshot and waits a frame before moving on. The two neutral configs fix
 * every appearance option, so only the trophy and gender differ between the images.
 */
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class TrophyPlacementPNGGenerator : MonoBehaviour
{
	/// <summary>
	/// Start substitutes each trophy name for {TROPHY} in this format.
	/// </summary>
	public readonly string urlformat;

	public CharacterModel character;

	/// <summary>
	/// The list order is the order in which screenshots are taken; each name ends in a _handsN
	/// suffix.
	/// </summary>
	public List<string> trophies;

	public TrophyPlacementPNGGenerator()
	{
		urlformat = "http://static.game.example/db/app/trophies/{OS}/{TROPHY}@{RES}.png";
		trophies = new List<string>(new string[56]
		{
			"trophy10_hands1",
			"trophy11_hands2",
			"trophy12_hands3",
			"trophy13_hands1",
			"trophy14_hands2",
			"trophy15_hands2",
			"trophy16_hands2",
			"trophy17_hands3",
			"trophy18_hands2",
			"trophy19_hands3",
			"trophy1a_hands1",
			"trophy1b_hands3",
			"trophy20_hands2",
			"trophy21_hands1",
			"trophy22_hands3",
			"trophy23_hands2",
			"trophy24_hands2",
			"trophy25_hands2",
			"trophy26_hands2",
			"trophy27_hands3",
			"trophy28_hands2",
			"trophy29_hands2",
			"trophy2a_hands3",
			"trophy2b_hands2",
			"trophy30_hands3",
			"trophy31_hands3",
			"trophy32_hands2",
			"trophy33_hands2",
			"trophy34_hands2",
			"trophy35_hands1",
			"trophy36_hands2",
			"trophy37_hands1",
			"trophy38_hands2",
			"trophy39_hands2",
			"trophy3a_hands2",
			"trophy3b_hands3",
			"trophy40_hands1",
			"trophy41_hands1",
			"trophy42_hands2",
			"trophy43_hands1",
			"trophy44_hands2",
			"trophy45_hands2",
			"trophy46_hands2",
			"trophy47_hands2",
			"trophy48_hands1",
			"trophy49_hands1",
			"trophy4a_hands2",
			"trophy4b_hands2",
			"trophy50_hands3",
			"trophy51_hands2",
			"trophy52_hands3",
			"trophy5_hands1",
			"trophy6_hands3",
			"trophy7_hands2",
			"trophy8_hands2",
			"trophy9_hands2"
		});
	}

	/// <summary>
	/// A fixed female look: medium hair, no headgear, black hair, white hat and kit, right-handed,
	/// one-handed backhand.
	/// </summary>
	public virtual CommonPlayerConfig getNeutralFemaleConfig()
	{
		CommonPlayerConfig commonPlayerConfig = new CommonPlayerConfig();
		commonPlayerConfig.hairStyle = CharacterConfig.femaleMedium;
		commonPlayerConfig.headGear = CharacterConfig.none;
		commonPlayerConfig.skinColour = STCommon.HexToRGB("71502B");
		commonPlayerConfig.hairColour = Color.black;
		commonPlayerConfig.hatColour = Color.white;
		commonPlayerConfig.kitColour = Color.white;
		commonPlayerConfig.kitSecondaryColour = Color.white;
		commonPlayerConfig.female = true;
		commonPlayerConfig.leftHanded = false;
		commonPlayerConfig.twoHandedBackhand = false;
		commonPlayerConfig.racquetLowColour = STCommon.HexToRGB(CharacterConfig.skinColor2);
		commonPlayerConfig.racquetHighColour = Color.white;
		return commonPlayerConfig;
	}

	/// <summary>
	/// Differs from the female config only in hair style, skin and hair colours, and the female
	/// flag.
	/// </summary>
	public virtual CommonPlayerConfig getNeutralMaleConfig()
	{
		CommonPlayerConfig commonPlayerConfig = new CommonPlayerConfig();
		commonPlayerConfig.hairStyle = CharacterConfig.maleShort;
		commonPlayerConfig.headGear = CharacterConfig.none;
		commonPlayerConfig.skinColour = STCommon.HexToRGB(CharacterConfig.skinColor3);
		commonPlayerConfig.hairColour = STCommon.HexToRGB(CharacterConfig.hairColor3);
		commonPlayerConfig.hatColour = Color.white;
		commonPlayerConfig.kitColour = Color.white;
		commonPlayerConfig.kitSecondaryColour = Color.white;
		commonPlayerConfig.female = false;
		commonPlayerConfig.leftHanded = false;
		commonPlayerConfig.twoHandedBackhand = false;
		commonPlayerConfig.racquetLowColour = STCommon.HexToRGB(CharacterConfig.skinColor2);
		commonPlayerConfig.racquetHighColour = Color.white;
		return commonPlayerConfig;
	}

	public virtual IEnumerator Start()
	{
		character = CharacterModel.create(getNeutralMaleConfig(), CharacterModel.model6);
		// Yielding a plain value resumes the coroutine on the next frame, which gives the new
		// model a frame to appear before the first capture.
		yield return (object)(0);
		int curr = 0;
		TrophyURL url = null;
		for (curr = 0; curr < trophies.Count; curr++)
		{
			character.trophy = (object)(url = new TrophyURL(urlformat.Replace("{TROPHY}", trophies[curr])));
			// The file name is the URL's handType followed by "male_", the trophy name and ".png".
			// For example, "trophy5_hands1" gives handType + "male_trophy5_hands1.png".
			// CaptureScreenshot captures at the end of the frame, so the yield below keeps each
			// trophy on screen for its own capture.
			Application.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(url.handType, "male_"), trophies[curr]), ".png"));
			yield return (object)(0);
		}
		curr = 0;
		// Destroys the male model immediately so it does not appear in the female captures.
		Object.DestroyImmediate(character.gameObject);
		character = CharacterModel.create(getNeutralFemaleConfig(), CharacterModel.model6);
		yield return (object)(0);
		curr = 0;
		for (; curr < trophies.Count; curr++)
		{
			character.trophy = (object)(url = new TrophyURL(urlformat.Replace("{TROPHY}", trophies[curr])));
			// Same as the male loop but with a "female_" prefix, so the 56 names produce 112 files
			// in total.
			Application.CaptureScreenshot(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(url.handType, "female_"), trophies[curr]), ".png"));
			yield return (object)(0);
		}
	}
}
