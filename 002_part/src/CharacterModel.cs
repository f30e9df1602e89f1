/*
 * Builds a layered 2D character from tk2dSprite parts and paints it from a player appearance
 * config. The static factories resolve a gender-specific prefab name, instantiate it, apply a
 * cloned config, and announce the result through modelCreated for a single model or
 * modelCreatedMultiple for an array. Awake finds the part sprites by child path. setConfig then
 * pushes each config field through a write-only property, which changes a sprite's tint, frame or
 * horizontal scale and usually writes the value back into the config. Hair and hat frame names are
 * built from format strings; when the exact frame is missing, a looser name match is tried and the
 * part is hidden if that also fails. Thumbnail models use a separate name format and skip the kit,
 * bat and shoe setters.
 */
using Boo.Lang.Runtime;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
[ExecuteInEditMode]
public class CharacterModel : MonoBehaviour
{
	/// <summary>
	/// Part sprites are looked up by child name in Awake and stay null when the prefab lacks that
	/// child; most setters test their sprite and do nothing when it is missing.
	/// </summary>
	private tk2dSprite batDetail;
	private tk2dSprite batHigh;
	private tk2dSprite batLow;
	private tk2dSprite detail;
	private tk2dSprite hairShade;
	private tk2dSprite hairType;
	private tk2dSprite hairUnderHat;
	private tk2dSprite hairShadeUnderHat;
	private tk2dSprite hatShade;
	private tk2dSprite hatType;
	private tk2dSprite shirt;
	private tk2dSprite shirtDetail;
	private tk2dSprite shorts;
	private tk2dSprite skin;
	private tk2dSprite shoes;
	private tk2dSprite shoesDetail;
	private tk2dSprite hands;
	private SmartSprite trophySprite;
	/// <summary>
	/// The placeholders are gender letter, model digit, layer number, part name and style letter.
	/// For example "F", "3", "04", "hair", "c" gives "Char_F3_04_hair_c", and the thumbnail form
	/// gives "Char_F3_Thumb_04_hair_c".
	/// </summary>
	private readonly string textureNameFormat;
	private readonly string thumbTextureNameFormat;
	/// <summary>
	/// "F" or "M", set in setConfig before any sprite name is built, so it must be set first.
	/// </summary>
	private string genderReplacement;
	/// <summary>
	/// Last character of the prefab name, or "3" for thumbnails; it fills the second placeholder of
	/// every frame name.
	/// </summary>
	public string modelReplacement;
	public bool isThumb;
	/// <summary>
	/// The config this model edits: create hands it a clone, and the setters write their values
	/// back into it, so getConfig reflects the current look.
	/// </summary>
	private CommonPlayerConfig appearanceConfig;

	/// <summary>
	/// The two bundle callbacks unregister themselves from this signal and then clear the field, so
	/// each one runs once per subscription.
	/// </summary>
	[NonSerialized]
	private static Signal1 gameObjectLoadedFromBundleHandler;

	public CharacterModel()
	{
		textureNameFormat = "Char_{0}{1}_{2}_{3}_{4}";
		thumbTextureNameFormat = "Char_{0}{1}_Thumb_{2}_{3}_{4}";
	}

	/// <summary>
	/// The GENDER token is replaced with "Female" or "Male" before the name is loaded from
	/// "CharacterModels/".
	/// </summary>
	[NonSerialized]
	public static string model1 = "CharacterGENDER1";

	[NonSerialized]
	public static string model2 = "CharacterGENDER2";

	[NonSerialized]
	public static string model3 = "CharacterGENDER3";

	[NonSerialized]
	public static string model3_thumb = "CharacterGENDER3Thumb";

	[NonSerialized]
	public static string model4 = "CharacterGENDER4";

	[NonSerialized]
	public static string model5 = "CharacterGENDER5";

	[NonSerialized]
	public static string model6 = "CharacterGENDER6";

	[NonSerialized]
	public static string model7 = "CharacterGENDER7";

