using System;
using UnityEngine;

/// <summary>
/// Avatar customisation: the player's character with a ring of choices each for head (hair and hat
/// presets of the avatar's gender), skin colour and hair colour, and the display name. Leaving the
/// view saves what changed and posts it through the avatar service.
/// </summary>
[Serializable]
public class ChangeAppearanceScene : ViewContainer
{
	private static readonly HeadConfig[] femaleHeads = { CharacterConfig.femaleConfigBun, CharacterConfig.femaleConfigPonytail, CharacterConfig.femaleConfigShort, CharacterConfig.femaleConfigPlait, CharacterConfig.femaleConfigCap, CharacterConfig.femaleConfigVisor, CharacterConfig.femaleConfigBand };
	private static readonly HeadConfig[] maleHeads = { CharacterConfig.maleConfigMedium, CharacterConfig.maleConfigSpiky, CharacterConfig.maleConfigShort, CharacterConfig.maleConfigMullet, CharacterConfig.maleConfigCap, CharacterConfig.maleConfigVisor, CharacterConfig.maleConfigBand };
	private static readonly string[] skinColours = { CharacterConfig.skinColor1, CharacterConfig.skinColor2, CharacterConfig.skinColor3, CharacterConfig.skinColor4, CharacterConfig.skinColor5, CharacterConfig.skinColor6 };
	private static readonly string[] hairColours = { CharacterConfig.hairColor1, CharacterConfig.hairColor2, CharacterConfig.hairColor3, CharacterConfig.hairColor4, CharacterConfig.hairColor5, CharacterConfig.hairColor6 };

	private CharacterModel character;
	private STAvatar avatar;
	private bool avatarChanged;
	private CustomizeAppearanceControl headControl;
	private CustomizeAppearanceControl skinControl;
	private CustomizeAppearanceControl hairColourControl;
	public Transform characterTransform;
	public tk2dUITextInput nameInput;

	public override void prepare()
	{
		base.prepare();
		// Opened with no store manager, the app is initialised first so the account exists.
		if (app.storeManager == null)
		{
			app.init();
		}
		PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
		avatar = app.storeManager.accountStore.retrievePlayerAvatar();
		avatarChanged = false;
		nameInput.Text = player.displayName;

		CharacterModel.modelCreated.add(characterLoaded);
		CharacterModel.createAsync((CommonPlayerConfig)avatar, CharacterModel.model3);

		// Each control is a ring of dots in the scene; a missing one is skipped.
		headControl = (CustomizeAppearanceControl)STUtils.FindComponentIfObjectNotNull("HeadControl", typeof(CustomizeAppearanceControl));
		skinControl = (CustomizeAppearanceControl)STUtils.FindComponentIfObjectNotNull("SkinControl", typeof(CustomizeAppearanceControl));
		hairColourControl = (CustomizeAppearanceControl)STUtils.FindComponentIfObjectNotNull("HairColourControl", typeof(CustomizeAppearanceControl));
		if (headControl)
		{
			headControl.setData(avatar.female ? femaleHeads : maleHeads);
			// HeadConfig compares by hair and hat, so the avatar's look selects its preset.
			headControl.setSelection(new HeadConfig(avatar.hairStyle, avatar.headGear));
		}
		if (skinControl)
		{
			setColours(skinControl, skinColours, avatar.skinColour);
		}
		if (hairColourControl)
		{
			setColours(hairColourControl, hairColours, avatar.hairColour);
		}
	}

	private static void setColours(CustomizeAppearanceControl control, string[] hexColours, Color current)
	{
		Color[] colours = new Color[hexColours.Length];
		object[] data = new object[hexColours.Length];
		for (int i = 0; i < hexColours.Length; i++)
		{
			colours[i] = STCommon.HexToRGB(hexColours[i]);
			data[i] = colours[i];
		}
		control.setData(data);
		control.setColor(colours);
		control.setSelection(current);
	}

	private void characterLoaded(CharacterModel character)
	{
		CharacterModel.modelCreated.remove(characterLoaded);
		this.character = character;
		STUtils.AddChild(characterTransform, character);
		character.transform.localPosition = Vector3.zero;
		character.transform.localScale = Vector3.one;
	}

	public override void start()
	{
		base.start();
		if (headControl) headControl.selectionChanged.add(headChanged);
		if (skinControl) skinControl.selectionChanged.add(skinChanged);
		if (hairColourControl) hairColourControl.selectionChanged.add(hairColourChanged);
	}

	public override void stop()
	{
		if (headControl) headControl.selectionChanged.remove(headChanged);
		if (skinControl) skinControl.selectionChanged.remove(skinChanged);
		if (hairColourControl) hairColourControl.selectionChanged.remove(hairColourChanged);
		base.stop();
	}

	public override void dispose()
	{
		CharacterModel.modelCreated.remove(characterLoaded);
		character = null;
		avatar = null;
		base.dispose();
	}

	public override void handleBackButton()
	{
		saveChanges();
		app.popView();
	}

	private void headChanged(object data)
	{
		HeadConfig head = (HeadConfig)data;
		avatar.hairStyle = head.hairStyle;
		avatar.headGear = head.hatStyle;
		avatarChanged = true;
		if (character != null)
		{
			// The hat goes first: the hair layers shown depend on whether a cap is worn.
			character.hatStyle = head.hatStyle;
			character.hairStyle = head.hairStyle;
		}
	}

	private void skinChanged(object data)
	{
		avatar.skinColour = (Color)data;
		avatarChanged = true;
		if (character != null)
		{
			character.skinColor = data;
		}
	}

	private void hairColourChanged(object data)
	{
		avatar.hairColour = (Color)data;
		avatarChanged = true;
		if (character != null)
		{
			character.hairColor = data;
		}
	}

	/// <summary>
	/// Name and avatar are marked for sync before they are posted, so a failed post is retried by
	/// the offline sync. An empty name keeps the old one.
	/// </summary>
	public virtual void saveChanges()
	{
		PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
		string name = nameInput.Text.Trim();
		if (name.Length > 0 && name != player.displayName)
		{
			app.storeManager.accountStore.updatePlayerDisplayName(name);
			app.storeManager.accountStore.markDisplayNameSyncingRequired(true);
			app.storeManager.avatarService.postDisplayName(name);
		}
		if (avatarChanged)
		{
			avatar.syncRequired = true;
			app.storeManager.accountStore.savePlayerAvatar(avatar);
			app.storeManager.avatarService.postAvatar(avatar);
			avatarChanged = false;
		}
	}
}
