/*
 * Keeps the local player's account, avatars, followed players and trophies in a SQLite file, and
 * mirrors the current player in the playerAccount field. The constructor first makes sure the file
 * and its four tables exist. It then loads the player row, inserting a default anonymous player if
 * the table is empty, along with the avatar that matches the player's gender. Later calls read and
 * write through the lazily opened connection property, and player or avatar updates change the
 * cached account in step with the table. Sync flags on rows mark changes still to be pushed, and
 * the getXIfSyncingRequired queries return them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class AccountStore
{
	/// <summary>
	/// In-memory copy of the single current player; most public methods read or change it directly,
	/// so it must be loaded (by the constructor, flush or insertDefaultPlayerIfEmpty) before they
	/// are called.
	/// </summary>
	public PlayerAccount playerAccount;
	/// <summary>
	/// Full file path built in init; the connection property opens this path, so init has to run
	/// before any statement is executed.
	/// </summary>
	public string databasePath;
	/// <summary>
	/// Shared connection reused by every statement through the connection property; dispose closes
	/// it and clears the field so the next access reopens.
	/// </summary>
	public SQLConnection _connection;
	/// <summary>
	/// Order matters: init sets databasePath and creates the schema before updateDefaults opens the
	/// shared connection and reads the player table. The storeManager argument is not read here.
	/// </summary>
	public AccountStore(StoreManager storeManager)
	{
		init();
		updateDefaults();
	}
	[NonSerialized]
	public static string createScriptPlayerAccount = ((((((((("CREATE TABLE IF NOT EXISTS player ( " + "displayName TEXT, ") + "playerId TEXT PRIMARY KEY, ") + "trophy TEXT, ") + "playerGender TEXT, ") + "isAnonymous BOOLEAN, ") + "isGarteNoAccount BOOLEAN DEFAULT 0, ") + "syncRequired BOOLEAN DEFAULT 0,") + "switchTourSyncRequired BOOLEAN DEFAULT 0," + "displayNameSyncRequired BOOLEAN DEFAULT 0,") + "onlineProfile TEXT " + ")");
	[NonSerialized]
	public static string createScriptAvatar = ((((((((((((("CREATE TABLE IF NOT EXISTS avatar ( " + "sex TEXT PRIMARY KEY, ") + "handed TEXT, ") + "backhandHands INTEGER , ") + "hairStyle TEXT, ") + "headGear TEXT, ") + "skinColour TEXT, ") + "hairColour TEXT, ") + "hatColour TEXT, ") + "clothes TEXT, ") + "racquet TEXT, ") + "shoes TEXT, ") + "syncRequired BOOLEAN DEFAULT 0") + ")");
	[NonSerialized]
	public static string createScriptFriends = (((((((((((((((((("CREATE TABLE IF NOT EXISTS friends ( " + "type TEXT , ") + "following BOOLEAN DEFAULT 0, ") + "displayName TEXT, ") + "playerId TEXT , ") + "trophy TEXT, ") + "onlineProfile TEXT, ") + "sex TEXT, ") + "handed TEXT, ") + "backhandHands INTEGER , ") + "hairStyle TEXT, ") + "headGear TEXT, ") + "skinColour TEXT, ") + "hairColour TEXT, ") + "hatColour TEXT, ") + "clothes TEXT, ") + "racquet TEXT, ") + "shoes TEXT ,") + "PRIMARY KEY ( type, playerId ) " + ")");
	[NonSerialized]
	public static string createScriptTrophies = (((((("CREATE TABLE IF NOT EXISTS trophies ( " + "sex TEXT, ") + "title TEXT, ") + "description TEXT, ") + "time INTEGER, ") + "gameMode TEXT, ") + "image TEXT " + ")");
	private void updateDefaults()
	{
		updateDefaults(false);
	}
	/// <summary>
	/// Reloads the cached account and its avatar from the tables. syncRequired only matters when
	/// the player table is empty and defaultPlayer inserts a new row. A SqliteException is logged
	/// and leaves playerAccount as it was before the failing step.
	/// </summary>
	private void updateDefaults(bool syncRequired)
	{
		try {
			playerAccount = loadPlayerFromDb(syncRequired);
			// The avatar table is keyed by "male"/"female", so the player's boolean is turned into
			// that key; any non-female account reads the male avatar. If no avatar row exists for
			// that gender, avatar is set to null.
			string gender = "male";
			if ( playerAccount.female ) {
				gender = "female";
			}
			playerAccount.avatar = loadAvatarFromDb(gender);
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
	}
	public virtual bool isAnonymousOfflineLogin()
	{
		// True only for an anonymous account with no id that still needs syncing, which is the
		// state a default player inserted with syncRequired true is in. Example: isAnonymous true,
		// playerId "", syncRequired true gives true; the same with syncRequired false gives false.
		bool isOffline = true;
		PlayerAccount account = retrievePlayer();
		return account.isAnonymous == isOffline && String.IsNullOrEmpty(account.playerId) && account.syncRequired == isOffline;
	}
	public virtual PlayerAccount isLoggedIn()
	{
		// When the network service reports it is unavailable, an anonymous account counts as
		// logged in even without an id. In every other case an account with a null or empty id
		// yields null. Example: offline, anonymous, id "" returns the account; online with the
		// same account returns null.
		PlayerAccount account = retrievePlayer();
		return !NetAvailabiltyService.isAvailable && account != null && account.isAnonymous ? account : (((account == null || (account != null && String.IsNullOrEmpty(account.playerId)))) ? null : account);
	}
	private PlayerAccount loadPlayerFromDb(bool syncRequired)
	{
		// Only the first row is used; the table is expected to hold one player.
		PlayerAccount account = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM player";
		statement.itemClass = typeof(PlayerAccount);
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			// An empty table gets a freshly inserted default anonymous player, so this method
			// never returns null.
			account = defaultPlayer(syncRequired);
		} else {
			account = new PlayerAccount(result.Rows[0]);
		}
		// Ids are written through EncryptPlayerId, so the loaded value is decrypted here. The
		// plain id is then registered with EncryptionHelper for later use.
		account.playerId = EncryptionHelper.DecryptPlayerId(account.playerId);
		EncryptionHelper.SetPlayerId(account.playerId);
		statement = null;
		return account;
	}
	private STAvatar loadAvatarFromDb(string gender)
	{
		// Returns null when no avatar has been saved for the gender; switchAvatar then falls back
		// to defaultAvatar.
		STAvatar avatar = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM avatar WHERE sex=:sex";
		statement.parameters[":sex"] = gender;
		statement.itemClass = typeof(STAvatar);
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			avatar = null;
		} else {
			avatar = new STAvatar(result.Rows[0]);
		}
		return avatar;
	}
	private void saveAvatarInDb(STAvatar avatar)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		// Colours are stored as hex text through RGBToHex, and HexToRGB is the matching conversion
		// used for defaults. Only the columns listed here are persisted, so kit and shoe/racquet
		// highlight colours set on the object are not stored.
		statement.text = (("INSERT OR REPLACE INTO avatar " + "(sex,handed,backhandHands,hairStyle,headGear,skinColour,hairColour,hatColour,clothes,racquet,shoes,syncRequired) ") + "VALUES " + "(:sex,:handed,:backhandHands,:hairStyle,:headGear,:skinColour,:hairColour,:hatColour,:clothes,:racquet,:shoes,:syncRequired)");
		statement.parameters[":sex"] = ((!avatar.female) ? ("male") : ("female"));
		statement.parameters[":handed"] = ((!avatar.leftHanded) ? ("right") : ("left"));
		// The backhand is stored as the text "1" or "2"; a two-handed backhand gives "2".
		statement.parameters[":backhandHands"] = ((!avatar.twoHandedBackhand) ? ("1") : ("2"));
		statement.parameters[":hairStyle"] = avatar.hairStyle;
		statement.parameters[":headGear"] = avatar.headGear;
		statement.parameters[":skinColour"] = STCommon.RGBToHex(avatar.skinColour).ToString();
		statement.parameters[":hairColour"] = STCommon.RGBToHex(avatar.hairColour).ToString();
		statement.parameters[":hatColour"] = STCommon.RGBToHex(avatar.hatColour).ToString();
		statement.parameters[":clothes"] = avatar.clothes;
		statement.parameters[":racquet"] = avatar.racquet;
		statement.parameters[":shoes"] = avatar.shoes;
		statement.parameters[":syncRequired"] = avatar.syncRequired;
		statement.execute();
	}
	/// <summary>
	/// Removes the row written by defaultPlayer, identified by the default id from
	/// Defaults.accountSettings coerced to a string.
	/// </summary>
	private void deleteDefaultPlayer()
	{
		object defaultPlayerId = Defaults.accountSettings["playerId"];
		if ( !(defaultPlayerId is string) ) {
			defaultPlayerId = RuntimeServices.Coerce(defaultPlayerId, typeof(string));
		}
		deletePlayerWithPlayerId((string)defaultPlayerId);
	}
	public virtual void deletePlayerWithPlayerId(string playerId)
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "DELETE FROM player where playerId = :playerId";
			// The key column holds encrypted ids, so the id is encrypted the same way before
			// matching.
			statement.parameters[((object)":playerId")] = ((object)EncryptionHelper.EncryptPlayerId(playerId));
			statement.execute();
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
	}
	/// <summary>
	/// Writes the whole account as one row keyed by the encrypted id. REPLACE overwrites a row with
	/// the same id and adds a new row for a different id.
	/// </summary>
	private void savePlayerInDb(PlayerAccount player)
	{
		SQLStatement statement = new SQLStatement();
		// Hands the plain id to EncryptionHelper before it is used to encrypt the key below.
		EncryptionHelper.CheckAndSetPlayerId(player.playerId);
		statement.sqlConnection = connection;
		statement.text = (("REPLACE INTO player " + "(displayName,playerId,trophy,playerGender,isAnonymous, syncRequired, isGarteNoAccount, switchTourSyncRequired, displayNameSyncRequired, onlineProfile) ") + "VALUES " + "(:displayName,:playerId,:trophy,:playerGender,:isAnonymous, :syncRequired, :isGarteNoAccount, :switchTourSyncRequired, :displayNameSyncRequired, :onlineProfile)");
		statement.parameters[":displayName"] = player.displayName;
		statement.parameters[((object)":playerId")] = ((object)EncryptionHelper.EncryptPlayerId(player.playerId));
		statement.parameters[":trophy"] = player.trophy;
		statement.parameters[":playerGender"] = ((!player.female) ? ("male") : ("female"));
		statement.parameters[":isAnonymous"] = player.isAnonymous;
		statement.parameters[":syncRequired"] = player.syncRequired;
		statement.parameters[":isGarteNoAccount"] = player.isGarteNoAccount;
		statement.parameters[":switchTourSyncRequired"] = player.switchTourSyncRequired;
		statement.parameters[":displayNameSyncRequired"] = player.displayNameSyncRequired;
		statement.parameters[":onlineProfile"] = player.onlineProfile;
		statement.execute();
	}
	public virtual void updatePlayerGarteNoStatus(bool isGarteNoAccount)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		// No WHERE clause: every player row is updated, and the cached account is then matched if
		// one is loaded.
		statement.text = "UPDATE player SET isGarteNoAccount = :isGarteNoAccount";
		statement.parameters[":isGarteNoAccount"] = isGarteNoAccount;
		statement.execute();
		if ( playerAccount != null ) {
			playerAccount.isGarteNoAccount = isGarteNoAccount;
		}
	}
	public virtual PlayerAccount retrievePlayer()
	{
		return playerAccount;
	}
	public virtual STAvatar retrievePlayerAvatar()
	{
		// Throws if no account is loaded, for example while flush is running.
		return playerAccount.avatar;
	}
	/// <summary>
	/// Copies the server-side player into the cached account and persists it. The default row is
	/// deleted first so the new id does not sit beside it in the table.
	/// </summary>
	public virtual void savePlayer(STPlayer stPlayer)
	{
		playerAccount.playerId = stPlayer.playerId;
		playerAccount.displayName = stPlayer.displayName;
		playerAccount.trophy = stPlayer.trophy;
		playerAccount.avatar = stPlayer.avatar;
		playerAccount.isAnonymous = stPlayer.isAnonymous;
		playerAccount.syncRequired = stPlayer.syncRequired;
		playerAccount.onlineProfile = stPlayer.onlineProfile;
		playerAccount.isGarteNoAccount = stPlayer.isGarteNoAccount;
		deleteDefaultPlayer();
		// With an avatar, the gender comes from the avatar and the avatar row is saved. Without
		// one, gender falls back to "male" and switchTourSyncRequired is set so the tour choice is
		// pushed again later.
		if ( stPlayer.avatar != null ) {
			playerAccount.switchTourSyncRequired = false;
			playerAccount.female = stPlayer.avatar.female;
			playerAccount.playerGender = (((!stPlayer.avatar.female)) ? ("male") : ("female"));
			saveAvatarInDb(playerAccount.avatar);
		} else {
			playerAccount.playerGender = "male";
			playerAccount.switchTourSyncRequired = true;
		}
		savePlayerInDb(playerAccount);
	}
	/// <summary>
	/// Unlike savePlayer, this leaves the cached avatar, gender and isGarteNoAccount as they are
	/// and writes no avatar row.
	/// </summary>
	public virtual void savePlayerWithoutAvatar(STPlayer stPlayer)
	{
		playerAccount.playerId = stPlayer.playerId;
		playerAccount.displayName = stPlayer.displayName;
		playerAccount.trophy = stPlayer.trophy;
		playerAccount.isAnonymous = stPlayer.isAnonymous;
		playerAccount.syncRequired = stPlayer.syncRequired;
		playerAccount.onlineProfile = stPlayer.onlineProfile;
		deleteDefaultPlayer();
		savePlayerInDb(playerAccount);
	}
	/// <summary>
	/// Replaces the avatar row for the avatar's own gender; the player row and playerGender are not
	/// changed.
	/// </summary>
	public virtual void savePlayerAvatar(STAvatar avatar)
	{
		playerAccount.avatar = avatar;
		saveAvatarInDb(avatar);
	}
	public virtual void switchAvatar(bool female)
	{
		// Does nothing when the gender is unchanged and an avatar is already loaded. Otherwise it
		// loads the stored avatar for the new gender, or creates and saves a default one. It then
		// saves the player row with the new gender.
		if ( playerAccount.female != female || playerAccount.avatar == null ) {
			string gender = "female";
			if ( !female  ) {
				gender = "male";
			}
			playerAccount.avatar = loadAvatarFromDb(gender);
			if ( playerAccount.avatar == null ) {
				playerAccount.avatar = defaultAvatar(gender);
			}
			playerAccount.female = female;
			playerAccount.playerGender = (((!playerAccount.female)) ? ("male") : ("female"));
			savePlayerInDb(playerAccount);
		}
	}
	/// <summary>
	/// Unlike the boolean overload, this always writes both the given avatar and the player row,
	/// whatever the current gender.
	/// </summary>
	public virtual void switchAvatar(STAvatar stAvatar)
	{
		string gender = "female";
		if ( !stAvatar.female  ) {
			gender = "male";
		}
		playerAccount.avatar = stAvatar;
		playerAccount.female = stAvatar.female;
		playerAccount.playerGender = gender;
		saveAvatarInDb(stAvatar);
		savePlayerInDb(playerAccount);
	}
	public virtual void updateTokensAndWildCards(STPlayer player)
	{
		PurchaseStoreEncryptedDb metaStore = null;
		// The cast assumes the purchase store returned here is the encrypted database store.
		// Counts are saved as doubles under the two tournament keys.
		metaStore = ((PurchaseStoreEncryptedDb)App.Instance().storeManager.purchaseStore.getPurchaseStore());
		metaStore.storeSetting("TokensForTournament", ((double)(player.tokens)));
		metaStore.storeSetting("WildCardsForTournament", ((double)(player.wildCards)));
	}
	/// <summary>
	/// Builds an avatar from Defaults.avatarSettings and saves it with syncRequired true so it is
	/// pushed later. The shoe and racquet highlight colours are looked up only after the save, so
	/// they live on the returned object and not in the table. A SqliteException yields null.
	/// </summary>
	private STAvatar defaultAvatar(string gender)
	{
		STAvatar avatar = null;
		try {
			avatar = new STAvatar();
			// Any gender string other than "female" gives a male avatar.
			avatar.female = ((gender == "female"));
			avatar.leftHanded = ((Defaults.avatarSettings["handed"].ToString()) == ("left"));
			avatar.twoHandedBackhand = ((Defaults.avatarSettings["backhandHands"].ToString()) == ("2"));
			avatar.hairStyle = Defaults.avatarSettings["hairStyle"].ToString();
			avatar.headGear = Defaults.avatarSettings["headGear"].ToString();
			avatar.skinColour = STCommon.HexToRGB(Defaults.avatarSettings["skinColour"].ToString());
			avatar.hairColour = STCommon.HexToRGB(Defaults.avatarSettings["hairColour"].ToString());
			avatar.hatColour = STCommon.HexToRGB(Defaults.avatarSettings["hatColour"].ToString());
			avatar.kitColour = STCommon.HexToRGB(Defaults.avatarSettings["kitColour"].ToString());
			avatar.kitSecondaryColour = STCommon.HexToRGB(Defaults.avatarSettings["kitSecondaryColour"].ToString());
			avatar.shoes = Defaults.avatarSettings["shoes"].ToString();
			avatar.racquet = Defaults.avatarSettings["racquet"].ToString();
			avatar.clothes = Defaults.avatarSettings["clothes"].ToString();
			avatar.syncRequired = true;
			saveAvatarInDb(avatar);
			Shoe shoe = App.Instance().storeManager.configStore.retrieveShoe(avatar.shoes);
			
			avatar.shoeLowColour = shoe.color2;
			avatar.shoeHighColour = shoe.color1;
			
			Racquet racquet = App.Instance().storeManager.configStore.retrieveRacquet(avatar.racquet);
			avatar.racquetLowColour = racquet.lowlightColour;
			avatar.racquetHighColour = racquet.highlightColour;
		} catch (SqliteException e) { avatar = null;
			UnityEngine.Debug.LogError(((object)(e))); 
		}
		return avatar;
	}
	/// <summary>
	/// Inserts an anonymous player row built from Defaults.accountSettings, with the id encrypted,
	/// then fills a matching in-memory account. If the insert throws, the fields set after it are
	/// skipped, and a blank PlayerAccount is returned.
	/// </summary>
	private PlayerAccount defaultPlayer(bool syncRequired)
	{
		PlayerAccount playerAccount = new PlayerAccount();
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = (("INSERT INTO player " + "(displayName,playerId,trophy,playerGender,syncRequired,displayNameSyncRequired,isAnonymous, switchTourSyncRequired, isGarteNoAccount ) ") + "VALUES " + "(:displayName,:playerId,:trophy,:playerGender,:syncRequired,:displayNameSyncRequired,:isAnonymous, :switchTourSyncRequired, :isGarteNoAccount )");
			// onlineProfile is left out of the insert, so the column starts NULL.
			statement.parameters[":displayName"] = Defaults.accountSettings["displayName"];
			object defaultPlayerId = Defaults.accountSettings["playerId"];
			if ( !(defaultPlayerId is string) ) {
				defaultPlayerId = RuntimeServices.Coerce(defaultPlayerId, typeof(string));
			}
			statement.parameters[((object)":playerId")] = ((object)EncryptionHelper.EncryptPlayerId((string)defaultPlayerId));
			statement.parameters[":trophy"] = Defaults.accountSettings["trophy"];
			statement.parameters[":playerGender"] = Defaults.accountSettings["playerGender"];
			statement.parameters[":syncRequired"] = syncRequired;
			statement.parameters[":displayNameSyncRequired"] = false;
			statement.parameters[":isAnonymous"] = true;
			statement.parameters[":switchTourSyncRequired"] = false;
			statement.parameters[":isGarteNoAccount"] = false;
			statement.execute();
			// The in-memory copy keeps the plain default id, while the row above stores the
			// encrypted one.
			object playerId = Defaults.accountSettings["playerId"];
			if ( !(playerId is string) ) {
				playerId = RuntimeServices.Coerce(playerId, typeof(string));
			}
			playerAccount.playerId = (string)playerId;
			object displayName = Defaults.accountSettings["displayName"];
			if ( !(displayName is string) ) {
				displayName = RuntimeServices.Coerce(displayName, typeof(string));
			}
			playerAccount.displayName = (string)displayName;
			object trophy = Defaults.accountSettings["trophy"];
			if ( !(trophy is string) ) {
				trophy = RuntimeServices.Coerce(trophy, typeof(string));
			}
			playerAccount.trophy = (string)trophy;
			// Equals compares the settings object with "female", so any other value gives a male
			// account.
			playerAccount.female = Equals(Defaults.accountSettings["playerGender"], "female");
			playerAccount.isAnonymous = true;
			playerAccount.syncRequired = syncRequired;
			playerAccount.switchTourSyncRequired = false;
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
		return playerAccount;
	}
	/// <summary>
	/// Empties all four tables, then updateDefaults finds the player table empty and inserts a
	/// fresh default player. The cached account is therefore a new anonymous player afterwards.
	/// </summary>
	public virtual void flush()
	{
		playerAccount = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "DELETE FROM player";
		statement.execute();
		// The same statement object is reused for each delete by swapping its text before each
		// execute.
		statement.text = "DELETE FROM avatar";
		statement.execute();
		statement.text = "DELETE FROM friends";
		statement.execute();
		statement.text = "DELETE FROM trophies";
		statement.execute();
		playerAccount = null;
		updateDefaults();
	}
	/// <summary>
	/// Reloads with syncRequired true, so a default player inserted by this call is already marked
	/// for syncing. An account with no id that was still unmarked gets the flag set in both the
	/// table and the cache.
	/// </summary>
	public virtual void insertDefaultPlayerIfEmpty()
	{
		updateDefaults(true);
		if ( String.IsNullOrEmpty(playerAccount.playerId) && playerAccount.syncRequired == false ) {
			markPlayerSyncingRequired(true);
		}
	}
	/// <summary>
	/// Each trophy is inserted on its own, tagged with the current player's gender. A
	/// SqliteException on one is logged and the loop continues with the next, so earlier inserts
	/// are kept.
	/// </summary>
	public virtual void storeTrophies(List<STTrophy> trophies)
	{
		int count = 0;
		for ( count = 0; count < trophies.Count; count++ ) {
			try {
				STTrophy trophy = trophies[count];
				SQLStatement statement = new SQLStatement();
				statement.sqlConnection = connection;
				statement.text = (("INSERT INTO trophies " + "(sex,title,description,time,gameMode,image) ") + "VALUES " + "(:gender,:title,:description,:time,:gameMode,:image)");
				statement.parameters[":gender"] = playerAccount.playerGender;
				statement.parameters[":title"] = trophy.title;
				statement.parameters[":description"] = trophy.description;
				statement.parameters[":time"] = trophy.time;
				statement.parameters[":gameMode"] = trophy.gameMode;
				// Only the image's handURL is stored.
				statement.parameters[":image"] = trophy.image.handURL;
				statement.execute();
			} catch (SqliteException e) { 
			UnityEngine.Debug.LogError(((object)(e))); 
			}
		}
	}
	
	/// <summary>
	/// Adds one to the stored tour count, for example 4.0 becomes 5.0. The trophies table is not
	/// read.
	/// </summary>
	public virtual void updateTrophyCount()
	{
		double tourTrophiesCount = App.Instance().storeManager.settingsStore.retrieve( "tourTrophiesCount" );
		App.Instance().storeManager.settingsStore.store( "tourTrophiesCount", (tourTrophiesCount + 1) );
	}
	/// <summary>
	/// Groups the current gender's trophies by gameMode and stores the counts for "tour" and
	/// "live". Example: rows (3, "tour") and (1, "live") store 3.0 and 1.0. An empty result resets
	/// both to 0.0, while a mode missing from a non-empty result keeps its previous value.
	/// </summary>
	public virtual void updateAllTrophiesCount()
	{
		SQLStatement statement = null;
		try {
			int rowsCount = 0;
			statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "SELECT count(*),gameMode FROM trophies WHERE sex = :gender group by gameMode";
			statement.parameters[":gender"] = playerAccount.playerGender;
			statement.execute();
			DataTable result = statement.getResult();
			int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
			if ( ((result.Rows == null)) || count == 0 ) {
				App.Instance().storeManager.settingsStore.store( "tourTrophiesCount", 0.0 );
				App.Instance().storeManager.settingsStore.store( "livetrophiesCount", 0.0 );
			}
			for ( rowsCount = 0; rowsCount < count; rowsCount++ ) {
				if ( Equals(result.Rows[rowsCount]["gameMode"], "tour") ) {
					// Column 0 is the count(*) value, read by position because the column has no
					// alias.
					App.Instance().storeManager.settingsStore.store( "tourTrophiesCount",  (System.Convert.ToDouble(result.Rows[rowsCount][result.Columns[0]])));
				} else if ( Equals(result.Rows[rowsCount]["gameMode"], "live") ) {
					App.Instance().storeManager.settingsStore.store( "livetrophiesCount",  (System.Convert.ToDouble(result.Rows[rowsCount][result.Columns[0]])));
				}
			}
		} catch (Exception e)  {
			Debug.Log(e);
		} finally {
			// The shared connection is closed here; later calls go through the connection property
			// again.
			statement.sqlConnection.close();
		}
	}
	/// <summary>
	/// Returns the current gender's trophies newest first, ordered by time descending. It returns
	/// null, not an empty list, when there are none or when any exception is caught.
	/// </summary>
	public virtual List<STTrophy>  retrieveTrophies()
	{
		SQLStatement statement = null;
		try {
			statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "SELECT * FROM trophies WHERE sex = :gender ORDER BY time DESC";
			Debug.Log("retrieveTrophies:: 1: " + playerAccount.playerGender );
			statement.parameters[":gender"] = playerAccount.playerGender;
			statement.execute();
			DataTable result = statement.getResult();
			if ( ((result.Rows == null)) || result.Rows.Count == 0 ) {
				return null;
			}
			int count = result.Rows.Count;
			List<STTrophy> trophiesArray = new List<STTrophy>( count );
			for ( int i = 0; (i < count); i++ ) {
				STTrophy trophy = new STTrophy(result.Rows[i]);
				trophiesArray.Add(trophy);
			}
			Debug.Log("retrieveTrophies:: 2: " + trophiesArray.Count );
			return trophiesArray;
		} catch (Exception e) {
			Debug.Log(e);
		} finally {
			statement.sqlConnection.close();
		}
		return null;
	}
	public virtual void updatePlayerDisplayName(string displayName)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		// No WHERE clause, so every player row gets the name; displayNameSyncRequired is not
		// touched here.
		statement.text = "UPDATE player SET displayName = :displayName";
		statement.parameters[":displayName"] = displayName;
		statement.execute();
		playerAccount.displayName = displayName;
	}
	/// <summary>
	/// Like the other mark methods, this updates every player row and then the cached account, so
	/// both stay in agreement.
	/// </summary>
	public virtual void markPlayerSyncingRequired(bool syncRequired)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "UPDATE player SET syncRequired = :syncRequired";
		statement.parameters[":syncRequired"] = syncRequired;
		statement.execute();
		playerAccount.syncRequired = syncRequired;
	}
	
	public virtual void markDisplayNameSyncingRequired(bool syncRequired)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "UPDATE player SET displayNameSyncRequired = :displayNameSyncRequired";
		statement.parameters[":displayNameSyncRequired"] = syncRequired;
		statement.execute();
		playerAccount.displayNameSyncRequired = syncRequired;
	}
	/// <summary>
	/// Updates avatar rows of both genders. The cached avatar must be non-null or the last line
	/// throws after the table has changed.
	/// </summary>
	public virtual void markAvatarSyncingRequired(bool syncRequired)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "UPDATE avatar SET syncRequired = :syncRequired";
		statement.parameters[":syncRequired"] = syncRequired;
		statement.execute();
		playerAccount.avatar.syncRequired = syncRequired;
	}
	/// <summary>
	/// Shorthand that also clears isGarteNoAccount.
	/// </summary>
	public virtual void markPlayerOfflineAnonymous(bool isAnonymous, bool syncRequired)
	{
		markPlayerOfflineAnonymous(isAnonymous, syncRequired, false);
	}
	public virtual void markPlayerOfflineAnonymous(bool isAnonymous, bool syncRequired, bool isGarteNoAccount)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "UPDATE player SET isAnonymous = :isAnonymous, syncRequired = :syncRequired, isGarteNoAccount = :isGarteNoAccount";
		statement.parameters[":isAnonymous"] = isAnonymous;
		statement.parameters[":syncRequired"] = syncRequired;
		statement.parameters[":isGarteNoAccount"] = isGarteNoAccount;
		statement.execute();
		playerAccount.isAnonymous = isAnonymous;
		playerAccount.syncRequired = syncRequired;
		playerAccount.isGarteNoAccount = isGarteNoAccount;
	}
	public virtual void markPlayerTourSelection(bool switchTourSyncRequired)
	{
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "UPDATE player SET switchTourSyncRequired = :switchTourSyncRequired";
		statement.parameters[":switchTourSyncRequired"] = switchTourSyncRequired;
		statement.execute();
		playerAccount.switchTourSyncRequired = switchTourSyncRequired;
	}
	/// <summary>
	/// Returns the first avatar row still flagged for sync, or null. The row's gender is whichever
	/// the database returns first.
	/// </summary>
	public virtual STAvatar getAvatarIfSyncingRequired()
	{
		STAvatar avatar = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM avatar WHERE syncRequired=1";
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			avatar = null;
		} else {
			avatar = new STAvatar(result.Rows[0]);
		}
		return avatar;
	}
	/// <summary>
	/// Matches anonymous players waiting on either the general sync or the tour selection sync. The
	/// playerId comes straight from the column, and no decryption is applied here.
	/// </summary>
	public virtual PlayerAccount getAnonymousPlayerIfSyncingRequired()
	{
		PlayerAccount account = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM player WHERE isAnonymous=1 and ( syncRequired=1 OR switchTourSyncRequired=1)";
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			account = null;
		} else {
			account = new PlayerAccount(result.Rows[0]);
		}
		return account;
	}
	
	/// <summary>
	/// Returns the first row flagged for a tour selection sync, or null.
	/// </summary>
	public virtual PlayerAccount getPlayerIfTourSyncingRequired()
	{
		PlayerAccount account = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM player WHERE switchTourSyncRequired=1";
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			account = null;
		} else {
			account = new PlayerAccount(result.Rows[0]);
		}
		return account;
	}
	
	/// <summary>
	/// Returns the first row flagged for a display name sync, or null.
	/// </summary>
	public virtual PlayerAccount getPlayerIfNameSyncingRequired()
	{
		PlayerAccount account = null;
		SQLStatement statement = new SQLStatement();
		statement.sqlConnection = connection;
		statement.text = "SELECT * FROM player WHERE displayNameSyncRequired=1";
		statement.execute();
		DataTable result = statement.getResult();
		int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
		if ( count == 0 ) {
			account = null;
		} else {
			account = new PlayerAccount(result.Rows[0]);
		}
		return account;
	}
	
	/// <summary>
	/// Reads only rows of type "following" that are still followed. It returns null, not an empty
	/// list, when there are none or on a SqliteException.
	/// </summary>
	public virtual List<STFriend> loadFollowedPlayers()
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "select * from friends where type=:type and following=:following";
			statement.parameters[":type"] = "following";
			statement.parameters[":following"] = true;
			statement.execute();
			DataTable result = statement.getResult();
			int count = (((result.Rows == null)) ? (0) : (result.Rows.Count));
			if ( count == 0 ) {
				return null;
			}
			List<STFriend> followingArray = new List<STFriend>();
			for ( int i = 0; (i < count); i++ ) {
				followingArray.Add(new STFriend(result.Rows[i]));
			}
			return followingArray;
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
		return null;
	}
	/// <summary>
	/// Each friend is written independently, so a failure on one is logged inside
	/// insertFollowedPlayer and the rest are still written.
	/// </summary>
	public virtual void insertFollowedPlayers(List<STFriend> following)
	{
		for ( int i = 0; (i < following.Count); i++ ) {
			insertFollowedPlayer(following[i]);
		}
	}
	public virtual void insertFollowedPlayer(STFriend friend)
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			// INSERT OR REPLACE on the (type, playerId) key updates a friend already stored as
			// "following" instead of adding a second row.
			statement.text = (((((((("INSERT OR REPLACE into friends " + "(type, playerId, following, displayName, ") + "trophy, onlineProfile, sex, handed, backhandHands,") + "hairStyle, headGear, skinColour, hairColour , hatColour,") + "clothes, racquet, shoes ) VALUES  ") + "(:type, :playerId, :following, :displayName, ") + ":trophy, :onlineProfile, :sex, :handed, :backhandHands,") + ":hairStyle, :headGear, :skinColour, :hairColour , :hatColour,") + ":clothes, :racquet, :shoes );");
			statement.parameters[":type"] = "following";
			statement.parameters[":playerId"] = friend.player.playerId;
			statement.parameters[":following"] = friend.following;
			statement.parameters[":displayName"] = friend.player.displayName;
			statement.parameters[":trophy"] = friend.player.trophy;
			statement.parameters[":onlineProfile"] = friend.player.onlineProfile;
			// Errors from a friend with no usable avatar are swallowed, so the parameters after
			// the failing one stay unset and the row is still executed.
			try {
				statement.parameters[":sex"] = ((!friend.player.avatar.female) ? ("male") : ("female"));
				statement.parameters[":handed"] = ((!friend.player.avatar.leftHanded) ? ("right") : ("left"));
				statement.parameters[":backhandHands"] = ((!friend.player.avatar.twoHandedBackhand) ? ("1") : ("2"));
				statement.parameters[":hairStyle"] = friend.player.avatar.hairStyle;
				statement.parameters[":headGear"] = friend.player.avatar.headGear;
				statement.parameters[":skinColour"] = STCommon.RGBToHex(friend.player.avatar.skinColour).ToString();
				statement.parameters[":hairColour"] = STCommon.RGBToHex(friend.player.avatar.hairColour).ToString();
				statement.parameters[":hatColour"] = STCommon.RGBToHex(friend.player.avatar.hatColour).ToString();
				statement.parameters[":clothes"] = friend.player.avatar.clothes;
				statement.parameters[":racquet"] = friend.player.avatar.racquet;
				statement.parameters[":shoes"] = friend.player.avatar.shoes;
			} catch (Exception) { }
			statement.execute();
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
	}
	/// <summary>
	/// Runs only when the file does not exist yet. It uses its own short-lived connection, closed
	/// afterwards, rather than the shared one. An existing file is left untouched, so columns added
	/// to the create scripts later do not reach it.
	/// </summary>
	private void init()
	{
		try {
			databasePath = STCommon.connectionString + "account.db";
			if ( !(File.Exists(databasePath)) ) {
				SQLConnection connection = new SQLConnection();
				connection.open(databasePath);
				SQLStatement statement = new SQLStatement();
				statement.sqlConnection = connection;
				statement.text = createScriptPlayerAccount;
				statement.execute();
				statement.text = createScriptAvatar;
				statement.execute();
				statement.text = createScriptTrophies;
				statement.execute();
				statement.text = createScriptFriends;
				statement.execute();
				connection.close();
				connection = null;
			}
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
	}
	private void dropAndReCreateTrophies()
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "drop trophies;";
			statement.execute();
			statement.text = createScriptTrophies;
			statement.execute();
		} catch (SqliteException) {
		}
	}
	/// <summary>
	/// Probes for the displayNameSyncRequired column by selecting it. Any SqliteException is taken
	/// to mean the column is missing, so the column is added and the trophies table is rebuilt.
	/// </summary>
	private void addIfDisplayNameSyncingColumnNotExists()
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "select displayNameSyncRequired from player;";
			statement.execute();
		} catch (SqliteException e) {
			UnityEngine.Debug.LogError(((object)(e)));
			addPlayerDisplayNameSyncingColumn();
			dropAndReCreateTrophies();
		}
	}
	/// <summary>
	/// Rows that already exist get the column's default of 0.
	/// </summary>
	private void addPlayerDisplayNameSyncingColumn()
	{
		try {
			SQLStatement statement = new SQLStatement();
			statement.sqlConnection = connection;
			statement.text = "ALTER TABLE player ADD COLUMN displayNameSyncRequired BOOLEAN DEFAULT 0";
			statement.execute();
		} catch (SqliteException e) { UnityEngine.Debug.LogError(((object)(e))); }
	}
	/// <summary>
	/// Opens a new connection when there is none or the wrapper's inner connection is null.
	/// Otherwise every statement in this class shares the same open connection.
	/// </summary>
	public virtual SQLConnection connection
	{
		get
		{
			if ( _connection == null || _connection.connection == null ) {
				_connection = new SQLConnection();
				_connection.open(databasePath);
			}
			return _connection;
		}
	}
	/// <summary>
	/// Safe to call twice; the second call finds the field null and does nothing.
	/// </summary>
	public virtual void dispose()
	{
		if ( _connection != null ) {
			_connection.close();
			_connection = null;
		}
	}
}