	/// <summary>
	/// Each creation path dispatches one of these two signals, never both, depending on whether
	/// exactly one model was made.
	/// </summary>
	[NonSerialized]
	public static Signal1 modelCreated = new Signal1(typeof(CharacterModel));

	[NonSerialized]
	public static Signal1 modelCreatedMultiple = new Signal1(typeof(List<CharacterModel>));

	public virtual bool female
	{
		get
		{
			return appearanceConfig.female;
		}
	}

	public virtual bool leftHanded
	{
		get
		{
			return appearanceConfig.leftHanded;
		}
	}

	/// <summary>
	/// Replaces each entry of the caller's models array with its resolved gender name, so the
	/// caller sees the changed names after the call.
	/// </summary>
	public static void createThumbAsync(CommonPlayerConfig[] appearanceConfigs, string[] models)
	{
		var i = default(int);
		var characterModels = new CharacterModel[appearanceConfigs.Length];
		for (i = 0; i < appearanceConfigs.Length; i++)
		{
			models[i] = CharacterModel.setupModelName(models[i], appearanceConfigs[i].female);
			characterModels[i] = CharacterModel.create(appearanceConfigs[i], models[i]);
			// create has already painted the sprites by now; clearing the config afterwards leaves
			// those sprites as they are, but getConfig returns null.
			characterModels[i].appearanceConfig = null;
			characterModels[i].modelReplacement = "3";
			characterModels[i].isThumb = true;
		}
		// After the loop, i equals the array length. One config dispatches modelCreated, and any
		// other count, including zero, dispatches modelCreatedMultiple with the whole array.
		if (i == 1)
		{
			CharacterModel.modelCreated.dispatch(characterModels[0]);
		}
		else
		{
			CharacterModel.modelCreatedMultiple.dispatch(characterModels);
		}
	}

	/// <summary>
	/// Wraps both arguments in one-element arrays, so the result always arrives through
	/// modelCreated.
	/// </summary>
	public static void createAsync(CommonPlayerConfig appearanceConfig, string model)
	{
		CharacterModel.createAsync(new CommonPlayerConfig[]{appearanceConfig}, new string[]{model});
	}

	/// <summary>
	/// Each model is created and the signal dispatched before this method returns.
	/// </summary>
	public static void createAsync(CommonPlayerConfig[] appearanceConfigs, string[] models)
	{
		var characterModels = new CharacterModel[appearanceConfigs.Length];
		var i = default(int);
		for (i = 0; i < appearanceConfigs.Length; i++)
		{
			characterModels[i] = CharacterModel.create(appearanceConfigs[i], models[i]);
		}
		if (i == 1)
		{
			CharacterModel.modelCreated.dispatch(characterModels[0]);
		}
		else
		{
			CharacterModel.modelCreatedMultiple.dispatch(characterModels);
		}
	}

	/// <summary>
	/// Example: "CharacterGENDER2" with female true gives "CharacterFemale2".
	/// </summary>
	public static string setupModelName(string model, bool female)
	{
		return female ? model.Replace("GENDER", "Female") : model.Replace("GENDER", "Male");
	}

	/// <summary>
	/// Uses already loaded prefabs in place of create. Each prefab is turned into a thumbnail with
	/// no config.
	/// </summary>
	public static void unconfiguredGameObjectsLoadedFromBundle(object[] prefabs, string[] modelNames)
	{
		CharacterModel.gameObjectLoadedFromBundleHandler.remove(CharacterModel.unconfiguredGameObjectsLoadedFromBundle);
		CharacterModel.gameObjectLoadedFromBundleHandler = null;
		var characterModels = new CharacterModel[prefabs.Length];
		var i = default(int);
		for (i = 0; i < prefabs.Length; i++)
		{
			// Each element is cast with as GameObject and must carry a CharacterModel component.
			characterModels[i] = (prefabs[i] as GameObject).GetComponent<CharacterModel>();
			characterModels[i].appearanceConfig = null;
			characterModels[i].modelReplacement = "3";
			characterModels[i].isThumb = true;
		}
		if (i == 1)
		{
			CharacterModel.modelCreated.dispatch(characterModels[0]);
		}
		else
		{
			CharacterModel.modelCreatedMultiple.dispatch(characterModels);
		}
	}

