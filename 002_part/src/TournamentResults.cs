/*
 * Groups the TournamentResult entries for one player, match, season and tour. parseJSON reads the
 * header fields with per-field fallbacks, then parses each element of the results array into a
 * TournamentResult and stamps it with the header's season and with matchId as its tournament id.
 * The DataRow path reads only the header and leaves results empty.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityScript.Lang;
	
	[System.Serializable]
	public class TournamentResults 
	{
		public  string playerId;
		public  int matchId;
		public  int seasonId;
		public  string tourId;
		public  UnityScript.Lang.Array results;
		public  bool syncRequired;
		
		/// <summary>
		/// Set by the constructors; it is false on entry, so the defaults are applied every time.
		/// </summary>
		private bool _TournamentResults_initialized;
		
		public TournamentResults()
		{
			if (_TournamentResults_initialized) return;
			playerId = string.Empty;
			matchId = 0;
			seasonId = 0;
			tourId = string.Empty;
			results = new UnityScript.Lang.Array();
			_TournamentResults_initialized = true;
		}
		
		public TournamentResults( DataRow row)
		{
			if (!_TournamentResults_initialized)
			{
				playerId = string.Empty;
				matchId = 0;
				seasonId = 0;
				tourId = string.Empty;
				results = new UnityScript.Lang.Array();
				_TournamentResults_initialized = true;
			}
			rowToEntity(row);
		}
		
		public virtual void rowToEntity( DataRow row)
		{
			try{
			playerId= (string) ((string) (row["playerId"] is string ? row["playerId"] : RuntimeServices.Coerce(row["playerId"], typeof(string)))); 
			}catch(Exception ex){
			playerId= string.Empty;		
			}
			try{
			// The column is coerced to a string and then parsed, so a stored 42 or "42" both give
			// 42; anything else gives 0.
			matchId=  int.Parse((string) ((string) (row["matchId"] is string ? row["matchId"] : RuntimeServices.Coerce(row["matchId"], typeof(string))))); 
			}catch(Exception ex){
			matchId= 0;		
			}
			try{
			seasonId=  int.Parse((string) ((string) (row["seasonId"] is string ? row["seasonId"] : RuntimeServices.Coerce(row["seasonId"], typeof(string))))); 
			}catch(Exception ex){
			seasonId= 0;		
			}
			try{
			tourId= (string) ((string) (row["tourId"] is string ? row["tourId"] : RuntimeServices.Coerce(row["tourId"], typeof(string)))); 
			}catch(Exception ex){
			tourId= string.Empty;		
			}
			results= new UnityScript.Lang.Array();
		}
		

		public static TournamentResults parseJSON(JSONClass json)
		{		
			TournamentResults t = new TournamentResults();
			
			try{
			t.playerId = (string) json["playerId"];
			}catch(Exception ex){
			t.playerId= string.Empty;
			}
			
			try{
			t.matchId = int.Parse((string) json["matchId"]);
			}catch(Exception ex){
			t.matchId= 0;
			}
			
			try{
			// The season is read from the key season, not seasonId.
			t.seasonId = int.Parse((string) json["season"]);
			}catch(Exception ex){
			t.seasonId= 0;
			}
			
			try{
			t.tourId = (string) json["tourId"];
			}catch(Exception ex){
			t.tourId= string.Empty;
			}
			
			// Entries that are not already JSONClass go through RuntimeServices.Coerce before
			// parsing.
			IEnumerator entries = UnityRuntimeServices.GetEnumerator((object) json["results"]);
			while (entries.MoveNext())
			{
				object o = entries.Current;
				object entry = o is JSONClass ? o : RuntimeServices.Coerce(o, typeof(JSONClass));
				TournamentResult result = TournamentResult.parseJSON((JSONClass) entry);
				// Overrides whatever season and tournament ids the entry carried, so every result
				// shares the header's ids.
				result.seasonId = t.seasonId;
				result.tournamentId = t.matchId;
				t.results.Add(result);
			}
			return t;
		}
	}
