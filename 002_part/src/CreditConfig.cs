/*
 * Describes a credits entry's person and looks: level, name, title, gender and handedness flags,
 * hair and headgear style names, and five colours. Rows store each colour as an int that
 * STCommon.DecimalToColor turns into a Unity Color.
 */
using System;
using System.Data;
using UnityEngine;

[Serializable]
public class CreditConfig {
	public int		level;
	public string	fullName;
	public string	title;
	public bool		female;
	public bool		leftHanded;
	public string	hairStyle;
	public string	headGear;
	public Color    skinColour;
	public Color    hairColour;
	public Color    hatColour;
	public Color    kitColour;
	public Color    kitSecondaryColour;

	public CreditConfig() {
	}
	
	public CreditConfig( DataRow row ) {
		rowToEntity( row );
	}

	public CreditConfig rowToEntity( DataRow row ) {
		level	= (int)row["level"];
		fullName	= (string)row["fullName"];
		title	= (string)row["title"];
		female	= (bool)row["female"];
		leftHanded	= (bool)row["leftHanded"];
		hairStyle	= (string)row["hairStyle"];
		headGear = (string)row["headGear"];
		// Colour columns must be stored as int; any other type makes the unboxing throw
		// InvalidCastException before the conversion runs.
		skinColour = STCommon.DecimalToColor((int)row["skinColour"]);
		hairColour = STCommon.DecimalToColor((int)row["hairColour"]);
		hatColour = STCommon.DecimalToColor((int)row["hatColour"]);
		kitColour = STCommon.DecimalToColor((int)row["kitColour"]);
		kitSecondaryColour = STCommon.DecimalToColor((int)row["kitSecondaryColour"]);

		return this;
	}
}
