/*
 * Shoe shop tile: two colours, ownership and in-use flags, price, title, reaction and speed
 * values, and a description. The constructor stores id in _id through the property; inUse is left
 * false.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class ShoeTileData : TileData 
{
	public string _id;
	public Color color1;
	public Color color2;
	public bool bought;
	public bool inUse;
	public double price;
	public string title;
	public double reaction;
	public double speed;
	public string description;
	public ShoeTileData(string id, Color color1, Color color2, bool bought, double price, string title, double reaction, double speed, string description)
	{
		this.id = id;
		this.color1 = color1;
		this.color2 = color2;
		this.bought = bought;
		this.price = price;
		this.title = title;
		this.reaction = reaction;
		this.speed = speed;
		this.description = description;
	}
	public override object id
	{
		get
		{
			return _id;
		}
		// A non-string id throws InvalidCastException.
		set
		{
			_id = (string)value;
		}
	}
}