	/// <summary>
	/// Stores a config clone and a model digit on each prefab but does not call setConfig, so the
	/// sprites are not repainted here.
	/// </summary>
	public static void gameObjectsLoadedFromBundle(object[] prefabs, CommonPlayerConfig[] appearanceConfigs, string[] modelNames)
	{
		CharacterModel.gameObjectLoadedFromBundleHandler.remove(CharacterModel.gameObjectsLoadedFromBundle);
		CharacterModel.gameObjectLoadedFromBundleHandler = null;
		var characterModels = new CharacterModel[prefabs.Length];
		var i = default(int);
		for (i = 0; i < prefabs.Length; i++)
		{
			characterModels[i] = (prefabs[i] as GameObject).GetComponent<CharacterModel>();
			// Takes the last character of the name, for example "CharacterMale5" gives "5".
			characterModels[i].modelReplacement = modelNames[i][modelNames[i].Length - 1].ToString();
			characterModels[i].appearanceConfig = appearanceConfigs[i].clone();
		}
		if (i == 1)
		{
			CharacterModel.modelCreated.dispatch(characterModels[0]);
		}
		else
		{
			CharacterModel.modelCreatedMultiple.dispatch(characterModels);
		}
	}

	/// <summary>
	/// Resolves the name, loads the prefab through STUtils.createObject, sets the model digit and
	/// thumbnail flag, and then applies a cloned config.
	/// </summary>
	public static CharacterModel create(CommonPlayerConfig appearanceConfig, string model)
	{
		CharacterModel instance = null;
		var prefix = "CharacterModels/";
		// Thumbnail detection uses the unresolved name, so model3_thumb sets it.
		var thumb = model.IndexOf("Thumb") > -1;
		if (appearanceConfig.female)
		{
			model = model.Replace("GENDER", "Female");
		}
		else
		{
			model = model.Replace("GENDER", "Male");
		}
		instance = (CharacterModel)STUtils.createObject(prefix + model, typeof(CharacterModel));
		// "CharacterFemale4" gives "4". For "CharacterFemale3Thumb" the last character is "b",
		// which is why thumbnails are forced to "3" below.
		instance.modelReplacement = model[model.Length - 1].ToString();
		instance.isThumb = thumb;
		if (thumb)
		{
			instance.modelReplacement = "3";
		}
		// Must run after isThumb and modelReplacement are set, because the hair and hat frame
		// names use both. Cloning keeps the setters' write-backs out of the caller's config.
		instance.setConfig(appearanceConfig.clone());
		return instance;
	}

	/// <summary>
	/// Only stores the reference; unlike setConfig, no sprite is updated.
	/// </summary>
	public virtual void setAppearanceConfig(CommonPlayerConfig appearanceConfig)
	{
		this.appearanceConfig = appearanceConfig;
	}

	/// <summary>
	/// Because of ExecuteInEditMode, this lookup also runs in the editor. The hands and trophy
	/// sprites sit under nested transforms.
	/// </summary>
	public virtual void Awake()
	{
		batDetail = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("batDetail", typeof(tk2dSprite), gameObject);
		batHigh = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("batHigh", typeof(tk2dSprite), gameObject);
		batLow = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("batLow", typeof(tk2dSprite), gameObject);
		detail = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("detail", typeof(tk2dSprite), gameObject);
		hairShade = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hairShade", typeof(tk2dSprite), gameObject);
		hairType = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hairType", typeof(tk2dSprite), gameObject);
		hatShade = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hatShade", typeof(tk2dSprite), gameObject);
		hatType = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hatType", typeof(tk2dSprite), gameObject);
		shirt = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("shirt", typeof(tk2dSprite), gameObject);
		shirtDetail = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("shirtDetail", typeof(tk2dSprite), gameObject);
		shorts = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("shorts", typeof(tk2dSprite), gameObject);
		skin = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("skin", typeof(tk2dSprite), gameObject);
		shoes = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("shoes", typeof(tk2dSprite), gameObject);
		shoesDetail = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("shoesDetail", typeof(tk2dSprite), gameObject);
		hairUnderHat = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hairUnderHat", typeof(tk2dSprite), gameObject);
		hairShadeUnderHat = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("hairShadeUnderHat", typeof(tk2dSprite), gameObject);
		hands = (tk2dSprite)STUtils.FindComponentIfObjectNotNull("handTransform/hands", typeof(tk2dSprite), gameObject);
		trophySprite = (SmartSprite)STUtils.FindComponentIfObjectNotNull("trophyTransform/trophy", typeof(SmartSprite), gameObject);
	}

