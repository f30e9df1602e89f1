/*
 * Represents one player's line in a tournament's results: round reached, points, seed, cumulative
 * points and rank. Setting round also updates result through TourProgress.intToRound, so the two
 * stay in step whether data comes from a DataRow or from JSON. Both loaders read each field in its
 * own try block and substitute 0, an empty player id or false when a value is missing or
 * malformed. clone makes a field-by-field copy.
 */
using System;
using Boo.Lang.Runtime;
using SimpleJSON;
using UnityEngine;
	
	[System.Serializable]
	public class TournamentResult 
	{
		public  int seasonId;
		public  int tournamentId;
		public  string playerId;
		/// <summary>
		/// Backing value for round; change it only through the property so that result is
		/// recomputed.
		/// </summary>
		private int _round;
		public  int points;
		public  int seedId;
		public  int cumlativePoints;
		public  bool syncRequired;
		public TourProgress.Round result;

		public  string playerName;
		public int rank;
		public int tokensAcheived;
		
		public TournamentResult()
		{
		
		}
		
		public TournamentResult( DataRow row)
		{
			rowToEntity(row);
		}
		
		/// <summary>
		/// Copies the backing field directly, so result is taken from the source instead of being
		/// recomputed.
		/// </summary>
		public virtual TournamentResult clone()
		{
			TournamentResult t = new TournamentResult();
			
			t.seasonId = seasonId;
			t.tournamentId = tournamentId;
			t.playerId = playerId;
			t._round = _round;
			t.points = points;
			t.seedId = seedId;
			t.cumlativePoints = cumlativePoints;
			t.syncRequired=syncRequired;
			t.result = result;
			t.playerName = playerName;
			t.rank = rank;
			return t;
		}
		
		public virtual int round
		{
			get
			{
				return _round;
			}
			// E.g. a value of 3 sets result to R4; any value outside 0 to 6 gives R1.
			set
			{
				_round = value;
				result = TourProgress.intToRound(round);
			}
		}
		
		public virtual TournamentResult rowToEntity( DataRow row)
		{
			try{
			seasonId=  RuntimeServices.UnboxInt32(row["seasonId"]);
			}catch(Exception ex){
			seasonId= 0;
			}
			try{
			tournamentId=  RuntimeServices.UnboxInt32(row["tournamentId"]);
			}catch(Exception ex){
			tournamentId=  0;
			}
			try{
			playerId= (string) ((string) (row["playerId"] is string ? row["playerId"] : RuntimeServices.Coerce(row["playerId"], typeof(string)))); 
			}catch(Exception ex){
			playerId= string.Empty;		
			}
			// Assigned through the property so result follows; on failure round 0 gives result R1.
			try{
			round=  RuntimeServices.UnboxInt32(row["round"]);
			}catch(Exception ex){
			round= 0;
			}
			try{
			points=  RuntimeServices.UnboxInt32(row["points"]);
			}catch(Exception ex){
			points= 0;
			}
			try{
			seedId=  RuntimeServices.UnboxInt32(row["seedId"]);
			}catch(Exception ex){
			seedId= 0;
			}
			try{
			cumlativePoints=  RuntimeServices.UnboxInt32(row["cumlativePoints"]);
			}catch(Exception ex){
			cumlativePoints= 0;
			}
			try{
			rank =  RuntimeServices.UnboxInt32(row["rank"]);
			}catch(Exception ex){
			rank= 0;
			}
			try{
			syncRequired=  RuntimeServices.UnboxBoolean(row["syncRequired"]);
			}catch(Exception ex){
			syncRequired= false;
			}
			

			return null;
		}
		
		/// <summary>
		/// JSON keys differ from the field names: player feeds playerId, total feeds points and
		/// cumulative feeds cumlativePoints. syncRequired is not read and stays false.
		/// </summary>
		public static TournamentResult parseJSON(JSONClass json)
		{
			TournamentResult t = new TournamentResult();
			try{
			t.seasonId = int.Parse((string) json["seasonId"]);
			}catch(Exception ex){
			t.seasonId= 0;
			}
			try{
			t.tournamentId = int.Parse((string) json["tournamentId"]);
			}catch(Exception ex){
			t.tournamentId= 0;
			}
			try{
			t.playerId = (string) json["player"];
			}catch(Exception ex){
			t.playerId= string.Empty;
			}
			try{
			t.round = int.Parse((string) json["round"]);
			}catch(Exception ex){
			t.round= 0;
			}
			try{
			t.points = int.Parse((string) json["total"]);
			}catch(Exception ex){
			t.points= 0;
			}
			try{
			t.seedId = int.Parse((string) json["seedId"]);
			}catch(Exception ex){
			t.seedId= 0;
			}
			try{
			t.cumlativePoints = int.Parse((string) json["cumulative"]);
			}catch(Exception ex){
			t.cumlativePoints= 0;
			}
			try{
			t.rank = int.Parse((string) json["rank"]);
			}catch(Exception ex){
			t.rank= 0;
			}
			
			return t;
		}
	}
