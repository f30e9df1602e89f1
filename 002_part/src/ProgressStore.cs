/*
 * Stores a player's practice, tour, tournament-points and live-event progress in a local SQLite
 * database and reads it back for game screens and for syncing with a server. The constructor
 * creates the tables once. After that, most methods open a fresh connection through the connection
 * property, run one parameterized SQLStatement and close that connection again. Rows carry a
 * syncRequired flag: the retrieve...ForSyncing methods collect pending rows and the mark...Synced
 * methods set the flag. Most tour queries are scoped to the current account's gender, and the
 * local player's tournament rows use the fixed id "user". Two in-memory caches of tour stats are
 * dropped by clearTourCachedStats, which storeTourResults and flushTourProgress call.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Each instance is bound to one AccountStore. That store's current account supplies the gender and
/// player id that scope most reads and writes.
/// </summary>
[Serializable]
public class ProgressStore
{
	/// <summary>
	/// The ordinals 0 to 4 are the exact values getCurrentTrainingLevel computes and casts.
	/// Reordering or inserting members changes which practice stage maps to which level.
	/// </summary>
	[Serializable]
	public enum TrainingLevel
	{
		Novice,
		Intermediate,
		Advance,
		Pro,
		SuperStar
	}

	/// <summary>
	/// Full database path built in init from STCommon.connectionString plus "progress.db". The
	/// connection property opens it anew on every read.
	/// </summary>
	private string database;

	/// <summary>
	/// Read through playerAccount on every access, so each query uses whatever account the store
	/// holds at call time.
	/// </summary>
	private AccountStore accountStore;
    /// <summary>
    /// Table with a single TEXT column. This class only creates it and empties it in
    /// flushTourRecord.
    /// </summary>
    [NonSerialized] public static string createScriptTourRecord = "CREATE TABLE IF NOT EXISTS tourRecord ( data TEXT )";

	/// <summary>
	/// One row per matchId, because matchId is the primary key. REPLACE in storePractice therefore
	/// overwrites the previous best result. syncRequired defaults to 1, so a row inserted without
	/// that column counts as pending.
	/// </summary>
	[NonSerialized] 
	public static string createScriptPractice = "CREATE TABLE IF NOT EXISTS practice " + "( " + "matchId TEXT PRIMARY KEY, " + "attempts INTEGER, " + "stars INTEGER, " + "complete BOOLEAN, " + "syncRequired BOOLEAN DEFAULT 1," + "playerScore TEXT, " + "opponentScore TEXT" + " )";

	/// <summary>
	/// One row per season, tournament and gender for the local player. Later queries refer to the
	/// column as cumlativePoints, so any rename must change them too.
	/// </summary>
	[NonSerialized]
	public static string createScriptTour = "CREATE TABLE IF NOT EXISTS tour " + "( " + "seasonId INTEGER, " + "tournamentId INTEGER, " + "gender  TEXT, " + "round INTEGER, " + "syncRequired BOOLEAN, " + "points  INTEGER, " + "cumlativePoints  INTEGER, " + "rank  INTEGER, " + "PRIMARY KEY ( seasonId, tournamentId, gender ) )";

    /// <summary>
    /// One row per gender and matchId. seen defaults to 0, and storeLiveEventResults keeps a stored
    /// 1 when it rewrites a row.
    /// </summary>
    [NonSerialized]
	public static string createScriptLive = 	"CREATE TABLE IF NOT EXISTS live " + 
												"( " + 
												"gender TEXT, " + 
												"matchId TEXT, " + 
												"position  INTEGER, " + 
												"totalPlayers INTEGER, " + 
												"total INTEGER, " + 
												"state TEXT, " + 
                                                "trophy TEXT, " + 
												"message TEXT, " + 
                                                "playerScore TEXT, "+ 
												"playerSets INTEGER, "+
												"playerGames INTEGER, "+
                                                "playerPoints INTEGER, "+
                                                "opponentScore TEXT, "+
                                                "opponentSets INTEGER, "+
                                                "opponentGames INTEGER, "+
                                                "opponentPoints INTEGER, "+
                                                "syncRequired BOOLEAN, " +
                                                "seen BOOLEAN DEFAULT 0, "+
                                                "PRIMARY KEY ( gender, matchId ) )";

	/// <summary>
	/// One row per player per tournament, keyed by season, tournament, gender and playerId. The
	/// local player's row uses playerId "user".
	/// </summary>
	[NonSerialized]
	public static string createScriptTournamentPoints = 
												"CREATE TABLE IF NOT EXISTS tournamentPoints " + 
												"( " + "seasonId INTEGER, " + 
												"tournamentId INTEGER, " + 
												"gender  TEXT, " + 
												"seedId  INTEGER, " + 
												"playerId TEXT," + 
												"round  INTEGER, " + 
												"points  INTEGER, " + 
												"performancePoints  INTEGER, " + 
                                                "playerScore  TEXT, " + 
												"cumlativePoints  INTEGER, " + 
                                                "rank  INTEGER, " + 
												"PRIMARY KEY ( seasonId, tournamentId, gender, playerId ) )";

	/// <summary>
	/// Id under which the local player's rows are written and recognized. The methods below compare
	/// against the same literal "user", so both must change together.
	/// </summary>
	[NonSerialized]
	public const string internalPlayerId = "user";

	/// <summary>
	/// Cache for getPlayerCurrentTourStats. null means the data is not loaded and forces a query on
	/// the next call.
	/// </summary>
	private List<TournamentResult> cachedPlayerTourStats;

	/// <summary>
	/// Cache for getAllTourPlayersCurrentTourStats. It maps a 1-based current rank to a
	/// List&lt;TournamentResult&gt; that holds the player's current entry, optionally followed by
	/// their previous-tournament entry.
	/// </summary>
	private Dictionary<int, object> cachedAllPlayersTourStats;

	/// <summary>
	/// Not cached. It asks accountStore for the account each time it is read.
	/// </summary>
	private PlayerAccount playerAccount
	{
		get
		{
			return accountStore.playerAccount;
		}
	}

	/// <summary>
	/// Tables are created during construction, so the store is usable as soon as the constructor
	/// returns.
	/// </summary>
	public ProgressStore(AccountStore accountStore)
	{
		init(accountStore);
	}

	/// <summary>
	/// Checks the highest practice stage first and stops at the first completed one. Female
	/// accounts use club7, club5, club3 and club1; male accounts use club8, club6, club4 and club2.
	/// A missing row counts as not complete. Example: a male account that completed club4 but not
	/// club6 or club8 gets num 2, which is Intermediate. Each check calls retrievePractice, so this
	/// can open up to four connections.
	/// </summary>
	public virtual TrainingLevel getCurrentTrainingLevel()
	{
		BestResultPractice score = null;
		int num;
		if (playerAccount.female)
		{
			score = retrievePractice("club7");
			if (score != null && score.complete)
			{
				num = 4;
			}
			else
			{
				score = retrievePractice("club5");
				if (score != null && score.complete)
				{
					num = 3;
				}
				else
				{
					score = retrievePractice("club3");
					if (score != null && score.complete)
					{
						num = 2;
					}
					else
					{
						score = retrievePractice("club1");
						num = ((score != null && score.complete) ? 1 : 0);
					}
				}
			}
		}
		else
		{
			score = retrievePractice("club8");
			if (score != null && score.complete)
			{
				num = 4;
			}
			else
			{
				score = retrievePractice("club6");
				if (score != null && score.complete)
				{
					num = 3;
				}
				else
				{
					score = retrievePractice("club4");
					if (score != null && score.complete)
					{
						num = 2;
					}
					else
					{
						score = retrievePractice("club2");
						num = ((score != null && score.complete) ? 1 : 0);
					}
				}
			}
		}
		// num is always 0 to 4, so the cast lands on a declared TrainingLevel member.
		return (TrainingLevel)num;
	}

	/// <summary>
	/// Exceptions from execute are not caught here and reach the caller. The syncRequired value
	/// comes from the score object, so the caller decides whether the row is pending.
	/// </summary>
	public virtual void storePractice(BestResultPractice score)
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		// REPLACE deletes any existing row with the same matchId and inserts the new one. Every
		// column is rewritten from score.
		sQLStatement.text = "REPLACE INTO practice " + "(matchId,attempts,stars,complete, syncRequired, playerScore, opponentScore) " + "VALUES " + "(:matchId,:attempts,:stars,:complete, :syncRequired, :playerScore, :opponentScore )";
		sQLStatement.parameters[":matchId"] = score.matchId;
		sQLStatement.parameters[":attempts"] = score.attempts;
		sQLStatement.parameters[":stars"] = score.stars;
		sQLStatement.parameters[":complete"] = score.complete;
		sQLStatement.parameters[":syncRequired"] = score.syncRequired;
		// Scores are stored as text produced by scoreToStr. The BestResultPractice row constructor
		// is expected to read that same format back.
		sQLStatement.parameters[":playerScore"] = score.scoreToStr(score.playerScore);
		sQLStatement.parameters[":opponentScore"] = score.scoreToStr(score.opponentScore);
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement = null;
	}

	/// <summary>
	/// Sets the flag to the given value rather than always clearing it. A matchId with no row
	/// changes nothing and raises no error.
	/// </summary>
	public virtual void markPracticeSynced(string matchId, bool syncRequired)
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "UPDATE practice " + "SET syncRequired = :syncRequired " + "WHERE matchId = :matchId ";
		sQLStatement.parameters[":matchId"] = matchId;
		sQLStatement.parameters[":syncRequired"] = syncRequired;
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement = null;
		Debug.Log("markPracticeSynced");
	}

	/// <summary>
	/// Returns null both when no row exists and when the query throws. Callers such as
	/// getCurrentTrainingLevel treat both cases as "not completed".
	/// </summary>
	public virtual BestResultPractice retrievePractice(string matchId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM practice WHERE matchId=:matchId";
			sQLStatement.itemClass = typeof(BestResultPractice);
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			// A null Rows collection is treated the same as zero rows.
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return null;
			}
			// matchId is the primary key, so at most one row can match and only the first is read.
			return new BestResultPractice(result.Rows[0]);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			// Runs on every path, including the early returns, so the connection opened at the
			// start is always closed.
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Returns a Hashtable keyed by matchId. It is empty, never null, when there are no rows or the
	/// query fails.
	/// </summary>
	public virtual Hashtable retrieveAllPractice()
	{
		SQLStatement sQLStatement = null;
		Hashtable hashtable = new Hashtable();
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM practice";
			sQLStatement.itemClass = typeof(BestResultPractice);
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return hashtable;
			}
			for (int i = 0; i < num; i++)
			{
				BestResultPractice bestResultPractice = new BestResultPractice(result.Rows[i]);
				hashtable[bestResultPractice.matchId] = bestResultPractice;
			}
			return hashtable;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return hashtable;
	}

	/// <summary>
	/// Returns null rather than an empty array when nothing is pending. Each row is wrapped in a
	/// TrainingResult tagged with the account's playerId.
	/// </summary>
	public virtual Array retrievePracticeForSyncing()
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM practice WHERE syncRequired = 1";
			sQLStatement.itemClass = typeof(BestResultPractice);
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return null;
			}
			Array array = new Array();
			for (int i = 0; i < num; i++)
			{
				array.Add(new TrainingResult(playerAccount.playerId, result.Rows[i]));
			}
			return array;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Looks up the local player's tour row for one season and tournament under the account's
	/// gender. Returns null when there is no row or on error.
	/// </summary>
	public virtual TournamentResult retrieveTourResult(int seasonId, int tournamentId)
	{
		SQLStatement sQLStatement = null;
		TournamentResult tournamentResult = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM tour WHERE seasonId = :seasonId AND tournamentId = :tournamentId AND gender = :gender";
			sQLStatement.parameters[":seasonId"] = seasonId;
			sQLStatement.parameters[":tournamentId"] = tournamentId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return null;
			}
			tournamentResult = new TournamentResult(result.Rows[0]);
			return tournamentResult;
		}
		catch (Exception ex)
		{
			tournamentResult = null;
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Writes or replaces one tour row keyed by season, tournament and the account's gender. Unlike
	/// storeTourResults it leaves the cached stats untouched. The return value is always null.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute()]
	public virtual object storeTourResult(TournamentResult tournamentResult)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "INSERT OR REPLACE INTO tour " + "( seasonId, tournamentId, gender, round, points, cumlativePoints, syncRequired, rank ) " + "VALUES " + "( :seasonId, :tournamentId, :gender, :round, :points, :cumlativePoints, :syncRequired, :rank ) ";
			sQLStatement.parameters[":seasonId"] = tournamentResult.seasonId;
			sQLStatement.parameters[":tournamentId"] = tournamentResult.tournamentId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":round"] = tournamentResult.round;
			sQLStatement.parameters[":points"] = tournamentResult.points;
			sQLStatement.parameters[":cumlativePoints"] = tournamentResult.cumlativePoints;
			sQLStatement.parameters[":syncRequired"] = tournamentResult.syncRequired;
			sQLStatement.parameters[":rank"] = tournamentResult.rank;
			sQLStatement.execute();
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Writes many tour rows in one multi-row INSERT OR REPLACE. Each result gets its own parameter
	/// names with the list index as suffix. Two results produce
	/// "(:seasonId0,...,:rank0),(:seasonId1,...,:rank1)". Always returns null.
	/// </summary>
	[Boo.Lang.DuckTypedAttribute()]
	public virtual object storeTourResults(List<TournamentResult> tournamentResult)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			StringBuilder stringBuilder = new StringBuilder();
			string text = null;
			int num = 0;
			for (num = 0; num < tournamentResult.Count; num++)
			{
				text = num.ToString();
				stringBuilder.Append("(");
				stringBuilder.Append(":seasonId").Append(text).Append(",");
				stringBuilder.Append(":tournamentId").Append(text).Append(",");
				stringBuilder.Append(":gender").Append(text).Append(",");
				stringBuilder.Append(":round").Append(text).Append(",");
				stringBuilder.Append(":points").Append(text).Append(",");
				stringBuilder.Append(":cumlativePoints").Append(text).Append(",");
				stringBuilder.Append(":syncRequired").Append(text).Append(",");
				stringBuilder.Append(":rank").Append(text);
				stringBuilder.Append(")");
				// A comma separates value groups but is not added after the last group, which
				// keeps the VALUES list valid.
				if (num < tournamentResult.Count - 1)
				{
					stringBuilder.Append(",");
				}
			}
			// Second pass binds values under the same suffixed names the first loop wrote into the
			// SQL. The two loops must stay in step.
			for (num = 0; num < tournamentResult.Count; num++)
			{
				TournamentResult tournamentResult2 = tournamentResult[num];
				text = num.ToString();
				sQLStatement.parameters[RuntimeServices.op_Addition(":seasonId", text)] = tournamentResult2.seasonId;
				sQLStatement.parameters[RuntimeServices.op_Addition(":tournamentId", text)] = tournamentResult2.tournamentId;
				// Gender comes from the account, not from the result objects, so every row in the
				// batch is written under the current gender.
				sQLStatement.parameters[RuntimeServices.op_Addition(":gender", text)] = playerAccount.playerGender;
				sQLStatement.parameters[RuntimeServices.op_Addition(":round", text)] = tournamentResult2.round;
				sQLStatement.parameters[RuntimeServices.op_Addition(":points", text)] = tournamentResult2.points;
				sQLStatement.parameters[RuntimeServices.op_Addition(":cumlativePoints", text)] = tournamentResult2.cumlativePoints;
				sQLStatement.parameters[RuntimeServices.op_Addition(":syncRequired", text)] = tournamentResult2.syncRequired;
				sQLStatement.parameters[RuntimeServices.op_Addition(":rank", text)] = tournamentResult2.rank;
			}
			string text2 = stringBuilder.ToString();
			// An empty list yields an empty string, and then no statement runs.
			if (!string.IsNullOrEmpty(text2))
			{
				sQLStatement.text = "INSERT OR REPLACE INTO tour " + "( seasonId, tournamentId, gender, round, points, cumlativePoints, syncRequired, rank ) " + "VALUES " + text2;
				stringBuilder = null;
				sQLStatement.execute();
			}
			// Runs even when nothing was written, so readers re-query the database next time.
			clearTourCachedStats();
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Returns true once the DELETE has executed, even if no row matched. It returns false only
	/// when an exception was logged.
	/// </summary>
	public virtual bool deleteTourResult(int seasonId, int tournamentId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "DELETE from tour where " + "seasonId = :seasonId AND tournamentId = :tournamentId AND gender = :gender";
			sQLStatement.parameters[":seasonId"] = seasonId;
			sQLStatement.parameters[":tournamentId"] = tournamentId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return false;
	}

	/// <summary>
	/// Changes only the flag on the matching row for the current gender. Exceptions propagate to
	/// the caller.
	/// </summary>
	public virtual void markTourSynced(int seasonId, int tournamentId, bool syncRequired)
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "UPDATE tour " + "SET syncRequired = :syncRequired " + "where gender = :gender AND tournamentId = :tournamentId AND seasonId = :seasonId";
		sQLStatement.parameters[":tournamentId"] = tournamentId;
		sQLStatement.parameters[":syncRequired"] = syncRequired;
		sQLStatement.parameters[":gender"] = playerAccount.playerGender;
		sQLStatement.parameters[":seasonId"] = seasonId;
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement = null;
		Debug.Log("markTourSynced");
	}

	/// <summary>
	/// The round is compared as its integer enum value. Returns null when no row matches or the
	/// query throws.
	/// </summary>
	public virtual TourResult retriveMatchRound(string matchId, TourProgress.Round round)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM tour WHERE matchId = :matchId AND " + "gender = :gender AND round = :round";
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			int num = (int)round;
			sQLStatement.parameters[":round"] = num;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num2 = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num2 == 0)
			{
				return null;
			}
			return new TourResult(result.Rows[0]);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}


	/// <summary>
	/// Like getAllPlayersTourPoints, but the gender is an argument instead of the account's. tourId
	/// becomes "womensTour" only for the exact string "female" and "mensTour" for anything else.
	/// Returns null when no rows exist. Only SqliteException is caught; other exceptions propagate
	/// after the finally closes the connection.
	/// </summary>
	public virtual TournamentResults getGenderSpecficAllPlayersTourPoints(int seasonId, int tournamentId, string gender)
	{
		SQLStatement sQLStatement = null;
		TournamentResults tournamentResults = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "select * from tournamentPoints " + "where ( seasonId = :seasonId1 AND gender = :gender1 AND tournamentId= :tournamentId1 ) ";
			sQLStatement.parameters[":seasonId1"] = seasonId;
			sQLStatement.parameters[":tournamentId1"] = tournamentId;
			sQLStatement.parameters[":gender1"] = gender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			tournamentResults = null;
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			int num2 = 0;
			if (num > 0)
			{
				tournamentResults = new TournamentResults();
				tournamentResults.playerId = playerAccount.playerId;
				tournamentResults.matchId = tournamentId;
				tournamentResults.seasonId = seasonId;
				tournamentResults.tourId = ((!(gender == "female")) ? "mensTour" : "womensTour");
				tournamentResults.results = new Array();
				for (num2 = 0; num2 < num; num2++)
				{
					TournamentResult tournamentResult = new TournamentResult(result.Rows[num2]);
					tournamentResults.results.Add(tournamentResult);
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return tournamentResults;
	}

	/// <summary>
	/// For each pending tour row, loads every player's tournamentPoints for that season, tournament
	/// and gender. The pending-row query is not filtered by gender, so rows of both genders are
	/// included. An entry is null when a pending tour has no tournamentPoints rows. Each lookup
	/// opens its own connection while this one is still open.
	/// </summary>
	public virtual Array retrieveTourResultsForSyncing()
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM tour WHERE syncRequired = 1";
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return null;
			}
			Array array = new Array();
			for (int i = 0; i < num; i++)
			{
				Array array2 = array;
				ProgressStore progressStore = this;
				object value = result.Rows[i]["seasonId"];
				// SQLite column values may come back as a non-int numeric type, so anything that
				// is not already an int goes through Convert.
				int num2 = ((!(value is int)) ? Convert.ToInt32(value) : ((int)value));
				object value2 = result.Rows[i]["tournamentId"];
				int num3 = ((!(value2 is int)) ? Convert.ToInt32(value2) : ((int)value2));
				object value3 = result.Rows[i]["gender"];
				string gender = ((!(value3 is string)) ? Convert.ToString(value3) : ((string)value3));
				array2.Add(progressStore.getGenderSpecficAllPlayersTourPoints(num2, num3, gender));
			}
			return array;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// Returns null rather than an empty array when no live rows are pending. Each row is turned
	/// into a LiveEventResult.
	/// </summary>
	public virtual Array retrieveLiveResultsForSyncing()
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM live WHERE syncRequired = 1";
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return null;
			}
			Array array = new Array();
			for (int i = 0; i < num; i++)
			{
				array.Add(new LiveEventResult(result.Rows[i]));
			}
			return array;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return null;
	}

	/// <summary>
	/// The next round is the highest stored round plus one. Example: a stored max of 3 gives the
	/// round whose value is 4. With no rows it returns R1, and on error it returns the enum value
	/// 0.
	/// </summary>
	public virtual TourProgress.Round getMatchCurrentRound(string matchId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "select max(round) from tour where matchId= :matchId AND gender= :gender";
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num == 0)
			{
				return TourProgress.Round.R1;
			}
			// The aggregate has one unnamed column, so the value is read by column position rather
			// than by name.
			object obj = result.Rows[0][result.Columns[0]];
			int num2 = ((!(obj is int)) ? Convert.ToInt32(obj) : ((int)obj));
			return (TourProgress.Round)(num2 + 1);
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return (TourProgress.Round)0;
	}

	/// <summary>
	/// An empty list returns before any connection is opened. Otherwise all results go into one
	/// multi-row INSERT OR REPLACE, which rewrites each live row keyed by gender and matchId.
	/// </summary>
	public virtual void storeLiveEventResults(List<LiveEventResult> results)
	{
		if (results.Count == 0)
			return;
		SQLStatement statement = null;
		try {
			statement = new SQLStatement();
			statement.sqlConnection = connection;
			
			int num = 0;		
			StringBuilder sb = new StringBuilder();
			string suffix = null;
			for (num = 0; num<results.Count;num++) {
					suffix = num.ToString();
					sb.Append("(");
					sb.Append(":gender").Append(suffix).Append(",");
					sb.Append(":matchId").Append(suffix).Append(",");
					sb.Append(":position").Append(suffix).Append(",");
					sb.Append(":totalPlayers").Append(suffix).Append(",");
					sb.Append(":total").Append(suffix).Append(",");
					sb.Append(":state").Append(suffix).Append(",");
					sb.Append(":trophy").Append(suffix).Append(",");
					sb.Append(":message").Append(suffix).Append(",");
					sb.Append(":playerScore").Append(suffix).Append(",");
					sb.Append(":playerSets").Append(suffix).Append(",");
					sb.Append(":playerGames").Append(suffix).Append(",");
					sb.Append(":playerPoints").Append(suffix).Append(",");
					sb.Append(":opponentScore").Append(suffix).Append(",");
					sb.Append(":opponentSets").Append(suffix).Append(",");
					sb.Append(":opponentGames").Append(suffix).Append(",");
					sb.Append(":opponentPoints").Append(suffix).Append(",");
					sb.Append(":syncRequired").Append(suffix).Append(",");
					// seen is computed in SQL. If a row with this matchId and gender already has
					// seen = 1, the subquery returns 1 and COALESCE keeps it. Otherwise the
					// subquery yields no row, which is NULL, and the incoming seen value is used
					// as a literal 0 or 1. Example: stored seen 1 with incoming seen false stays
					// 1. No stored row with incoming true becomes 1.
					sb.Append("COALESCE((SELECT seen FROM live "+"WHERE matchId = :matchId"+
					                    suffix+" AND gender = :gender"+
					                    suffix +
					                    " AND seen = 1 )," + 
					                    (!results[num].seen ? "0":"1")+
					                    " )");

					sb.Append(")");
					// Comma only between groups, so the last group is not followed by one.
					if (num < results.Count-1)
						sb.Append(",");
			}	
		

			// Binds values for the suffixed names built above. The order of the two loops must
			// match.
			for (num = 0; num < results.Count; num++) {
					
					LiveEventResult result = results[num];
					suffix = num.ToString();
					statement.parameters[":gender"+suffix] = playerAccount.playerGender;
					statement.parameters[":matchId"+suffix] = result.matchId;
					statement.parameters[":position"+suffix] = result.position;
					statement.parameters[":totalPlayers"+suffix] = result.totalPlayers;
					statement.parameters[":total"+suffix] = result.total;
					statement.parameters[":state"+suffix] = result.state;
					// The trophy is stored as its handURL, or as an empty string when there is no
					// trophy.
					statement.parameters[":trophy"+suffix] = result.trophy == null? string.Empty : result.trophy.handURL;
					statement.parameters[":message"+suffix] = result.message;
					statement.parameters[":playerScore"+suffix] = result.playerScore == null ? string.Empty : result.playerScore.scoreToString();
					// When a score is missing, the numeric sets, games and points columns receive
					// an empty string instead of a number.
					statement.parameters[":playerSets"+suffix] = result.playerScore == null ? string.Empty : (object)result.playerScore.sets;
					statement.parameters[":playerGames"+suffix] = result.playerScore == null ? string.Empty : (object)result.playerScore.games;
					statement.parameters[":playerPoints"+suffix] = result.playerScore == null ? string.Empty : (object)result.playerScore.points;
					statement.parameters[":opponentScore"+suffix] = result.opponentScore == null ? string.Empty : result.opponentScore.scoreToString();
					statement.parameters[":opponentSets"+suffix] = result.opponentScore == null ? string.Empty : (object)result.opponentScore.sets;
					statement.parameters[":opponentGames"+suffix] = result.opponentScore == null ? string.Empty : (object)result.opponentScore.games;
					statement.parameters[":opponentPoints"+suffix] = result.opponentScore == null ? string.Empty : (object)result.opponentScore.points;
					statement.parameters[":syncRequired"+suffix] = result.syncRequired;
			}
			
			
			string str2 = sb.ToString();
			if (!string.IsNullOrEmpty(str2)) {
					// The column list must match the order of the placeholders built per group,
					// with seen last and filled by the COALESCE expression.
					statement.text = 	"INSERT OR REPLACE INTO live " + "( gender, matchId, position, totalPlayers, total, state"
						+ ", trophy, message, playerScore, playerSets" + ",playerGames, playerPoints, opponentScore, opponentSets, opponentGames, opponentPoints"
												+ ",syncRequired, seen )" + "VALUES " + str2;
					sb = null;
					statement.execute();
			}			
		
		}
		catch (SqliteException exc) {
			Debug.LogError(exc);
		} finally {
			statement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Returns the live row for one match under the account's gender. Returns null when there is
	/// none or a SQLite error is logged.
	/// </summary>
	public virtual LiveEventResult retrieveLiveEventResult(string matchId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * " + "FROM live " + "WHERE gender = :gender AND matchId = :matchId";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num > 0)
			{
				LiveEventResult liveEventResult = new LiveEventResult(result.Rows[0]);
				return liveEventResult;
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return null;
	}

	


	/// <summary>
	/// Returns an empty list when the gender has no live rows, and null only when a SQLite error is
	/// caught.
	/// </summary>
	public virtual List<LiveEventResult> retrieveLiveEventResults()
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * " + "FROM live " + "WHERE gender = :gender ";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			List<LiveEventResult> list = new List<LiveEventResult>(num);
			if (num > 0)
			{
				for (int i = 0; i < num; i++)
				{
					LiveEventResult item = new LiveEventResult(result.Rows[i]);
					list.Add(item);
				}
			}
			return list;
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
			return null;
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Counts the live rows for the current gender whose LiveEventResult reports hasWon. Returns 0
	/// when there are none or on a SQLite error.
	/// </summary>
	public virtual int retrieveWonLiveEventsCount()
	{
		SQLStatement sQLStatement = null;
		int num = 0;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * " + "FROM live " + "WHERE gender = :gender ";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num2 = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num2 > 0)
			{
				for (int i = 0; i < num2; i++)
				{
					LiveEventResult liveEventResult = new LiveEventResult(result.Rows[i]);
					if (liveEventResult.hasWon)
					{
						num++;
					}
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return num;
	}

	/// <summary>
	/// Delegates to the matchId overload, so only the match id of the result matters.
	/// </summary>
	public virtual bool deleteLiveResult(LiveEventResult result)
	{
		return deleteLiveResult(result.matchId);
	}

	/// <summary>
	/// Returns true once the DELETE has run, whether or not a row existed for this match and
	/// gender.
	/// </summary>
	public virtual bool deleteLiveResult(string matchId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "DELETE from live where " + "matchId = :matchId AND gender = :gender";
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			return true;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return false;
	}

	/// <summary>
	/// Sets syncRequired to the given value. Passing false marks the row as uploaded, and it then
	/// no longer appears in retrieveLiveResultsForSyncing.
	/// </summary>
	public virtual void markLiveResultSynced(string matchId, bool synced)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "UPDATE live " + "SET syncRequired = :syncRequired " + "where gender = :gender AND matchId = :matchId  ";
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":syncRequired"] = synced;
			sQLStatement.execute();
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
	}

	/// <summary>
	/// Always sets seen to true. Once set, later writes through storeLiveEventResults keep it.
	/// </summary>
	public virtual void markLiveResultSeen(string matchId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "UPDATE live " + "SET seen = :seen " + "where gender = :gender AND matchId = :matchId  ";
			sQLStatement.parameters[":matchId"] = matchId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":seen"] = true;
			sQLStatement.execute();
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
	}

	/// <summary>
	/// Writes completion and sync state for one tournament under the account's gender. SQLite
	/// errors are logged and not rethrown.
	/// </summary>
	public virtual void updateTournamentProgress(Tournament tournament)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "INSERT OR REPLACE tournament " + "( seasonId, tournamentId, gender, isComplete , syncRequired)  VALUES" + "( :seasonId, :tournamentId, :gender, :isComplete , :syncRequired)";
			sQLStatement.parameters[":seasonId"] = tournament.seasonId;
			sQLStatement.parameters[":tournamentId"] = tournament.tournamentId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":isComplete"] = tournament.isComplete;
			sQLStatement.parameters[":syncRequired"] = tournament.syncRequired;
			sQLStatement.execute();
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
	}

	/// <summary>
	/// Writes each TournamentResults group into tournamentPoints with one multi-row statement per
	/// group. It then passes all rows belonging to "user" to storeTourResults, which writes the
	/// tour table and clears the caches. It returns the first result of the group with the highest
	/// seasonId, ties broken by the highest matchId. Returns null for an empty list.
	/// </summary>
	public virtual TournamentResult storeTournamentResults(List<TournamentResults> results)
	{
		SQLStatement sQLStatement = null;
		if (results.Count == 0)
		{
			return null;
		}
		List<TournamentResult>list = new List<TournamentResult>();
		int num = 0;
		int num2 = 0;
		// num3 and num4 hold the group and row index of the chosen result. They stay -1 if no
		// group ever has a seasonId or matchId above the starting zeros.
		int num3 = -1;
		int num4 = -1;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			TournamentResults tournamentResults = null;
			int num5 = 0;
			int num6 = 0;
			string text = null;
			for (num5 = 0; num5 < results.Count; num5++)
			{
				// A fresh builder per group, while the same statement and its parameter collection
				// are reused. Suffixes restart at 0 for every group, so each group rebinds the
				// names it uses.
				StringBuilder stringBuilder = new StringBuilder();
				tournamentResults = results[num5];
				for (num6 = 0; num6 < tournamentResults.results.length; num6++)
				{
					text = num6.ToString();
					stringBuilder.Append("(");
					stringBuilder.Append(":seasonId").Append(text).Append(",");
					stringBuilder.Append(":tournamentId").Append(text).Append(",");
					stringBuilder.Append(":gender").Append(text).Append(",");
					stringBuilder.Append(":playerId").Append(text).Append(",");
					stringBuilder.Append(":round").Append(text).Append(",");
					stringBuilder.Append(":points").Append(text).Append(",");
					stringBuilder.Append(":seedId").Append(text).Append(",");
					stringBuilder.Append(":cumlativePoints").Append(text).Append(",");
					stringBuilder.Append(":rank").Append(text);
					stringBuilder.Append(")");
					// Comma between value groups but not after the last one.
					if (num6 != tournamentResults.results.length - 1)
					{
						stringBuilder.Append(",");
					}
				}
				tournamentResults = results[num5];
				num6 = 0;
				for (; num6 < tournamentResults.results.length; num6++)
				{
					// The selection is tested for every row, but it can only change on a group's
					// first row, so num4 always ends at 0. Example: groups (season 3, match 5)
					// then (season 3, match 7): group 0 sets num=3, num2=5; group 1 passes the tie
					// test 5<7 and becomes the choice.
					if (num < tournamentResults.seasonId)
					{
						num = tournamentResults.seasonId;
						num2 = tournamentResults.matchId;
						num3 = num5;
						num4 = num6;
					}
					if (num == tournamentResults.seasonId && num2 < tournamentResults.matchId)
					{
						num2 = tournamentResults.matchId;
						num3 = num5;
						num4 = num6;
					}
					text = num6.ToString();
					sQLStatement.parameters[RuntimeServices.op_Addition(":seasonId", text)] = tournamentResults.seasonId;
					sQLStatement.parameters[RuntimeServices.op_Addition(":tournamentId", text)] = tournamentResults.matchId;
					// Gender is derived from tourId. Exactly "mensTour" maps to "male" and
					// anything else to "female".
					sQLStatement.parameters[RuntimeServices.op_Addition(":gender", text)] = ((!(tournamentResults.tourId == "mensTour")) ? "female" : "male");
					object obj = tournamentResults.results[num6];
					// Results are held in an untyped Array, so elements that are not already
					// TournamentResult are coerced.
					TournamentResult tournamentResult = (TournamentResult)((!(obj is TournamentResult)) ? RuntimeServices.Coerce(obj, typeof(TournamentResult)) : obj);
					sQLStatement.parameters[RuntimeServices.op_Addition(":playerId", text)] = tournamentResult.playerId;
					sQLStatement.parameters[RuntimeServices.op_Addition(":round", text)] = tournamentResult.round;
					sQLStatement.parameters[RuntimeServices.op_Addition(":points", text)] = tournamentResult.points;
					sQLStatement.parameters[RuntimeServices.op_Addition(":seedId", text)] = tournamentResult.seedId;
					sQLStatement.parameters[RuntimeServices.op_Addition(":cumlativePoints", text)] = tournamentResult.cumlativePoints;
					sQLStatement.parameters[RuntimeServices.op_Addition(":rank", text)] = tournamentResult.rank;
					// The local player's rows are collected so they can also be written to the
					// tour table.
					if (tournamentResult.playerId == "user")
					{
						list.Add(tournamentResult);
					}
				}
				string text2 = stringBuilder.ToString();
				if (!string.IsNullOrEmpty(text2))
				{
					sQLStatement.text = "INSERT OR REPLACE INTO tournamentPoints " + "( seasonId, tournamentId, gender, playerId, round, points, seedId, cumlativePoints, rank )" + "VALUES " + text2;
					stringBuilder = null;
					sQLStatement.execute();
				}
			}
			// Runs inside the try while this statement's connection is still open.
			// storeTourResults opens and closes its own connection.
			storeTourResults(list);
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		// Reads the chosen entry from the input list rather than from the database, so it is
		// returned even if a write failed.
		if (num3 >= 0 && num4 >= 0)
		{
			object obj2 = results[num3].results[num4];
			return (TournamentResult)((!(obj2 is TournamentResult)) ? RuntimeServices.Coerce(obj2, typeof(TournamentResult)) : obj2);
		}
		return null;
	}

	/// <summary>
	/// Loads every player's tournamentPoints rows for one tournament under the account's gender.
	/// tourId follows the account's female flag. Returns null when there are no rows or on a SQLite
	/// error.
	/// </summary>
	public virtual TournamentResults getAllPlayersTourPoints(int seasonId, int tournamentId)
	{
		SQLStatement sQLStatement = null;
		TournamentResults tournamentResults = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "select * from tournamentPoints " + "where ( seasonId = :seasonId1 AND gender = :gender1 AND tournamentId= :tournamentId1 ) ";
			sQLStatement.parameters[":seasonId1"] = seasonId;
			sQLStatement.parameters[":tournamentId1"] = tournamentId;
			sQLStatement.parameters[":gender1"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			tournamentResults = null;
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			int num2 = 0;
			if (num > 0)
			{
				tournamentResults = new TournamentResults();
				tournamentResults.playerId = playerAccount.playerId;
				tournamentResults.matchId = tournamentId;
				tournamentResults.seasonId = seasonId;
				tournamentResults.tourId = ((!playerAccount.female) ? "mensTour" : "womensTour");
				tournamentResults.results = new Array();
				for (num2 = 0; num2 < num; num2++)
				{
					TournamentResult tournamentResult = new TournamentResult(result.Rows[num2]);
					tournamentResults.results.Add(tournamentResult);
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return tournamentResults;
	}

	/// <summary>
	/// The list is expected to be sorted by cumlativePoints descending. This moves the entry at
	/// playerKey to the first position among entries with equal points, and puts a clone of the
	/// displaced entry at playerKey. Example: points [50,40,40,40] with the player at 3 become
	/// player at 1 and a clone of the old entry 1 at 3. A playerKey of -1 leaves the list
	/// unchanged.
	/// </summary>
	private void orderPlayerInSamePointsGroup(List<TournamentResult> list, int playerKey)
	{
		if (playerKey >= 0 && playerKey <= list.Count)
		{
			TournamentResult tournamentResult = list[playerKey];
			int num = -1;
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].cumlativePoints == tournamentResult.cumlativePoints && num == -1)
				{
					num = i;
					break;
				}
			}
			if (num != -1 && num != playerKey)
			{
				TournamentResult tournamentResult2 = list[num].clone();
				list[num] = tournamentResult;
				list[playerKey] = tournamentResult2;
			}
		}
	}

	/// <summary>
	/// Finds the most recent season and tournament the local player has a tour row for under the
	/// current gender. It then ranks every tournamentPoints row of that tournament by
	/// cumlativePoints. The result maps playerId to a 1-based rank, with the local player placed
	/// first among equal points. Returns null when nothing matches or on a SQLite error.
	/// </summary>
	public virtual Dictionary<string, int> getAllTourPlayersSeeds()
	{
		SQLStatement sQLStatement = null;
		Dictionary<string, int> dictionary = default(Dictionary<string, int>);
		try
		{
			sQLStatement = new SQLStatement();
			int num = 0;
			sQLStatement.sqlConnection = connection;
			// The inner ss query finds the highest tournamentId per season. The jj query is an
			// aggregate without GROUP BY, so it yields one row whose bare columns come from the
			// row with the maximum seasonId, as SQLite defines for MAX.
			sQLStatement.text = "SELECT tp.* , jj.tournamentId as currentTournament, jj.maxSeason  as currentSeason " + "FROM tournamentPoints tp " + "INNER JOIN ( " + "SELECT MAX(t.seasonId) AS maxSeason, t.tournamentId, t.gender " + "FROM tour t  " + "INNER JOIN ( " + "SELECT seasonId, MAX(tournamentId) AS maxtId, gender " + "FROM tour WHERE gender = :gender " + "GROUP BY seasonId " + ") ss ON t.seasonId = ss.seasonId AND t.tournamentId = ss.maxtId  AND t.gender =ss.gender " + ") jj ON ( jj.maxSeason =tp.seasonId  AND jj.tournamentId = tp.tournamentId ) " + "  AND tp.gender = jj.gender " + "ORDER by tp.cumlativePoints desc;";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num2 = ((result.Rows != null) ? result.Rows.Count : 0);
			TournamentResult tournamentResult = null;
			List<TournamentResult> list = null;
			int playerKey = -1;
			dictionary = null;
			if (num2 == 0)
			{
				return null;
			}
			if (num2 > 0)
			{
				list = new List<TournamentResult>();
				dictionary = new Dictionary<string, int>();
				for (num = 0; num < num2; num++)
				{
					tournamentResult = new TournamentResult(result.Rows[num]);
					list.Add(tournamentResult);
					if (tournamentResult.playerId == "user")
					{
						playerKey = list.Count - 1;
					}
				}
				// Ties are resolved before ranks are assigned, so the local player outranks anyone
				// on the same points. Example: A 90, B 70, user 70 gives A 1, user 2, B 3.
				orderPlayerInSamePointsGroup(list, playerKey);
				if (!(list == null))
				{
					for (num = 0; num < list.Count; num++)
					{
						// Ranks are written back into the TournamentResult objects as well, but
						// only the dictionary is returned.
						list[num].rank = num + 1;
						dictionary[list[num].playerId] = list[num].rank;
					}
					return dictionary;
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return dictionary;
	}

	/// <summary>
	/// Returns the cached map if present. Otherwise it loads tournamentPoints rows for the current
	/// tournament and for the one before it. Tournament 1's predecessor is tournament 28 of the
	/// previous season. The map goes from current rank to a list holding the player's current entry
	/// and, when they also appear in the previous tournament, that entry. Example: current user 1,
	/// A 2 with previous A 1, user 2 gives {1:[user now, user prev], 2:[A now, A prev]}.
	/// </summary>
	public virtual Dictionary<int, object> getAllTourPlayersCurrentTourStats()
	{
		SQLStatement sQLStatement = null;
		if (cachedAllPlayersTourStats != null)
		{
			return cachedAllPlayersTourStats;
		}
		try
		{
			sQLStatement = new SQLStatement();
			int num = 0;
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT tp.* , jj.tournamentId as currentTournament, jj.maxSeason  as currentSeason, jj.prevT as previousTournament,  jj.prevS as previousSeason " + "FROM tournamentPoints tp " + "INNER JOIN ( " + "SELECT MAX(t.seasonId) AS maxSeason, t.tournamentId, CASE  t.tournamentId WHEN 1 THEN 28 ELSE  t.tournamentId-1 END AS prevT,  CASE  t.tournamentId WHEN 1 THEN MAX(t.seasonId)-1 ELSE MAX(t.seasonId) END AS prevS, t.gender " + "FROM tour t  " + "INNER JOIN ( " + "SELECT seasonId, MAX(tournamentId) AS maxtId, gender " + "FROM tour WHERE gender = :gender " + "GROUP BY seasonId " + ") ss ON t.seasonId = ss.seasonId AND t.tournamentId = ss.maxtId  AND t.gender =ss.gender " + ") jj ON (( jj.maxSeason =tp.seasonId  AND jj.tournamentId = tp.tournamentId ) " + " OR  ( jj.prevS =tp.seasonId  AND jj.prevT = tp.tournamentId )) AND tp.gender = jj.gender " + "ORDER by tp.cumlativePoints desc;";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num2 = ((result.Rows != null) ? result.Rows.Count : 0);
			TournamentResult tournamentResult = null;
			List<TournamentResult> list = null;
			List<TournamentResult> list2 = null;
			List<TournamentResult> list3 = null;
			int playerKey = -1;
			int playerKey2 = -1;
			int num3 = -1;
			int num4 = -1;
			if (num2 == 0)
			{
				// Returning here leaves the cache null, so the next call queries again.
				return null;
			}
			if (num2 > 0)
			{
				list3 = new List<TournamentResult>();
				for (num = 0; num < num2; num++)
				{
					tournamentResult = new TournamentResult(result.Rows[num]);
					if (num == 0)
					{
						// jj is a single aggregate row, so every result row carries the same
						// previousSeason and previousTournament. Reading them from row 0 is
						// enough.
						num3 = Convert.ToInt32(result.Rows[num]["previousSeason"]);
						num4 = Convert.ToInt32(result.Rows[num]["previousTournament"]);
					}
					// Rows of the previous tournament go to list2. All others, which are the
					// current tournament, go to list3.
					if (tournamentResult.seasonId == num3 && tournamentResult.tournamentId == num4)
					{
						if (list2 == null)
						{
							list2 = new List<TournamentResult>();
						}
						list2.Add(tournamentResult);
						if (tournamentResult.playerId == "user")
						{
							playerKey2 = list2.Count - 1;
						}
					}
					else
					{
						list3.Add(tournamentResult);
						if (tournamentResult.playerId == "user")
						{
							playerKey = list3.Count - 1;
						}
					}
				}
				orderPlayerInSamePointsGroup(list3, playerKey);
			}
			// Called outside the block above. When list2 is null, playerKey2 is still -1, so the
			// method does nothing.
			orderPlayerInSamePointsGroup(list2, playerKey2);
			cachedAllPlayersTourStats = new Dictionary<int, object>();
			Dictionary<string, int> dictionary = new Dictionary<string, int>();
			if (list3 != null)
			{
				for (num = 0; num < list3.Count; num++)
				{
					// Current ranks are positions in the tie-adjusted list, and they become the
					// keys of the cache.
					list3[num].rank = num + 1;
					dictionary[list3[num].playerId] = num + 1;
					list = new List<TournamentResult>();
					list.Add(list3[num]);
					cachedAllPlayersTourStats[num + 1] = list;
				}
			}
			if (list2 != null)
			{
				for (num = 0; num < list2.Count; num++)
				{
					try
					{
						// The previous-tournament rank is written onto the entry, so the second
						// element of each list carries the player's rank last tournament.
						list2[num].rank = num + 1;
						// Looks up the player's current rank. Players in the previous tournament
						// but not the current one throw here and are skipped by the empty catch.
						object obj = cachedAllPlayersTourStats[dictionary[list2[num].playerId]];
						list = (List<TournamentResult>)((!(obj is List<TournamentResult>)) ? RuntimeServices.Coerce(obj, typeof(List<TournamentResult>)) : obj);
						list.Add(list2[num]);
					}
					catch (Exception)
					{
					}
				}
			}
			dictionary.Clear();
			dictionary = null;
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		// null if the query failed before the cache was built. Otherwise the same dictionary
		// instance is returned on every later call until clearTourCachedStats.
		return cachedAllPlayersTourStats;
	}

	/// <summary>
	/// Returns the local player's own tour rows for the current and previous tournament, newest
	/// first. The result is cached. When no rows exist the cache stays null and the next call
	/// queries again.
	/// </summary>
	public virtual List<TournamentResult> getPlayerCurrentTourStats()
	{
		SQLStatement sQLStatement = null;
		if (cachedPlayerTourStats != null)
		{
			return cachedPlayerTourStats;
		}
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT tp.* , jj.prevS, jj.prevT " + "FROM tour tp " + "INNER JOIN ( " + "SELECT MAX(t.seasonId) AS maxSeason, t.tournamentId, CASE  t.tournamentId WHEN 1 THEN 28 ELSE  t.tournamentId-1 END AS prevT,  CASE  t.tournamentId WHEN 1 THEN MAX(t.seasonId)-1 ELSE MAX(t.seasonId) END AS prevS, t.gender " + "FROM tour t  " + "INNER JOIN ( " + "SELECT seasonId, MAX(tournamentId) AS maxtId, gender " + "FROM tour WHERE gender = :gender " + "GROUP BY seasonId " + ") ss ON t.seasonId = ss.seasonId AND t.tournamentId = ss.maxtId  AND t.gender =ss.gender " + ") jj ON (( jj.maxSeason =tp.seasonId  AND jj.tournamentId = tp.tournamentId ) " + " OR  ( jj.prevS =tp.seasonId  AND jj.prevT = tp.tournamentId )) AND tp.gender = jj.gender " + "ORDER by tp.seasonId desc, tp.tournamentId desc;";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num > 0)
			{
				cachedPlayerTourStats = new List<TournamentResult>();
				for (int i = 0; i < num; i++)
				{
					cachedPlayerTourStats.Add(new TournamentResult(result.Rows[i]));
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return cachedPlayerTourStats;
	}

	/// <summary>
	/// Returns the local player's tour rows for the latest stored season and the season before it.
	/// Key 0 holds the latest season and key 1 the earlier one, or null when it has no rows. The
	/// whole dictionary is null when there are no rows or on a SQLite error.
	/// </summary>
	public virtual Dictionary<int, object> getPlayerLastTwoSeasonsStats()
	{
		SQLStatement sQLStatement = null;
		Dictionary<int, object> dictionary = default(Dictionary<int, object>);
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			// The t2 subquery is an aggregate without GROUP BY, so it is a single row holding the
			// latest season. Rows come back season descending, then tournament ascending.
			sQLStatement.text = "select * from tour t1 INNER JOIN" + " (select max(seasonId)  as maxSeason, gender from tour where gender=:gender ) t2 " + " ON ( t2.maxSeason=t1.seasonId OR t2.maxSeason-1=t1.seasonId  ) AND t1.gender=t2.gender " + "ORDER by t1.seasonId DESC, t1.tournamentId;";
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			if (num > 0)
			{
				dictionary = new Dictionary<int, object>();
				TournamentResult tournamentResult = null;
				int num2 = -1;
				List<TournamentResult> list = new List<TournamentResult>();
				List<TournamentResult> list2 = null;
				for (int i = 0; i < num; i++)
				{
					tournamentResult = new TournamentResult(result.Rows[i]);
					if (num2 == -1)
					{
						// Rows are ordered by season descending, so the first row fixes the latest
						// season and every other row belongs to the one before.
						num2 = tournamentResult.seasonId;
					}
					if (num2 == tournamentResult.seasonId)
					{
						list.Add(tournamentResult);
						continue;
					}
					if (list2 == null)
					{
						list2 = new List<TournamentResult>();
					}
					list2.Add(tournamentResult);
				}
				dictionary[0] = list;
				dictionary[1] = list2;
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		return dictionary;
	}

	/// <summary>
	/// Records a player's round and seed for a tournament under the account's gender. The account's
	/// own id is stored as "user". SQLite REPLACE deletes the old row first, so columns not listed
	/// here, such as points, cumlativePoints and rank, take their defaults. int.Parse throws on a
	/// non-numeric tournamentId, and that exception is not caught here.
	/// </summary>
	public virtual void updatePlayerTournamentRound(int seasonId, string tournamentId, string playerId, int round, int seedId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "INSERT OR REPLACE INTO tournamentPoints " + "( seasonId, tournamentId, gender, playerId, round, seedId ) VALUES " + "( :seasonId, :tournamentId, :gender, :playerId, :round, :seedId )";
			sQLStatement.parameters[":seasonId"] = seasonId;
			sQLStatement.parameters[":tournamentId"] = int.Parse(tournamentId);
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":playerId"] = ((!(playerAccount.playerId == playerId)) ? playerId : "user");
			sQLStatement.parameters[":round"] = round;
			sQLStatement.parameters[":seedId"] = seedId;
			sQLStatement.execute();
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Recomputes cumulative points for every player of one tournament, ranks the local player and
	/// stores the result through storeTournamentResults. Each player's total becomes their
	/// cumulative after the previous tournament, plus this tournament's points, minus what they
	/// scored in the same tournament a season earlier. Stored rows are used first, falling back to
	/// PlayerConfig values from opponentsArray.
	/// </summary>
	public virtual TournamentResults updateCumalativeTournamentPoints(int seasonId, int tournamentId, Dictionary<TourProgress.Round, int> tourPoints, Array opponentsArray, TournamentResult playerCurrentTournamentPoints)
	{
		SQLStatement sQLStatement = null;
		List<TournamentResult>list = default(List<TournamentResult>);
		Dictionary<string, int> dictionary = default(Dictionary<string, int>);
		Dictionary<string, int> dictionary2 = default(Dictionary<string, int>);
		int num = 0;
		int num2 = 0;
		TournamentResult tournamentResult = null;
		// Tournament 1 follows tournament 28 of the previous season, and any later tournament
		// follows tournamentId-1 of the same season. For tournamentId 0 or below both stay 0.
		if (tournamentId == 1)
		{
			num = seasonId - 1;
			num2 = 28;
		}
		else if (tournamentId >= 2)
		{
			num = seasonId;
			num2 = tournamentId - 1;
		}
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			// Loads three sets of rows in one query: the previous tournament, the same tournament
			// last season and the current tournament.
			sQLStatement.text = "select * from tournamentPoints " + "where ( seasonId = :seasonId1 AND gender = :gender1 AND tournamentId= :tournamentId1 ) " + "OR ( seasonId = :seasonId2 AND gender = :gender2 AND tournamentId= :tournamentId2 ) " + "OR ( seasonId = :seasonId3 AND gender = :gender3 AND tournamentId= :tournamentId3 )";
			sQLStatement.parameters[":seasonId1"] = num;
			sQLStatement.parameters[":tournamentId1"] = num2;
			sQLStatement.parameters[":gender1"] = playerAccount.playerGender;
			sQLStatement.parameters[":seasonId2"] = seasonId - 1;
			sQLStatement.parameters[":tournamentId2"] = tournamentId;
			sQLStatement.parameters[":gender2"] = playerAccount.playerGender;
			sQLStatement.parameters[":seasonId3"] = seasonId;
			sQLStatement.parameters[":tournamentId3"] = tournamentId;
			sQLStatement.parameters[":gender3"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			list = new List<TournamentResult>();
			int num5 = ((result.Rows != null) ? result.Rows.Count : 0);
			dictionary = new Dictionary<string, int>();
			dictionary2 = new Dictionary<string, int>();
			if (num5 > 0)
			{
				int num6 = 0;
				for (num6 = 0; num6 < num5; num6++)
				{
					TournamentResult tournamentResult2 = new TournamentResult(result.Rows[num6]);
					// Indexes every row by "season_tournament_player". The primary key makes each
					// key unique within one gender, so Add does not see duplicates here.
					dictionary.Add(getInternalPosKey(tournamentResult2.seasonId, tournamentResult2.tournamentId, tournamentResult2.playerId), num6);
					// Only the key set of this map is used, as the list of distinct playerIds to
					// process.
					dictionary2[tournamentResult2.playerId] = num6;
					list.Add(tournamentResult2);
				}
			}
			string text = string.Empty;
			PlayerConfig playerConfig = null;
			Dictionary<string, PlayerConfig> dictionary3 = null;
			try
			{
				// Probe only. If the local player has a row for this tournament last season,
				// opponent configs are not consulted. Otherwise the lookup throws and the catch
				// builds a uniqueName-to-PlayerConfig map used as a fallback.
				TournamentResult previousSeasonResult = list[dictionary[getInternalPosKey(seasonId - 1, tournamentId, "user")]];
				dictionary3 = null;
			}
			catch (Exception)
			{
				dictionary3 = new Dictionary<string, PlayerConfig>();
				for (int i = 0; i < opponentsArray.length; i++)
				{
					object obj = opponentsArray[i];
					playerConfig = (PlayerConfig)((!(obj is PlayerConfig)) ? RuntimeServices.Coerce(obj, typeof(PlayerConfig)) : obj);
					dictionary3.Add(playerConfig.uniqueName, playerConfig);
				}
			}
			playerConfig = null;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(dictionary2.Keys);
			while (enumerator.MoveNext())
			{
				object current = enumerator.Current;
				text = (!(current is string)) ? ((string)RuntimeServices.Coerce(current, typeof(string))) : ((string)current);
				TournamentResult tournamentResult3;
				try
				{
					// Players without a row in the current tournament are skipped.
					tournamentResult3 = list[dictionary[getInternalPosKey(seasonId, tournamentId, text)]];
					UnityRuntimeServices.Update(enumerator, text);
				}
				catch (Exception)
				{
					continue;
				}
				uint num7 = 0u;
				// The local player's points come from playerCurrentTournamentPoints. Everyone
				// else's are looked up in tourPoints by the round they reached.
				int num8 = ((!(tournamentResult3.playerId == "user")) ? tourPoints[TourProgress.intToRound(tournamentResult3.round)] : playerCurrentTournamentPoints.points);
				int num9 = 0;
				if (dictionary3 != null && tournamentResult3.playerId != "user")
				{
					// The opponent config is found by matching playerId against
					// PlayerConfig.uniqueName.
					playerConfig = dictionary3[text];
					UnityRuntimeServices.Update(enumerator, text);
				}
				else
				{
					playerConfig = null;
				}
				try
				{
					// Cumulative points after the previous tournament, taken from the stored row
					// or else from the opponent config. When neither exists it stays 0.
					num9 = list[dictionary[getInternalPosKey(num, num2, text)]].cumlativePoints;
					UnityRuntimeServices.Update(enumerator, text);
				}
				catch (Exception)
				{
					if (playerConfig != null)
					{
						num9 = playerConfig.cumulativePoints;
					}
				}
				int num10 = 0;
				try
				{
					num10 = list[dictionary[getInternalPosKey(seasonId - 1, tournamentId, text)]].points;
					UnityRuntimeServices.Update(enumerator, text);
				}
				catch (Exception)
				{
					if (playerConfig != null)
					{
						// previousSeasonTournamentPoints is indexed from zero, so tournament n
						// reads element n-1.
						num10 = playerConfig.previousSeasonTournamentPoints[tournamentId - 1];
					}
				}
				// Example: previous cumulative 1000, this tournament 250, same tournament last
				// season 180 gives 1000 + 250 - 180 = 1070.
				num7 = (uint)(num9 + num8 - num10);
				// The TournamentResult in list is updated in place, so the later loop and the
				// stored results see the new values.
				tournamentResult3.seasonId = seasonId;
				tournamentResult3.tournamentId = tournamentId;
				tournamentResult3.points = num8;
				tournamentResult3.cumlativePoints = (int)num7;
				if (tournamentResult3.playerId == "user")
				{
					tournamentResult = list[dictionary[getInternalPosKey(seasonId, tournamentId, text)]];
					UnityRuntimeServices.Update(enumerator, text);
				}
			}
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
		TournamentResults tournamentResults = new TournamentResults();
		tournamentResults.playerId = playerAccount.playerId;
		tournamentResults.matchId = tournamentId;
		tournamentResults.seasonId = seasonId;
		tournamentResults.tourId = ((!playerAccount.female) ? "mensTour" : "womensTour");
		tournamentResults.results = new Array();
		// Rank starts at 1 and goes up by one for every player with strictly more cumulative
		// points. Ties do not push the local player down. Example: user 900 against 1000, 900 and
		// 800 gives rank 2.
		tournamentResult.rank = 1;
		tournamentResults.results.Add(tournamentResult);
		string text2 = string.Empty;
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(dictionary2.Keys);
		while (enumerator2.MoveNext())
		{
			object current2 = enumerator2.Current;
			text2 = ((!(current2 is string)) ? ((string)RuntimeServices.Coerce(current2, typeof(string))) : ((string)current2));
			TournamentResult tournamentResult4;
			try
			{
				tournamentResult4 = list[dictionary[getInternalPosKey(seasonId, tournamentId, text2)]];
				UnityRuntimeServices.Update(enumerator2, text2);
			}
			catch (Exception)
			{
				continue;
			}
			if (tournamentResult4.cumlativePoints > tournamentResult.cumlativePoints)
			{
				tournamentResult.rank++;
			}
			// The local player was added first, so the other players follow in key order after it.
			if (tournamentResult4.playerId != "user")
			{
				tournamentResults.results.Add(tournamentResult4);
			}
		}
		List<TournamentResults> list2 = new List<TournamentResults>();
		list2.Add(tournamentResults);
		// The return value of storeTournamentResults is not used. This method returns the group it
		// built.
		storeTournamentResults(list2);
		return tournamentResults;
	}

	/// <summary>
	/// True only when the query returns exactly three rows: round 6 in tournaments 3, 14 and 17 of
	/// the season under the account's gender. The tour key allows at most one row per tournament,
	/// so all three must be present. Returns false on error.
	/// </summary>
	public virtual bool hasWonPrevious4GrandSlamMatches(int seasonId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "SELECT * FROM tour WHERE seasonId = :seasonId AND gender = :gender AND round = 6 " + "AND ( tournamentId = 3 OR tournamentId = 14 OR  tournamentId = 17 )";
			sQLStatement.parameters[":seasonId"] = seasonId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.execute();
			DataTable result = sQLStatement.getResult();
			int num = ((result.Rows != null) ? result.Rows.Count : 0);
			return num == 3;
		}
		catch (Exception ex)
		{
			Debug.LogError(ex);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
			sQLStatement = null;
		}
		return false;
	}

	/// <summary>
	/// Example: season 5, tournament 12, player "user" gives "5_12_user".
	/// updateCumalativeTournamentPoints builds every lookup key with this format.
	/// </summary>
	private string getInternalPosKey(int seasonId, int tournamentId, string playerId)
	{
		return string.Format("{0}_{1}_{2}", seasonId, tournamentId, playerId);
	}

	/// <summary>
	/// Matches rows by seedId rather than playerId, so every row with that seed in the tournament
	/// under the current gender is updated. Only SQLite errors are caught.
	/// </summary>
	public virtual void updateTournamentPoints(int seasonId, int tournamentId, int tourPoints, uint cumlativePoints, int seedId)
	{
		SQLStatement sQLStatement = null;
		try
		{
			sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = connection;
			sQLStatement.text = "UPDATE tournamentPoints " + "SET points = :points, cumlativePoints = :cumlativePoints where gender=:gender AND tournamentId=:tournamentId AND  seasonId=:seasonId AND seedId=:seedId";
			sQLStatement.parameters[":seasonId"] = seasonId;
			sQLStatement.parameters[":tournamentId"] = tournamentId;
			sQLStatement.parameters[":gender"] = playerAccount.playerGender;
			sQLStatement.parameters[":points"] = tourPoints;
			sQLStatement.parameters[":cumlativePoints"] = cumlativePoints;
			sQLStatement.parameters[":seedId"] = seedId;
			sQLStatement.execute();
		}
		catch (SqliteException message)
		{
			Debug.LogError(message);
		}
		finally
		{
			sQLStatement.sqlConnection.close();
		}
	}

	/// <summary>
	/// Creates all tables with a dedicated connection. IF NOT EXISTS makes repeated construction
	/// harmless. Any failure is logged and construction still completes.
	/// </summary>
	private void init(AccountStore accountStore)
	{
		this.accountStore = accountStore;
		try
		{
			// Stored so that the connection property can reopen the same file for every later
			// query.
			database = RuntimeServices.op_Addition(STCommon.connectionString, "progress.db");
			SQLConnection sQLConnection = new SQLConnection();
			sQLConnection.open(database);
			SQLStatement sQLStatement = new SQLStatement();
			sQLStatement.sqlConnection = sQLConnection;
			sQLStatement.text = createScriptTour;
			sQLStatement.execute();
			sQLStatement.text = createScriptPractice;
			sQLStatement.execute();
			sQLStatement.text = createScriptLive;
			sQLStatement.execute();
			sQLStatement.text = createScriptTournamentPoints;
			sQLStatement.execute();
            sQLStatement.text = createScriptTourRecord;
            sQLStatement.execute();
			sQLStatement.sqlConnection.close();
		}
		catch (Exception message)
		{
			Debug.LogError(message);
		}
	}

	/// <summary>
	/// Empties every table in turn. flushTourProgress deletes tour a second time and is the step
	/// that clears the in-memory caches.
	/// </summary>
	public virtual void flush()
	{
		flushTournamentProgress();
		flushTourProgress();
		flushPracticeProgress();
		flushLiveProgress();
        flushTourRecord();
	}

	/// <summary>
	/// Deletes tour and tournamentPoints but leaves the caches as they are. Exceptions from either
	/// DELETE propagate.
	/// </summary>
	public virtual void flushTournamentProgress()
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM tour";
		sQLStatement.execute();
		// Each read of connection opens a new SQLConnection, so the second DELETE runs on a
		// different connection than the first.
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM tournamentPoints";
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement.sqlConnection = null;
	}

	public virtual void flushTourProgress()
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM tour";
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement.sqlConnection = null;
		// Cleared after the delete, so cached stats cannot outlive the rows they came from.
		clearTourCachedStats();
	}

    /// <summary>
    /// Every exception, including a missing tourRecord table, is swallowed, so flush continues past
    /// this step.
    /// </summary>
    public virtual void flushTourRecord()
    {
        try
        {
            SQLStatement sQLStatement = new SQLStatement();
            sQLStatement.sqlConnection = connection;
            sQLStatement.text = "DELETE FROM tourRecord";
            sQLStatement.execute();
        }
        catch (Exception)
        {
        }
    }

	/// <summary>
	/// Deletes every practice row, including those still pending sync. Exceptions propagate.
	/// </summary>
	public virtual void flushPracticeProgress()
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM practice";
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement.sqlConnection = null;
	}

	/// <summary>
	/// Deletes every live row, including seen and pending flags. Exceptions propagate.
	/// </summary>
	public virtual void flushLiveProgress()
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM live";
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement.sqlConnection = null;
	}

	/// <summary>
	/// Clears the lists and dictionaries in place before dropping them, so any caller still holding
	/// a previously returned cache sees it empty.
	/// </summary>
	public virtual void clearTourCachedStats()
	{
		if (cachedPlayerTourStats != null)
		{
			cachedPlayerTourStats.Clear();
			cachedPlayerTourStats = null;
		}
		if (cachedAllPlayersTourStats != null)
		{
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(cachedAllPlayersTourStats.Keys);
			while (enumerator.MoveNext())
			{
				int num = RuntimeServices.UnboxInt32(enumerator.Current);
				object obj = cachedAllPlayersTourStats[num];
				List<TournamentResult> list = (List<TournamentResult>)((!(obj is List<TournamentResult>)) ? RuntimeServices.Coerce(obj, typeof(List<TournamentResult>)) : obj);
				UnityRuntimeServices.Update(enumerator, num);
				list.Clear();
				list = null;
			}
			cachedAllPlayersTourStats.Clear();
			cachedAllPlayersTourStats = null;
		}
	}

	/// <summary>
	/// Keeps the current and previous season for the current gender. Example: currentSeasonId 10
	/// deletes seasons 8 and below and keeps 9 and 10. The cached stats are not cleared.
	/// </summary>
	public virtual void flushOldSeasonsStats(int currentSeasonId)
	{
		SQLStatement sQLStatement = new SQLStatement();
		sQLStatement.sqlConnection = connection;
		sQLStatement.text = "DELETE FROM tour where seasonId <= :seasonId AND gender = :gender";
		sQLStatement.parameters[":seasonId"] = currentSeasonId - 2;
		sQLStatement.parameters[":gender"] = playerAccount.playerGender;
		sQLStatement.execute();
		sQLStatement.text = "DELETE FROM tournamentPoints where seasonId <= :seasonId AND gender = :gender";
		sQLStatement.parameters[":seasonId"] = currentSeasonId - 2;
		sQLStatement.parameters[":gender"] = playerAccount.playerGender;
		sQLStatement.execute();
		sQLStatement.sqlConnection.close();
		sQLStatement.sqlConnection = null;
	}

	/// <summary>
	/// Every read opens a new connection to database, and the reader must close it. Reading the
	/// property twice yields two separate connections.
	/// </summary>
	public virtual SQLConnection connection
	{
		get
		{
			SQLConnection sQLConnection = new SQLConnection();
			sQLConnection.open(database);
			return sQLConnection;
		}
	}

	/// <summary>
	/// Runs on the caller's statement and connection. If selecting seasonId from tour raises a
	/// SqliteException, the tour table is dropped. It is not recreated here.
	/// </summary>
	public virtual void dropTourTables(SQLStatement statement)
	{
		try
		{
			statement.text = "select seasonId from tour;";
			statement.execute();
		}
		catch (SqliteException)
		{
			statement.text = "DROP TABLE IF EXISTS tour;";
			statement.execute();
		}
	}
}