	/// <summary>
	/// A null config is stored, and nothing else happens.
	/// </summary>
	public virtual void setConfig(CommonPlayerConfig appearanceConfig)
	{
		this.appearanceConfig = appearanceConfig;
		if (appearanceConfig != null)
		{
			// Must come before hairStyle and hatStyle, whose frame names start with this letter.
			genderReplacement = appearanceConfig.female ? "F" : "M";
			hairStyle = appearanceConfig.hairStyle;
			hatStyle = appearanceConfig.headGear;
			hairColor = appearanceConfig.hairColour;
			skinColor = appearanceConfig.skinColour;
			// Thumbnails stop after hair, hat and skin. handed=false also writes leftHanded=false
			// into the config.
			if (isThumb)
			{
				handed = false;
				return;
			}
			handed = appearanceConfig.leftHanded;
			shortsColor = appearanceConfig.kitSecondaryColour;
			shirtColor = appearanceConfig.kitColour;
			hatColor = appearanceConfig.hatColour;
			stripesColor = appearanceConfig.kitSecondaryColour;
			batHighColor = appearanceConfig.racquetHighColour;
			batLowColor = appearanceConfig.racquetLowColour;
			shoeTrimColor = appearanceConfig.shoeHighColour;
			shoeBaseColor = appearanceConfig.shoeLowColour;
		}
	}

	public virtual void Update()
	{
	}

	public virtual CommonPlayerConfig getConfig()
	{
		return appearanceConfig;
	}

	/// <summary>
	/// Hair has four layers. With a cap, the normal hair and shade are hidden and the under-cap
	/// layers (images[2], images[3]) are shown; any other headgear does the reverse.
	/// </summary>
	public virtual object hairStyle
	{
		set
		{
			if (hairType != null && hairShade != null && hairShadeUnderHat != null && hairUnderHat != null)
			{
				string[] images = styleToImage("hair", (string)value);
				appearanceConfig.hairStyle = (string)value;
				// Reads headGear from the config, which is why hatStyle stores the new headgear
				// before it reapplies hair.
				if (appearanceConfig.headGear == CharacterConfig.cap)
				{
					setSprite(hairType, string.Empty);
					setSprite(hairShade, string.Empty);
					setSprite(hairShadeUnderHat, images[2]);
					setSprite(hairUnderHat, images[3]);
					return;
				}
				setSprite(hairType, images[0]);
				setSprite(hairShade, images[1]);
				setSprite(hairShadeUnderHat, string.Empty);
				setSprite(hairUnderHat, string.Empty);
			}
		}
	}

	/// <summary>
	/// Sets the hat and shade frames, then reapplies the current hair style so the cap and
	/// under-cap layers switch together.
	/// </summary>
	public virtual object hatStyle
	{
		set
		{
			if (hatType != null && hatShade != null)
			{
				string[] images = styleToImage("hat", (string)value);
				setSprite(hatType, images[0]);
				setSprite(hatShade, images[1]);
				appearanceConfig.headGear = (string)value;
				// Re-runs the hair setter with the same style, only to pick layers for the new
				// headgear.
				hairStyle = appearanceConfig.hairStyle;
			}
		}
	}

