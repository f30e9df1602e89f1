/*
 * Holds the data for one clothing tile: an id, two kit colours, price, bought and in-use flags, a
 * female flag and a position. It is built either from explicit values or by copying a Clothes
 * object.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class ClotheTileData : TileData
{
	public string _id;

	public int _position;

	public Color primaryColor;

	public Color secondaryColor;

	public bool bought;

	public bool inUse;

	public double price;

	public bool female;

	/// <summary>
	/// Position always starts at 0 here, and inUse keeps its default of false.
	/// </summary>
	public ClotheTileData(string id, Color primaryColor, Color secondaryColor, bool bought, double price, bool female)
	{
		this.id = id;
		this.primaryColor = primaryColor;
		this.secondaryColor = secondaryColor;
		this.bought = bought;
		this.price = price;
		this.female = female;
		position = 0;
	}

	/// <summary>
	/// Copies id, colours, gender and position from the Clothes item, and sets the item as not
	/// bought at a fixed price of 0.68.
	/// </summary>
	public ClotheTileData(Clothes clothes)
	{
		id = clothes.id;
		primaryColor = clothes.kitColour;
		secondaryColor = clothes.kitSecondaryColour;
		bought = false;
		price = 0.68f;
		female = clothes.female;
		position = clothes.position;
	}

	public override object id
	{
		[Boo.Lang.DuckTyped]
		get
		{
			return _id;
		}
		// A value that is not already a string is converted by the Boo runtime before it is stored
		// in _id.
		set
		{
			ClotheTileData clotheTileData = this;
			object coerce = value;
			if (!(value is string))
			{
				coerce = RuntimeServices.Coerce(coerce, typeof(string));
			}
			clotheTileData._id = (string)coerce;
		}
	}

	public virtual int position
	{
		get
		{
			return _position;
		}
		set
		{
			_position = value;
		}
	}
}
