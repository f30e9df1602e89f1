/*
 * Racquet shop tile: two colours, ownership and in-use flags, price, title, accuracy and power
 * values, and a description. The constructor stores id in _id through the property but never sets
 * inUse, which starts false.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class RacquetTileData : TileData 
{
	public string _id;
	public Color lowColor;
	public Color highColor;
	public bool bought;
	public bool inUse;
	public double price;
	public string title;
	public double accuracy;
	public double power;
	public string description;
	public RacquetTileData(string id, Color lowColor, Color highColor, bool bought, double price, string title, double accuracy, double power, string description)
	{
		this.id = id;
		this.lowColor = lowColor;
		this.highColor = highColor;
		this.bought = bought;
		this.price = price;
		this.title = title;
		this.accuracy = accuracy;
		this.power = power;
		this.description = description;
	}
	public override object id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = (string)value;
		}
	}
}