	/// <summary>
	/// Tints the main and under-cap hair layers; the hairShade sprite keeps its own color.
	/// </summary>
	public virtual object hairColor
	{
		set
		{
			if (hairType != null)
			{
				hairType.color = (Color)value;
				hairUnderHat.color = (Color)value;
				hairShadeUnderHat.color = (Color)value;
				appearanceConfig.hairColour = (Color)value;
			}
		}
	}

	/// <summary>
	/// Skin and hands share one tint. The hands are checked separately, so they are tinted even
	/// when skin is missing.
	/// </summary>
	public virtual object skinColor
	{
		set
		{
			if (skin != null)
			{
				skin.color = (Color)value;
				appearanceConfig.skinColour = (Color)value;
			}
			if (hands != null)
			{
				hands.color = (Color)value;
			}
		}
	}

	/// <summary>
	/// The bat and shoe tints only change sprites and are not written back into the config.
	/// </summary>
	public virtual object batHighColor
	{
		set
		{
			if (batHigh != null)
			{
				batHigh.color = (Color)value;
			}
		}
	}

	public virtual object batLowColor
	{
		set
		{
			if (batLow != null)
			{
				batLow.color = (Color)value;
			}
		}
	}

	/// <summary>
	/// The shoe trim color goes to the shoes sprite and the base color to shoesDetail.
	/// </summary>
	public virtual object shoeTrimColor
	{
		set
		{
			if (shoes != null)
			{
				shoes.color = (Color)value;
			}
		}
	}

	public virtual object shoeBaseColor
	{
		set
		{
			if (shoesDetail != null)
			{
				shoesDetail.color = (Color)value;
			}
		}
	}

	/// <summary>
	/// Acts only when the trophy sprite exists and the URL is non-null and valid. It then loads the
	/// image from handURL and sets the matching hand frame.
	/// </summary>
	public virtual object trophy
	{
		set
		{
			var trophyUrl = (TrophyURL)value;
			if (trophySprite && trophyUrl != null && trophyUrl.isValid)
			{
				trophySprite.load(trophyUrl.handURL, "trophySilhouette");
				handType = trophyUrl.handType;
			}
		}
	}

	/// <summary>
	/// Example: "1" gives Hands_FM6_wide at local y -1, "2" gives narrow at -1, and any other
	/// value, including null, gives flat at -3.65.
	/// </summary>
	private object handType
	{
		set
		{
			string targetType = null;
			float offset = 0f;
			if (RuntimeServices.EqualityOperator(value, "1"))
			{
				targetType = "wide";
				offset = -1;
			}
			else if (RuntimeServices.EqualityOperator(value, "2"))
			{
				targetType = "narrow";
				offset = -1;
			}
			else
			{
				targetType = "flat";
				offset = -3.65F;
			}
			hands.SetSprite("Hands_FM6_" + targetType);
			var position = hands.transform.localPosition;
			position.y = offset;
			hands.transform.localPosition = position;
		}
	}

	/// <summary>
	/// Mirrors the body by setting each part's x scale to -1 for true or 1 for false. Because the
	/// scale is set, not multiplied, repeat calls never flip back. The hands and trophy are not in
	/// the list.
	/// </summary>
	public virtual object handed
	{
		set
		{
			var direction = !RuntimeServices.ToBool(value) ? 1 : -1;
			var sprites = new tk2dSprite[]{batDetail, batHigh, batLow, detail, hairShade, hairType, hatShade, hatType, shirt, shirtDetail, shorts, skin, shoes, shoesDetail, hairUnderHat, hairShadeUnderHat};
			foreach (var sprite in sprites)
			{
				if (sprite)
				{
					var scale = sprite.scale;
					// Replaces only the x component and keeps the sprite's y and z scale.
					scale.x = direction;
					sprite.scale = scale;
				}
			}
			appearanceConfig.leftHanded = RuntimeServices.UnboxBoolean(value);
		}
	}

