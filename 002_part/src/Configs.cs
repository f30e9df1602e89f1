/*
 * Builds clothing and shared player-appearance data. Clothes fills its fields from a DataRow,
 * turning integer colour columns into Colors through STCommon.DecimalToColor, and takes the female
 * flag from the account store's player rather than from the row. CommonPlayerConfig carries the
 * look and handedness fields that player configs share; clone makes a new instance and copyTo
 * writes every field onto a target, which subclasses extend.
 */
using System;
using System.Data;
using UnityEngine;

[System.Serializable]
public class Clothes{
	public string id;
	public Color kitColour;
	public Color kitSecondaryColour;
	public bool female;
	public int position;

	public Clothes() {
	}

	public Clothes(DataRow row) {
		this.rowToEntity(row);
	}

	public virtual Clothes rowToEntity(DataRow row) {
		id = (string)row["id"];
		kitColour = STCommon.DecimalToColor((int)row["kitColour"]);
		kitSecondaryColour = STCommon.DecimalToColor((int)row["kitSecondaryColour"]);
		position = Convert.ToInt32(row["position"]);
		// Any failure while reading the account player is swallowed, so female keeps its previous
		// value, which is false on a new instance.
		try{
			female = App.Instance().storeManager.accountStore.retrievePlayer().female;
		}catch(Exception e){

		}
		return this;
	}
}


[System.Serializable]
public class CommonPlayerConfig {
	public string hairStyle;
	public string headGear;
	
	public Color skinColour;
	public Color hairColour;
	public Color hatColour;
	public Color kitColour;
	public Color kitSecondaryColour;
	public bool female;
	public bool leftHanded;
	public bool twoHandedBackhand;
	
	public Color shoeLowColour;
	public Color shoeHighColour;
	public Color racquetLowColour;
	public Color racquetHighColour;

	public CommonPlayerConfig() {
		// Two-handed backhand is the default; every other field keeps its type default.
		this.twoHandedBackhand = true;
	}

	public virtual CommonPlayerConfig clone() {
		CommonPlayerConfig c = new CommonPlayerConfig();
		copyTo(c);
		return c;
	}

	public virtual void copyTo(CommonPlayerConfig config) {
		config.hairStyle = this.hairStyle;
		config.headGear = this.headGear;     
		config.skinColour = this.skinColour;
		config.hairColour = this.hairColour;
		config.hatColour = this.hatColour;
		config.kitColour = this.kitColour;
		config.kitSecondaryColour = this.kitSecondaryColour;
		config.female = this.female;
		config.leftHanded = this.leftHanded;
		config.twoHandedBackhand = this.twoHandedBackhand;
		config.shoeLowColour = this.shoeLowColour;
		config.shoeHighColour = this.shoeHighColour;
		config.racquetLowColour = this.racquetLowColour;
		config.racquetHighColour = this.racquetHighColour;
	}
}
