/*
 * Wraps a single club id as tile data. The id property stores it as a string and passes any
 * non-string value through the Boo runtime's coercion.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class ClubTileData : TileData
{
	private string _id;

	public ClubTileData(string id)
	{
		this.id = id;
	}

	public override object id
	{
		[Boo.Lang.DuckTyped]
		get
		{
			return _id;
		}
		set
		{
			ClubTileData clubTileData = this;
			object coerce = value;
			if (!(value is string))
			{
				coerce = RuntimeServices.Coerce(coerce, typeof(string));
			}
			clubTileData._id = (string)coerce;
		}
	}
}
