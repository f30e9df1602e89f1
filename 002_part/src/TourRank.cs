/*
 * Holds a player's weekly tour standing (points, world, region and friends ranks, pending
 * deductions) and fills it from a LitJson JsonData, a SimpleJSON JSONClass or a DataRow. The JSON
 * parsers read each field in its own try block, so a missing or non-numeric value resets only that
 * field, to -1 for week and 0 for the other numbers, while regionName keeps its prior value. The
 * DataRow path has no such guards. Both parseJSON families update a passed instance, or create one
 * when given null.
 */
using System;
using Boo.Lang.Runtime;
using LitJson;
using SimpleJSON;

[System.Serializable]
public class TourRank 
{
	/// <summary>
	/// -1 marks a week that is unset or could not be parsed.
	/// </summary>
	public  int week;
	public  int points;
	public  int worldRank;
	public  int regionRank;
	public string regionName;
	public  int friendsRank;
	public  int impendingDeductions;
	
	/// <summary>
	/// Set by the constructors; it is false on entry to either constructor, so the defaults are
	/// applied every time.
	/// </summary>
	private bool _TourRank_initialized;
	
	public TourRank()
	{
		if (_TourRank_initialized) return;
		week = -1;
		regionName = string.Empty;
		_TourRank_initialized = true;
	}
	
	/// <summary>
	/// Applies the same defaults as the parameterless constructor, then overwrites every field from
	/// the row; a bad column throws out of the constructor.
	/// </summary>
	public TourRank(DataRow row)
	{
		if (!_TourRank_initialized)
		{
			week = -1;
			regionName = string.Empty;
			_TourRank_initialized = true;
		}
		rowToEntity(row);
	}
	
	public static TourRank parseJSON(JsonData json)
	{
		return parseJSON(json, null);
	}

	/// <summary>
	/// Values are read through ToString before int.Parse; a missing key or a non-integer value ends
	/// in that field's catch, which sets its fallback.
	/// </summary>
	public static TourRank parseJSON(JsonData json, TourRank tourRank)
	{
		if (RuntimeServices.EqualityOperator(tourRank, null))
		{
			tourRank = new TourRank();
		}
		try
		{
			tourRank.week = int.Parse(json["week"].ToString());
		}
		catch (Exception e)
		{
			tourRank.week = -1;
		}
		try
		{
			tourRank.points = int.Parse(json["points"].ToString());
		}
		catch (Exception e)
		{
			tourRank.points = 0;
		}
		try
		{
			tourRank.worldRank = int.Parse(json["worldRank"].ToString());
		}
		catch (Exception e)
		{
			tourRank.worldRank = 0;
		}
		try
		{
			tourRank.regionRank = int.Parse(json["regionRank"].ToString());
		}
		catch (Exception e)
		{
			tourRank.regionRank = 0;
		}
		// There is no fallback here: on failure regionName keeps what it held, which is the empty
		// string on a new instance.
		try
		{
			tourRank.regionName = json["regionName"].ToString();
		}
		catch (Exception e)
		{
		}
		try
		{
			tourRank.friendsRank = int.Parse(json["friendsRank"].ToString());
		}
		catch (Exception e)
		{
			tourRank.friendsRank = 0;
		}
		try
		{
			tourRank.impendingDeductions = int.Parse(json["impendingDeductions"].ToString());
		}
		catch (Exception e)
		{
			tourRank.impendingDeductions = 0;
		}
		return tourRank;
	}
	
	public static TourRank parseJSON(JSONClass json)
	{
		return parseJSON(json, null);
	}

	public static TourRank parseJSON(JSONClass json, TourRank tourRank)
	{
		if (RuntimeServices.EqualityOperator(tourRank, null))
		{
			tourRank = new TourRank();
		}
		// A null JSONClass returns the instance unchanged, either the caller's or a fresh one with
		// week -1.
		if ((JSONNode) json == (object) null)
		{
			return tourRank;
		}
		else
		{
			try
			{
				tourRank.week = int.Parse((string) json["week"]);
			}
			catch (Exception e)
			{
				tourRank.week = -1;
			}

			try
			{
				tourRank.points = int.Parse((string) json["points"]);
			}
			catch (Exception e)
			{
				tourRank.points = 0;
			}

			try
			{
				tourRank.worldRank = int.Parse((string) json["worldRank"]);
			}
			catch (Exception e)
			{
				tourRank.worldRank = 0;
			}

			try
			{
				tourRank.regionRank = int.Parse((string) json["regionRank"]);
			}
			catch (Exception e)
			{
				tourRank.regionRank = 0;
			}

			try
			{
				tourRank.regionName = (string) json["regionName"];
			}
			catch (Exception e)
			{
			}

			try
			{
				tourRank.friendsRank = int.Parse((string) json["friendsRank"]);
			}
			catch (Exception e)
			{
				tourRank.friendsRank = 0;
			}
			try
			{
				tourRank.impendingDeductions = int.Parse((string) json["impendingDeductions"]);
			}
			catch (Exception e)
			{
				tourRank.impendingDeductions = 0;
			}

			return tourRank;
		}
	}
	/// <summary>
	/// Every numeric column goes through int.Parse of its ToString with no catch, so one bad or
	/// missing column throws after earlier fields are already assigned. Returns this so a call can
	/// be chained.
	/// </summary>
	public virtual TourRank rowToEntity( DataRow row)
	{
		week = int.Parse(row["week"].ToString());
		points = int.Parse(row["points"].ToString());
		worldRank =  int.Parse(row["worldRank"].ToString());
		regionRank=  int.Parse(row["regionRank"].ToString());
		regionName= (string) ((string) (row["regionName"] is string ? row["regionName"] : RuntimeServices.Coerce(row["regionName"], typeof(string))));
		friendsRank= int.Parse(row["friendsRank"].ToString());
		impendingDeductions= int.Parse(row["impendingDeductions"].ToString());
		return this;
	}
}