	/// <summary>
	/// Also tints shirtDetail; setConfig then sets stripesColor to the same value, so both end up
	/// matching.
	/// </summary>
	public virtual object shortsColor
	{
		set
		{
			if (shorts != null && shirtDetail != null)
			{
				shorts.color = (Color)value;
				shirtDetail.color = (Color)value;
				appearanceConfig.kitSecondaryColour = (Color)value;
			}
		}
	}

	public virtual object shirtColor
	{
		set
		{
			if (shirt != null)
			{
				shirt.color = (Color)value;
				appearanceConfig.kitColour = (Color)value;
			}
		}
	}

	public virtual object hatColor
	{
		set
		{
			if (hatType != null)
			{
				hatType.color = (Color)value;
				appearanceConfig.hatColour = (Color)value;
			}
		}
	}

	public virtual object stripesColor
	{
		set
		{
			if (shirtDetail != null)
			{
				shirtDetail.color = (Color)value;
				appearanceConfig.kitSecondaryColour = (Color)value;
			}
		}
	}

	/// <summary>
	/// Tries the exact frame, then a looser match, and otherwise hides the renderer. A successful
	/// set re-enables the renderer, so a part hidden earlier shows again.
	/// </summary>
	private void setSprite(tk2dSprite targetSprite, string name)
	{
		if (string.IsNullOrEmpty(name) || targetSprite.Collection.GetSpriteIdByName(name, -1) == -1)
		{
			// An empty name splits into one part, matches no frame and comes back empty, so
			// passing string.Empty hides the part.
			name = getSpriteWithNameLike(name, targetSprite.Collection.inst.spriteDefinitions);
			if (string.IsNullOrEmpty(name) || targetSprite.Collection.GetSpriteIdByName(name, -1) == -1)
			{
				targetSprite.gameObject.renderer.enabled = false;
				return;
			}
		}
		targetSprite.gameObject.renderer.enabled = true;
		targetSprite.SetSprite(name);
	}

	/// <summary>
	/// Parses the third underscore field, for example "Char_F3_04_hair_c" gives "04", which is 4.
	/// </summary>
	private int getAssetDepth(string spriteName)
	{
		var first = spriteName.IndexOf("_");
		var second = spriteName.IndexOf("_", first + 1);
		var third = spriteName.IndexOf("_", second + 1);
		var start = second + 1;
		var end = third;
		return int.Parse(spriteName.Substring(start, end - start));
	}

	/// <summary>
	/// Any type other than "hair" or "hat" returns null.
	/// </summary>
	private string[] styleToImage(string type, string style)
	{
		return type == "hair" ? hairStyleToImage(style) : (type == "hat" ? hatStyleToImage(style) : null);
	}

	/// <summary>
	/// Maps a style to a letter, with "c" as the fallback for female and "b" for male. It returns
	/// the hair, hairshade, hairshadeundercap and hairundercap names in the index order that
	/// hairStyle uses.
	/// </summary>
	private string[] hairStyleToImage(string style)
	{
		var animation = default(string);
		if (appearanceConfig.female)
		{
			var str1 = style;
			if (str1 == CharacterConfig.femaleBun)
			{
				animation = "c";
			}
			else if (str1 == CharacterConfig.femalePonytail)
			{
			    animation = "b";
			}
			else if (str1 == CharacterConfig.femaleShort)
			{
			    animation = "e";
			}
			else if (str1 == CharacterConfig.femalePlait)
			{
			    animation = "d";
			}
			else if (str1 == CharacterConfig.femaleBig)
			{
			    animation = "f";
			}
			else if (str1 == CharacterConfig.femaleMedium)
			{
			    animation = "a";
			}
			else
			{
			    animation = "c";
			}
		}
		else
		{
			var str2 = style;
			if (str2 == CharacterConfig.maleShort)
			{
				animation = "b";
			}
			else if (str2 == CharacterConfig.maleMullet)
			{
			    animation = "d";
			}
			else if (str2 == CharacterConfig.maleSpiky)
			{
			    animation = "f";
			}
			else if (str2 == CharacterConfig.maleMedium)
			{
			    animation = "c";
			}
			else if (str2 == CharacterConfig.maleCurly)
			{
			    animation = "e";
			}
			else if (str2 == CharacterConfig.maleBald)
			{
			    animation = "a";
			}
			else
			{
			    animation = "b";
			}

		}
		// Thumbnails use the format with the extra "Thumb" field, which shifts every later field
		// by one index.
		var textureNameFormat2 = !isThumb ? textureNameFormat : thumbTextureNameFormat;
		return new string[]{string.Format(textureNameFormat2, genderReplacement, modelReplacement, "04", "hair", animation), string.Format(textureNameFormat2, genderReplacement, modelReplacement, "03", "hairshade", animation), string.Format(textureNameFormat2, genderReplacement, modelReplacement, "03", "hairshadeundercap", animation), string.Format(textureNameFormat2, genderReplacement, modelReplacement, "04", "hairundercap", animation)};
	}

