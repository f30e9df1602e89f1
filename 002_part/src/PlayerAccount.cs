/*
 * Extends STPlayer with a gender and a tour-sync flag, and copies the account onto a PlayerConfig.
 * The playerGender and female setters keep the two fields consistent. toPlayerConfig fills in a
 * template player when none is given.
 */
using System;
using UnityEngine;
using System.Data;

[System.Serializable()]
public class PlayerAccount : STPlayer
{
	private string _gender;
	private bool _female;
	public bool switchTourSyncRequired;

	public PlayerAccount()
	{
		switchTourSyncRequired = false;
	}
	
	public PlayerAccount(DataRow row)
	{
		rowToEntity(row);
	}
	
	public virtual string playerGender
	{
		get
		{
			return _gender;
		}
		set
		{
			_gender = value;
			// Only the exact string "female" sets the flag. "Female", "" or null all give false,
			// while _gender keeps the raw value.
			_female = _gender == "female";
		}
	}

	public virtual bool female
	{
		get
		{
			return _female;
		}
		set
		{
			_female = value;
			// Setting the flag rewrites the gender to exactly "male" or "female".
			_gender = _female == false ? "male" : "female";
		}
	}
	
	public override STPlayer rowToEntity(DataRow row)
	{
		base.rowToEntity(row);
		// Assigning through the property keeps female in step. A DBNull column turns into an empty
		// string, which reads as not female.
		playerGender = ((object)row["playerGender"]).ToString();
		// A stored 0 or 1 converts to false or true.
		switchTourSyncRequired = Convert.ToBoolean(row["switchTourSyncRequired"]);
		return this;
	}
	
	public virtual PlayerConfig toPlayerConfig()
	{
		return toPlayerConfig((PlayerConfig)null);
	}
	
	public virtual PlayerConfig toPlayerConfig(PlayerConfig playerConfig)
	{
		if (playerConfig == null)
		{
			// With no config passed, the template is "youMale" or "youFemale", chosen by gender. A
			// config that is passed in is changed in place and returned.
			playerConfig = App.Instance().storeManager.playersStore.retrievePlayer((!female) ? "youMale" : "youFemale");
		}
		playerConfig.id = playerId;
		playerConfig.shortName = displayName;
		playerConfig.fullName = displayName;
		playerConfig.female = female;
		playerConfig.leftHanded = avatar.leftHanded;
		playerConfig.twoHandedBackhand = avatar.twoHandedBackhand;
		playerConfig.hairStyle = avatar.hairStyle;
		playerConfig.headGear = avatar.headGear;
		playerConfig.skinColour = avatar.skinColour;
		playerConfig.hairColour = avatar.hairColour;
		playerConfig.hatColour = avatar.hatColour;
		playerConfig.kitColour = avatar.kitColour;
		playerConfig.kitSecondaryColour = avatar.kitSecondaryColour;
		playerConfig.shoeLowColour = avatar.shoeLowColour;
		playerConfig.shoeHighColour = avatar.shoeHighColour;
		playerConfig.racquetLowColour = avatar.racquetLowColour;
		playerConfig.racquetHighColour = avatar.racquetHighColour;
		return playerConfig;
	}
}
