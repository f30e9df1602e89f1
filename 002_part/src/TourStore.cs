/*
 * Loads tour data from a gender-specific JSON file into an in-memory cache, fetches that file
 * through the tour service when it is missing or older than the refresh period, and keeps tour
 * draw status in a local SQLite database. The constructor creates the tables on a short-lived
 * connection. Later queries use the lazily opened connection property. retrieveTours fills
 * tourCache, tourPlayers and rankToPlayer together, most readers call it when their data is null,
 * and clearCache resets all three so the next read reloads. A download finishes in one of three
 * callbacks, which clear the in-flight flag and dispatch the store's own signals.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class TourStore {
	/// <summary>
	/// Dispatched with the reloaded tourCache after a successful fetch; the next two signals carry
	/// no payload and fire when the service reports no change or a failure.
	/// </summary>
	public Signal1 toursDownloadCompleted = new Signal1(typeof(List<Tour>));
	public Signal0 toursNotChanged = new Signal0();
	public Signal0 toursDownloadFailed = new Signal0();

	/// <summary>
	/// The composite key lets men's and women's tours share a matchId; IF NOT EXISTS keeps existing
	/// rows when init runs again.
	/// </summary>
	static public string createScriptTours = "CREATE TABLE IF NOT EXISTS tours ( " +
		"gender TEXT, " +
    	"matchId INTEGER, " +
		"title TEXT, " +
		"description TEXT, " +
		"titleWord1Colour TEXT, " +
		"titleWord2Colour TEXT, " +
		"tokens TEXT, " +
		"trophiesWinner TEXT, " +
		"trophiesRunnerUp TEXT, " +
        "venueSurface TEXT," +
        "venueAssetBundle TEXT," +
        "venueTileImage TEXT," +
        "venueCrowd BOOLEAN, " +
        "venueFrench BOOLEAN, " +
		"venueAmbient TEXT, " +
        "venueUmpire BOOLEAN, " +
        "venueNetShadow BOOLEAN, " +
        "venueShadow BOOLEAN, " +
		"venueOfficials TEXT, " +
		"venueBackboard TEXT, " +
		"venueCourtSurface TEXT, " +
		"venueCourtSurround TEXT, " +
		"venueSurfaceTexture TEXT, " +
		"venueCourtType TEXT, " +
		"venueLinesLogo TEXT, " +
		"venueScuffMarks TEXT, " +
		"menuBackground TEXT, " +
        "numberOfSets INTEGER, " +
        "PRIMARY KEY ( gender, matchId ) )";
		
	/// <summary>
	/// Keyed by gender and seed, so a gender holds at most one row per seed.
	/// </summary>
	static public string createScriptTourPlayers = "CREATE TABLE IF NOT EXISTS tourPlayers ( " +
		"gender TEXT, " +
		"matchId TEXT, " +
		"playerId  TEXT, " +
        "seed INTEGER, " +
		"tournamentPoints INTEGER, " +
		"PRIMARY KEY ( gender, seed) )";

	static public string createScriptTourPoints = "CREATE TABLE IF NOT EXISTS tourPoints ( " +
		"winner INTEGER, " +
		"runnerUp INTEGER, " +
		"semiFinal INTEGER, " +
		"quarterFinal INTEGER, " +
		"round3 INTEGER, " +
		"round2 INTEGER, " +
		"round INTEGER, " +
		"gender TEXT, " +
		"matchId TEXT ," +
		"PRIMARY KEY ( gender, matchId ) )";

	/// <summary>
	/// Keyed by tourId and gender; storeDrawStatus relies on this key so INSERT OR REPLACE
	/// overwrites the previous draw for the same tour and gender.
	/// </summary>
	static public string createDrawStatus = "CREATE TABLE  IF NOT EXISTS tourDraws ( " +
		"tourId TEXT, " +
		"gender TEXT, " +
		"drawStatus TEXT, " +
        "playerRound1Position INTEGER, " +
		"isPlayerInUpperHalf BOOLEAN, " +
		"PRIMARY KEY ( tourId, gender ) )";

	/// <summary>
	/// Refresh interval, 60*60*24 = 86400, added to the stored last-download value in
	/// isTournamentDownloadExpires.
	/// </summary>
	private int toursDbUpdatePeriod = 60 * 60 * 24;		
	/// <summary>
	/// Blocks a second fetch while one is in flight; each of the three completion callbacks sets it
	/// back to false.
	/// </summary>
	private bool toursDownloading = false;

	private AccountStore accountStore;
	private EventsStore eventsStore;
	private TourService tourService;
	private StoreManager storeManager;
	/// <summary>
	/// Null means not loaded yet; readers treat null as "call retrieveTours first".
	/// </summary>
	private List<Tour> tourCache;

	private string databasePath;
	private SQLConnection _connection;

	private string _jsonFileName;

	/// <summary>
	/// Players parsed from the JSON file, keyed by uniqueName; the cloned fill-in players created
	/// in retrieveTours are not added here.
	/// </summary>
	private Dictionary<string, PlayerConfig> tourPlayers;
	/// <summary>
	/// The JSON seedAttributes array; entry seed-1 holds the gameplay traits copied onto the player
	/// with that seed.
	/// </summary>
	private JSONArray	rankToPlayer;

	public TourStore(AccountStore accountStore, EventsStore eventsStore, StoreManager storeManager){
		init(accountStore, eventsStore, storeManager);
	}

	/// <summary>
	/// Derives the path from the account gender on first read; clearCache nulls it so a later read
	/// picks the file for the current gender.
	/// </summary>
	public virtual string jsonFileName {
		get{
			if (string.IsNullOrEmpty (_jsonFileName)) {
				setJsonFileName (playerAccount.playerGender == "female");
			}
			return _jsonFileName;
		}
	}

	/// <summary>
	/// downloadToursIfDue also calls this before fetching, so the path the download writes matches
	/// the path later read.
	/// </summary>
	public virtual string setJsonFileName(bool isFemale){
		_jsonFileName = STCommon.connectionString + ( isFemale ? "womensTour.json" : "mensTour.json");
		return _jsonFileName;
	}

	/// <summary>
	/// Loads tours on demand; if the file is missing, retrieveTours starts a download and leaves
	/// the cache null, so this returns null. Matching is by matchId, first hit wins.
	/// </summary>
	private Tour getCachedTour(int seasonId, string id){
		if (tourCache == null) {
			retrieveTours ();
			if (tourCache == null) {
				return null;
			}
		}
		return tourCache.Find (delegate (Tour tour) {
			return tour.matchId == id;
		});
	}

	private PlayerAccount playerAccount
	{
		get {
			return accountStore.playerAccount;
		}
	}

	/// <summary>
	/// Drops everything cached and rereads the file; callers get the reloaded tours from
	/// retrieveTours or tourCache, not from this return value.
	/// </summary>
	public virtual List<Tour> updateToursCache(){
		clearCache ();
		retrieveTours ();
		return null;
	}

	/// <summary>
	/// Applies server seeds, then copies traits by seed: a player given seed 5 receives
	/// rankToPlayer[4]. Needs tourPlayers and rankToPlayer loaded, as retrieveTours does just
	/// before calling it.
	/// </summary>
	public virtual void updateOpponentCharacteristicsBySeed(){

		if (tourService == null)
			tourService = storeManager.tourService;
		
		Dictionary<string,int> playerBySeeds = tourService.getUpdatedPlayerSeeds ();


		string key = null;
		int seed = 0;
		foreach (string id_key in tourPlayers.Keys) {
			key = id_key;
			if(playerBySeeds != null ){
				// A player absent from the server map throws here; the catch leaves that player's
				// current seed in place.
				try{
					tourPlayers[key].seed = playerBySeeds[key];
				}
				catch(Exception){
				}
			}

			seed = tourPlayers[key].seed;

			tourPlayers [key].copyGamePlayConfigs ( (JSONClass)rankToPlayer [seed - 1]);
				
		}
	}

	/// <summary>
	/// Undoes updateOpponentCharacteristicsBySeed using the shared player list of the first tour;
	/// flush calls it before clearing draws.
	/// </summary>
	public virtual void revertOpponentCharacteristicsToOriginal(){

		if (rankToPlayer == null || tourPlayers == null)
			return;

		int i = 0;
		PlayerConfig player = null;
		// Seeds are reset to file order, so the first tour's player at index i gets seed i+1 and
		// the traits at index i. Each player in the list, cloned ones included, is updated
		// directly.
		for (i = 0; i < tourCache [0].players.Count; i++) {
			player = tourCache [0].players [i] as PlayerConfig;
			player.seed = i+1;
			player.copyGamePlayConfigs ( (JSONClass)rankToPlayer [i]);
		}
	}

	/**
	 * Retrieves all tours and sets the tourCache.
	 * @return the tours retrieved
	 */ 
	public virtual List<Tour> retrieveTours() {
		if (tourCache != null) {
			return tourCache;
		}

		// With no file, a download is started and null returned; data arrives later through
		// toursDownloadCompleted, which fires after toursUpdated reloads the cache.
		if(!jsonFileExists()){
			downloadToursIfDue ();
			return null;
		}

		StreamReader reader = new StreamReader (jsonFileName);
		string text = reader.ReadToEnd ();
		reader.Close();

		reader = null;

		JSONClass json = (JSONClass)JSON.Parse(text);

		Array players = new Array();
		JSONArray playersJson = json["players"].AsArray;
		JSONClass playerJson = null;
		JSONClass tournamentJson = null;

		tourPlayers = new Dictionary<string, PlayerConfig> ();
		rankToPlayer = json ["seedAttributes"].AsArray;

		PlayerConfig currentPlayer = null;
		// Seeds 1 to 63 start free; each parsed player removes its own seed so the clones below
		// take whatever is left.
		List<int> unusedSeeds = new List<int> ();

		for(int i=1; i < 64; i++){
			unusedSeeds.Add (i);
		}

		// Seeds follow file order from 1; a player whose parseJSON throws is logged and skipped
		// before its seed is taken. A duplicate uniqueName overwrites the dictionary entry but
		// both stay in the players array.
		int seed = 1;
		foreach(JSONClass cur in playersJson){
			playerJson = cur;
			try{
				currentPlayer = PlayerConfig.parseJSON(playerJson);
				currentPlayer.id = (string)playerJson["uniqueName"];
				currentPlayer.seed = seed++;
				tourPlayers[currentPlayer.id] = currentPlayer;
				players.Add(currentPlayer);
				unusedSeeds.Remove (currentPlayer.seed);

			} catch(Exception exception) {
				Debug.LogError(exception);
			}
		} 

		PlayerConfig copyPlayer = null;
		string copyName = null;
		// Pads the field to 63 by cloning the last player; needs at least one parsed player.
		// Example: 60 parsed gives clones New60, New61, New62 with seeds 61, 62, 63 and traits
		// from rankToPlayer[60..62].
		while (players.Count < 63) {
			currentPlayer = players [players.Count - 1] as PlayerConfig;
			copyPlayer = currentPlayer.clone () as PlayerConfig;
			copyName = "New" + players.Count.ToString();
			copyPlayer.id = copyName;
			copyPlayer.shortName = copyName; 
			copyPlayer.fullName = copyName;
			copyPlayer.seed = unusedSeeds [0];
			copyPlayer.copyGamePlayConfigs ( (JSONClass)rankToPlayer [copyPlayer.seed - 1]);
			unusedSeeds.RemoveAt (0);
			players.Add (copyPlayer);

		}

		// Keeps only the first 63 when the file lists more.
		while (players.Count > 63) {
			players.RemoveAt (players.Count - 1);
		} 

		JSONArray tournamentsJson = json["tournaments"].AsArray;

		tourCache = new List<Tour>();
		Tour tour = null;
		// Every tour receives the same players Array, so a change to one player shows through each
		// tour; other methods therefore read tourCache[0].players.
		foreach(JSONClass cur in tournamentsJson){
			tournamentJson = cur;
			tour = Tour.parseJSON(tournamentJson);
			tourCache.Add(tour);
			tour.players = players;
		}

		// Runs after parsing so server seeds override the file-order seeds assigned above.
		updateOpponentCharacteristicsBySeed ();

		// Releases the parsed JSON and file text after a full load.
		GC.Collect ();
		Resources.UnloadUnusedAssets ();

		return tourCache;
	}

	/**
	 * Retrieves the Tournament from the cache.
	 * @param id The id of the tournament to retrieve
	 * @return the tournament played determined by the id
	 */ 
	public virtual Tour retrieveTour(int seasonId, string tourId) {
		// The Tour is the shared cached object, so seasonId reflects the most recent call.
		Tour tournament = getCachedTour(seasonId, tourId);
		if (tournament != null) {
			tournament.seasonId = seasonId;
			return tournament;
		}

		return null;
	}

	public virtual TourPoints retrieveTourPoints(int seasonId, string tourId) {
		Tour tournament = getCachedTour(seasonId, tourId);
		if (tournament != null) {
			return tournament.points;
		}

		return null;
	}

    /// <summary>
    /// Returns false when not logged in. Example: a stored value of 1000 counts as expired once the
    /// current timestamp exceeds 1000 + 86400 = 87400.
    /// </summary>
    public virtual Boolean isTournamentDownloadExpires() {
        if (storeManager.accountStore.isLoggedIn() != null) {
			string key = playerAccount.playerGender == "female" ? "womenToursDownloaded" : "menToursDownloaded";

            uint lastDownloaded = (uint)storeManager.settingsStore.retrieve(key);
            uint now = timestamp.forDate(DateTime.UtcNow);
            return (int)now > (lastDownloaded + toursDbUpdatePeriod);
        }

        return false;
    }

	public virtual bool jsonFileExists(){
		return System.IO.File.Exists (jsonFileName);
	}

    /// <summary>
    /// Fetches when expired or when the file is missing; with no file the service receives
    /// DateTime.MinValue instead of the stored download time.
    /// </summary>
    public virtual void downloadToursIfDue() {
		bool jsonFileExists = this.jsonFileExists ();
		if (isTournamentDownloadExpires() || !jsonFileExists) {
			
			if (toursDownloading) {
				return;
			}
			toursDownloading = true;
			String key = playerAccount.playerGender == "female" ? "womenToursDownloaded" : "menToursDownloaded";
			DateTime lastDownloaded = jsonFileExists ? timestamp.unixTimeStampToDateTime ((uint)storeManager.settingsStore.retrieve (key)) : DateTime.MinValue;
			if (tourService == null)
				tourService = storeManager.tourService;
			// Listeners are attached per fetch; the completion callbacks call removeListeners
			// before doing anything else.
			tourService.toursComplete.add (toursUpdated);
			tourService.toursFailed.add (toursUpdateFailed);
			tourService.toursNotChanged.add (toursNotUpdated);
			setJsonFileName (playerAccount.female);
			tourService.fetchTours (playerAccount.female, lastDownloaded);
        }
    }

    /// <summary>
    /// Order matters: the timestamp is stored and the cache rebuilt from the new file before
    /// listeners hear about it, and the flag clears last.
    /// </summary>
    private void toursUpdated() {
        removeListeners();
        updateToursTimeStamp();
        updateToursCache ();
        toursDownloadCompleted.dispatch(tourCache);
		toursDownloading = false;
    }

    /// <summary>
    /// The file is left as is but the timestamp still advances, so the next check waits a full
    /// period.
    /// </summary>
    private void toursNotUpdated() {
        removeListeners();
        updateToursTimeStamp();
        toursNotChanged.dispatch();
		toursDownloading = false;
    }

    /// <summary>
    /// No timestamp is stored, so the next downloadToursIfDue call tries again.
    /// </summary>
    private void toursUpdateFailed() {
        removeListeners();
        toursDownloadFailed.dispatch();
		toursDownloading = false;
    }

    private void updateToursTimeStamp() {
		string key = playerAccount.playerGender == "female" ? "womenToursDownloaded" : "menToursDownloaded";
        storeManager.settingsStore.store(key, timestamp.forDate(DateTime.UtcNow) - 60);
    }

    private void removeListeners() {
		tourService.toursComplete.remove (toursUpdated);

		tourService.toursFailed.remove (toursUpdateFailed);
    }

    /// <summary>
    /// Returns the 63 opponents from the first tour followed by the logged-in player; slamId is
    /// matchId and playerId concatenated.
    /// </summary>
    public virtual List<SeedConfig> retrieveTourSeeds(string matchId){

		try {
			if (tourCache == null){
				retrieveTours ();

			}
			if (tourCache != null && tourCache.Count > 0) {
				// Construct Player Seed for the logged in player
				SeedConfig playerSeed = new SeedConfig();
				
				playerSeed.slamId = matchId + playerAccount.playerId;
				playerSeed.playerId = playerAccount.playerId;
				playerSeed.gender = playerAccount.playerGender;
				playerSeed.isYou = true;
				playerSeed.isOpponent = false;
				playerSeed.player = playerAccount.toPlayerConfig(playerSeed.player);

				// Construct Opponents seeds
				List<SeedConfig> players = new List<SeedConfig>();
                int seedSum = 0;
				for (int i = 0; i < tourCache[0].players.Count; i++) {
					SeedConfig player = new SeedConfig(tourCache[0].players[i] as PlayerConfig);
                    seedSum += player.seed;
                    players.Add(player);
				}

                // Ensure sum adds up to 2080; the player's seed will never be set in the database and will
                // always be 0
                playerSeed.seed = 2080 - seedSum;
				players.Add(playerSeed);

				return players;
			}
		} catch ( SqliteException exception ) {
			Debug.LogError(exception);
		}

		return null;		
	}

	/// <summary>
	/// An unknown or null name throws inside the lookup and yields null.
	/// </summary>
	public virtual PlayerConfig getPlayerFromUniqueName(string uniqueName){
		try{
			return tourPlayers[uniqueName];
		}
		catch(Exception){
			return null;
		}
	}

	/// <summary>
	/// Keyed by seed; if two players share a seed, the one visited later wins. Clones are absent
	/// since they are not in tourPlayers.
	/// </summary>
	public virtual Dictionary<int,PlayerConfig> loadSeedPlayerData(){

		Dictionary<int,PlayerConfig> players = new Dictionary<int, PlayerConfig>();

		if (tourPlayers == null)
			retrieveTours ();

		string key = null;
		foreach (string id_key in tourPlayers.Keys) {
			key = id_key;
			try{
				players[tourPlayers[key].seed] = tourPlayers[key];
			}
			catch(Exception){
			}
		}

		return players;

	}

	/// <summary>
	/// Orders by cumulativePoints, highest first; equal points compare as 0.
	/// </summary>
	public virtual int Comparison(PlayerConfig x, PlayerConfig y){
		if (x.cumulativePoints != y.cumulativePoints)
			return x.cumulativePoints > y.cumulativePoints ? -1 : 1;
		return 0;
	}


	/// <summary>
	/// Built from the in-memory tourPlayers, not from SQL; returns null when tours could not be
	/// loaded.
	/// </summary>
	public virtual Array loadTourPlayerSeedsFromDB(){

		if (tourPlayers == null)
			retrieveTours ();

		Array players = null;
		if (tourPlayers != null) {
			players = new Array ();	
			string key = null;
			foreach (string id_key in tourPlayers.Keys) {
				key = id_key;
				players.Add (tourPlayers [key]);
			}
			players.Sort((x, y) => Comparison(x as PlayerConfig, y as PlayerConfig));
		}
		return players;

	}

	/// <summary>
	/// Rank 1 goes to the player with most cumulative points, per the descending sort.
	/// </summary>
	public virtual Dictionary<string,TournamentResult> getOpponentsInitialRanks(){
		Array players = loadTourPlayerSeedsFromDB ();

		if (players == null)
			return null;
		
		Dictionary<string,TournamentResult> ranks = new Dictionary<string, TournamentResult> ();
		TournamentResult result = null;
		PlayerConfig player = null;

		for (int i = 0; i < players.length; i++) {
			player = players[i] as PlayerConfig;
			result = new TournamentResult();
			result.rank = i + 1;
			result.cumlativePoints = player.cumulativePoints;
			result.seedId = player.seed;
			result.playerId = player.uniqueName;
			ranks[player.uniqueName] = result;
		}
		return ranks;
	}

	/// <summary>
	/// Attaches tourPoints rows for the current gender to tours looked up by matchId; rows with no
	/// matching tour are ignored.
	/// </summary>
	private void loadAllTourPointsFromDB(Hashtable tours) {
		SQLStatement stmt = new SQLStatement();

		stmt.sqlConnection = connection;
		stmt.text = "SELECT * from tourPoints where gender = :gender";

		stmt.parameters[":gender"] = playerAccount.playerGender;

		stmt.execute();

		DataTable result = stmt.getResult();
		int count = result.Rows == null ? 0 : result.Rows.Count;
		for (int i = 0; i < count; i++) {
			Tour tour = tours[result.Rows[i]["matchId"]] as Tour;
			if (tour != null) {
				tour.points = new TourPoints(result.Rows[i]);
			}
		} 
	}

	/// <summary>
	/// Replaces the cache only; nothing is written to the database.
	/// </summary>
	public virtual void saveTourInDb(List<Tour> tours) {
		tourCache = tours;
	}

	/**
	 * Builds the match configuration for a tour match.
	 * @param matchId the id of the tour
	 * @param opponentId the id of the opponent
	 */
	public virtual MatchConfig retrieveMatch(int seasonId, string matchId, string opponentId) {
        // opponentId must be a key in tourPlayers and matchId must find a tour; otherwise the
        // resulting exception propagates, since only SqliteException is caught.
        try {
            Tour tour = retrieveTour(seasonId, matchId);
    
            MatchConfig match = new MatchConfig();
            match.id = tour.matchId;
            match.seasonId = seasonId;
            match.gameMode = "tour";
            match.gameLevel = 0;
            match.venue = tour.venue.toVenueConfig();
            match.player = playerAccount.toPlayerConfig();
            match.opponent = retrievePlayer(opponentId);
            match.numberOfSets = tour.numberOfSets;
            return match;    
        } catch ( SqliteException exception ) {
            Debug.LogError(exception);
        }
        return null;
	}

	public virtual PlayerConfig retrievePlayer(string opponentId) {
		return tourPlayers[opponentId];
	}

	public virtual SeedConfig toSeedConfig(String playerId, List<SeedConfig> players, Tour tour){
		SeedConfig player = null;
		// Returns the first seed whose playerId matches, or null.
		player = players.Find(delegate (SeedConfig candidate) {
			return candidate.playerId ==playerId;
		});
		return player;
	}

	public virtual TourDrawStatus retrieveDrawStatus(Tour tour) {
		return retrieveDrawStatus(tour, null);
	}

	/**
	 * Retrieve the current draw status for a specific tour and gender
	 * @param tour the tournament to inspect
	 * @param players the tournament seeds
	 */

	public virtual TourDrawStatus retrieveDrawStatus(Tour tour, List<SeedConfig> players)
	{
		// Returns null when no row exists for this tour and gender. The shared connection is
		// closed in finally after each call.
		SQLStatement stmt = null;

		try {
			stmt = new SQLStatement();

			stmt.sqlConnection = connection;
			stmt.text = "SELECT drawStatus FROM tourDraws where tourId = :tourId AND gender = :gender";

			stmt.parameters[":tourId"] = tour.matchId;
			stmt.parameters[":gender"] = playerAccount.playerGender;

			stmt.execute ();

			DataTable result = stmt.getResult();
			if (result.Rows == null || result.Rows.Count == 0) {
				return null;
			}

			if (players == null)
				players = retrieveTourSeeds (tour.matchId);
			
			// LitJson importers are registered globally, so each call replaces the previous
			// string-to-SeedConfig mapping; stored player ids become entries from this call's
			// players list.
			LitJson.JsonMapper.RegisterImporter<string, SeedConfig>(playerId => 
				this.toSeedConfig(playerId, players, tour));

			string json = (string)result.Rows[0]["drawStatus"];
			return LitJson.JsonMapper.ToObject<TourDrawStatus>(json);
		} catch ( SqliteException exception ) {
			Debug.LogError(exception);
		} finally {
			stmt.sqlConnection.close();
			stmt = null;
		}

		return null;
	}

	/**
	 * Persists the current draw status for a specific tour and gender
	 */ 
	public virtual void storeDrawStatus(string tourId, TourDrawStatus drawStatus){

		// Serializes DrawNode values through DrawNode.toJson before the draw is stored as a JSON
		// text column.
		LitJson.JsonMapper.RegisterExporter<DrawNode>(DrawNode.toJson);
		SQLStatement stmt = null;

		try {
			stmt = new SQLStatement();

			stmt.sqlConnection = connection;
	        stmt.text = "INSERT OR REPLACE INTO tourDraws " +
					"( tourId, gender, drawStatus, playerRound1Position, isPlayerInUpperHalf  )" +
					"VALUES " +
					"( :tourId, :gender, :drawStatus, :playerRound1Position, :isPlayerInUpperHalf )";

			stmt.parameters[":tourId"] = tourId;
			stmt.parameters[":gender"] = playerAccount.playerGender;
			stmt.parameters[":drawStatus"] = LitJson.JsonMapper.ToJson(drawStatus);
			stmt.parameters[":playerRound1Position"] = drawStatus.playerRound1Position;
			stmt.parameters[":isPlayerInUpperHalf"] = drawStatus.isPlayerInUpperHalf;

			stmt.execute ();
		} catch ( SqliteException exception ) {
			Debug.LogError(exception);
		} finally {
			stmt.sqlConnection.close();
			stmt = null;
		}

	}

	/**
	 * Deletes the draw status from the database.
	 * @param tourId The id of the tournament to delete.
	 */ 
	public virtual void deleteDrawStatus(string tourId) {

		SQLStatement stmt = null;

		try {
			stmt = new SQLStatement();

			stmt.sqlConnection = connection;
			// Deletes only the row for the current account gender.
			stmt.text = "DELETE FROM tourDraws " +
				"WHERE tourId =:tourId AND gender = :gender";

			stmt.parameters[":tourId"] = tourId;
			stmt.parameters[":gender"] = playerAccount.playerGender;

			stmt.execute ();
		} catch ( SqliteException exception ) {
			Debug.LogError(exception);
		} finally {
			stmt.sqlConnection.close();
			stmt = null;
		}
	}

	/**
	 * Generates the player ID from the bool for the player and their short name
	 * @param isFemale boolean; is the player female
	 * @param shortName the players shortname
	 */ 
	static public string getPlayerId(bool isFemale, string shortName) {
		// Example: getPlayerId(true, "abc") returns "F_abc".
		return string.Format("{0}_{1}",  isFemale ? "F" : "M", shortName);
	}

	private void init(AccountStore accountStore, EventsStore eventsStore, StoreManager storeManager) {
		this.accountStore = accountStore;
		this.eventsStore = eventsStore;
		this.tourService = storeManager.tourService;
		this.storeManager = storeManager;

		// Table creation uses its own connection; the finally closes it and any open shared
		// connection, which the connection property reopens on demand.
		SQLConnection sqlConnection = null;
		SQLStatement stmt = null;
		
		try {
			databasePath = STCommon.connectionString + "events.db";
			sqlConnection = new SQLConnection();
			sqlConnection.open(databasePath);

			stmt = new SQLStatement();
			stmt.sqlConnection = sqlConnection;
			stmt.text = createScriptTours;
			stmt.execute();

			stmt.text = createScriptTourPlayers;
			stmt.execute();

			stmt.text = createScriptTourPoints;
			stmt.execute();

			stmt.text = createDrawStatus;
			stmt.execute();
		} catch ( SqliteException exception ) {
			Debug.LogError(exception);
		} finally {
			if (sqlConnection != null) {
				stmt.sqlConnection.close ();
				stmt = null;
				sqlConnection.close();
				sqlConnection = null;
				if(_connection != null)
					_connection.close();
				_connection = null;
			}
		}
		
	}

	public virtual void dispose() {
		if (_connection != null) {
			_connection.close();
			_connection = null;
		}
	}	

	/// <summary>
	/// Opens a connection when none exists or when its inner connection is null.
	/// </summary>
	public virtual SQLConnection connection {
		get {
			if (_connection == null || _connection.connection == null) {
				_connection = new SQLConnection();

				_connection.open(databasePath);
			}
			
			return _connection;
		}
	}

	public virtual void dropTourTables(SQLStatement statement) {
		try {
			// Probes for the tournamentPoints column; if the query fails, all four tour tables are
			// dropped so the CREATE scripts can build them with this schema.
			statement.text = "select tournamentPoints from tourPlayers;";
			statement.execute();	
		} catch (SqliteException) {
			statement.text = "DROP TABLE IF EXISTS tours;";
			statement.execute();
			statement.text = "DROP TABLE IF EXISTS tourDraws;";
			statement.execute();
			statement.text = "DROP TABLE IF EXISTS tourPlayers;";
			statement.execute();
			statement.text = "DROP TABLE IF EXISTS tourPoints;";
			statement.execute();
		}
	}

	public virtual void clearCache(){

		// List.Clear also empties any list a caller already received from retrieveTours.
		if (tourCache != null)
			tourCache.Clear ();
		
		// Empties the JSON array in place before dropping the reference, so holders of the same
		// array see it empty too.
		if (rankToPlayer != null) {
			while (rankToPlayer.Count > 0) {
				rankToPlayer.Remove (0);
			}
			rankToPlayer = null;
		}

		if (tourPlayers != null) {
			tourPlayers.Clear ();
			tourPlayers = null;
		}
		if (tourCache != null) {
			tourCache.Clear ();
			tourCache = null;
		}
		// Forces jsonFileName to re-derive from the account gender on next use.
		_jsonFileName = null;

	}

	public virtual void flush()
    {
		SQLStatement stmt = new SQLStatement();
		
		stmt.sqlConnection = connection;
		// Restores file-order seeds and traits, then deletes draw rows for both genders, since the
		// DELETE has no gender filter.
		revertOpponentCharacteristicsToOriginal ();

		stmt.text = "DELETE FROM tourDraws";
		stmt.execute();
		stmt.sqlConnection.close();
		stmt = null;
    }
			
}