	/// <summary>
	/// Unknown headgear gets "a", the same letter as none. The hat is returned at index 0 and its
	/// shade at index 1.
	/// </summary>
	private string[] hatStyleToImage(string style)
	{
		var animation = default(string);
		var str1 = style;
		if (str1 == CharacterConfig.none)
		{
			animation = "a";
		}
		else if (str1 == CharacterConfig.cap)
		{
		    animation = "b";
		}
		else if (str1 == CharacterConfig.visor)
		{
		    animation = "c";
		}
		else if (str1 == CharacterConfig.band)
		{
		    animation = "d";
		}
		else
		{
		    animation = "a";
		}
		var textureNameFormat2 = !isThumb ? textureNameFormat : thumbTextureNameFormat;
		return new string[]{string.Format(textureNameFormat2, genderReplacement, modelReplacement, "02", "hat", animation), string.Format(textureNameFormat2, genderReplacement, modelReplacement, "01", "hatshade", animation)};
	}

	/// <summary>
	/// Returns the first frame in collection order whose name has the same number of parts, the
	/// same first two fields and the same part name, and whose style field contains the wanted
	/// letter; the layer number may differ. With no match, the input name is returned.
	/// </summary>
	private string getSpriteWithNameLike(string name, tk2dSpriteDefinition[] sprites)
	{
		char[] separator = "_".ToCharArray();
		string[] nameParts = name.Split(separator);
		int minParts = (!isThumb) ? 4 : 5;
		for (int i = 0; i < sprites.Length; i++)
		{
			tk2dSpriteDefinition sprite = sprites[i];
			string[] spriteParts = sprite.name.Split(separator);
			// Non-thumbnail "Char_F3_04_hair_c" has 5 parts and minParts 4, so part names are at
			// index 3. Thumbnail names have 6 parts and minParts 5, so "Thumb" is at index 2 and
			// the part name at index 4.
			if (spriteParts.Length != nameParts.Length || spriteParts.Length < minParts) continue;
			if (spriteParts[0] != nameParts[0]) continue;
			if (spriteParts[1] != nameParts[1]) continue;
			if (!isThumb)
			{
				if (spriteParts[3] != nameParts[3]) continue;
			}
			else
			{
				if (spriteParts[2] != nameParts[2]) continue;
				if (spriteParts[4] != nameParts[4]) continue;
			}
			// Uses Contains, not equality, so "Char_F3_05_hair_c" or a style field such as "cx"
			// still matches the letter "c".
			if (nameParts.Length > minParts && spriteParts.Length > minParts && !spriteParts[minParts].Contains(nameParts[minParts])) continue;
			return sprite.name;
		}
		// The unchanged name fails the caller's second lookup, so the part is hidden.
		return name;
	}

	public virtual void dispose()
	{
	}

	/// <summary>
	/// Drops the config reference, so getConfig returns null afterwards.
	/// </summary>
	public virtual void OnDestroy()
	{
		appearanceConfig = null;
	}

	public virtual void Main()
	{
	}
}
