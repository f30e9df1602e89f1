/*
 * Identifies one tournament within a season and tracks whether it is complete and needs syncing.
 * The DataRow constructor fills all four fields through rowToEntity, which coerces the id columns
 * to strings and unboxes the two flags.
 */
using System;
using Boo.Lang.Runtime;
using SimpleJSON;
	
	[System.Serializable]
	public class Tournament 
	{
				
		public string seasonId;
		public string tournamentId;
		public bool isComplete;
		public bool syncRequired;
		
		
		public Tournament()
		{
		}
		
		public Tournament(DataRow row)
		{
			rowToEntity(row);
		}
		
		public static Tournament parseJSON(JSONClass json)
		{
			return parseJSON(json, null);
		}

		public static Tournament parseJSON(JSONClass json, Tournament tournament)
		{
			if (RuntimeServices.EqualityOperator(tournament, null))
			{
				tournament = new Tournament();
			}
			return null;
		}
		
		/// <summary>
		/// The flag columns must hold boxed bools; a missing column or a value of another type
		/// throws, with no fallback.
		/// </summary>
		public virtual void rowToEntity( DataRow row)
		{
			seasonId = (string) ((string) (row["seasonId"] is string ? row["seasonId"] : RuntimeServices.Coerce(row["seasonId"], typeof(string))));
			tournamentId = (string) ((string) (row["tournamentId"] is string ? row["tournamentId"] : RuntimeServices.Coerce(row["tournamentId"], typeof(string))));
			isComplete = RuntimeServices.UnboxBoolean(row["isComplete"]);
			syncRequired= RuntimeServices.UnboxBoolean(row["syncRequired"]);
		}
	}
