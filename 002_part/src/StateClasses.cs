/*
 * Defines the data objects a match is built from. MatchConfig ties together the venue, the player
 * and opponent configs, the racquets, the ball machine and the mode flags, and MonoBehaviour
 * components wrap these objects so they can sit on GameObjects. PlayerConfig extends
 * CommonPlayerConfig with speed, skill and ranking fields, and it can be filled from a DataRow,
 * from JSON through parseJSON, or copied from another instance. Racquet, Shoe and VenueConfig
 * write defaults in their constructors before row or argument data overwrites them.
 * PlayerConfig.rowToEntity and parseJSON take the "standard" racquet and "stickBasic" shoe colours
 * from the config store, so that store has to be ready first. ScoreConfig records per-set scores
 * and serve counts and derives the lost totals from them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

				                
/// <summary>
/// Settings for a single match. Object fields such as venue, player and the racquets hold
/// references, so configs that share them see each other's changes.
/// </summary>
[System.Serializable]
public class MatchConfig {
	public string id;
  	public string gameMode;
	public int gameLevel;
	public VenueConfig venue;
	public PlayerConfig player;
	public Racquet playerRacquet;
	public PlayerConfig opponent;
	public Racquet opponentRacquet;		
	public BallMachineConfig ballMachine;
	public int numberOfSets;
	public string title;
	public string description;
	public int celebrationLevel;
	public FinishBase finishComponent;
	public System.Type finishSystem;
	public PracticeComponent practiceComponent;
	public string practiceSystem;
	public PlacementTargetComponent placementTarget;
	public PostMatchScoreHandler postMatchScoreHandler;
	public bool pracometer;
	public bool isReplay;
	public bool isDaily;
	public bool isToken;
	public double initialVolume;
	public bool isChampionship;
	public string forfeitMessageId;
	public bool forfeitIncludesWarning;
	public string gameModeLogoName;
	public int matchCost;
	public int userControlMethod;
	public ForfeitDialogue forfeitDialogue;
	public GameType gameType;
	public int seasonId;

	/// <summary>
	/// Sets the non-zero defaults: celebration level 1, initial volume 1, the scorecard forfeit
	/// message id, keyboard control and season 1. All other fields keep their type defaults, so
	/// references start null.
	/// </summary>
	public MatchConfig(){
		this.celebrationLevel = 1;
		this.initialVolume = 1;
		this.forfeitMessageId = "scorecardForfeitMessage";
		this.userControlMethod = UserControlOptions.keyboard;
		this.seasonId = 1;
	}

	/// <summary>
	/// Overwrites this config's fields from another one and copies object fields by reference
	/// rather than cloning them. ballMachine, finishComponent, finishSystem, practiceComponent,
	/// practiceSystem, placementTarget, forfeitDialogue and seasonId are not copied and keep this
	/// instance's values.
	/// </summary>
	public virtual void assign(MatchConfig config) {
		this.id = config.id;
		this.gameMode = config.gameMode; 
		this.gameLevel = config.gameLevel;
		this.venue = config.venue;
		this.player = config.player;
		this.playerRacquet = config.playerRacquet;
		this.opponent = config.opponent;
		this.opponentRacquet = config.opponentRacquet;			
		this.numberOfSets = config.numberOfSets;
		this.title = config.title;
		this.description = config.description;
		this.celebrationLevel = config.celebrationLevel;
		this.postMatchScoreHandler = config.postMatchScoreHandler;
		this.pracometer = config.pracometer;
		this.isReplay = config.isReplay;
		this.isDaily = config.isDaily;
		this.isToken = config.isToken;
		this.initialVolume = config.initialVolume;
		this.isChampionship = config.isChampionship;
		this.forfeitMessageId = config.forfeitMessageId;
		this.forfeitIncludesWarning = config.forfeitIncludesWarning;
		this.gameModeLogoName = config.gameModeLogoName;
		this.matchCost = config.matchCost;
		this.userControlMethod = config.userControlMethod;
		this.gameType = config.gameType;
	}
}
				
[System.Serializable]				
public class MatchConfigComponent:MonoBehaviour {
	public MatchConfig matchConfig;

	/// <summary>
	/// Builds a MatchConfig with the defaults above, so matchConfig is not null right after
	/// construction.
	/// </summary>
	public MatchConfigComponent() {		
		this.matchConfig = new MatchConfig();
	}
}


/// <summary>
/// Adds identity, gameplay tuning, skill and tournament ranking values to the common appearance
/// fields.
/// </summary>
[System.Serializable]				
public class PlayerConfig :CommonPlayerConfig {
	public bool userControlled;

	public string id;
	public string shortName;
	public string fullName;
	
	public double runSpeed;
	public double serveSpeed;
	public double smashSpeed;
	public double forehandSpeed;
	public double backhandSpeed;
	public double followThroughTime;
	public double reactionTime;
	
	public int accuracy;
	public double netApproachProbability;
	public double shotPlacement;
	public int timingAccuracy;
	public string grunt;
	public int seed;
	public int tournamentPoints;
	/// <summary>
	/// parseJSON rebuilds this list from the points array and sets cumulativePoints to its sum.
	/// </summary>
	public List<int> previousSeasonTournamentPoints;
	public int cumulativePoints;
    public string uniqueName;

	/// <summary>
	/// This is false whenever a constructor body starts, so the checks on it never skip the
	/// constructor code; it is set to true as construction runs.
	/// </summary>
	private bool initialized;

	public PlayerConfig() {		
		if(initialized) return;
		initialized = true;
	}

	/// <summary>
	/// Loads every field through rowToEntity; a missing column or a column of another type throws
	/// out of the constructor.
	/// </summary>
	public PlayerConfig(DataRow row) {
		if(!initialized) {
			initialized = true;
		}
		rowToEntity(row);
	}

	/// <summary>
	/// Returns a PlayerConfig rather than a base instance. Because c is typed PlayerConfig,
	/// copyTo(c) binds to the PlayerConfig overload, so both base and player fields are copied.
	/// </summary>
	public override CommonPlayerConfig clone() {
		PlayerConfig c = new PlayerConfig();
		copyTo(c);
		return c;
	}

	/// <summary>
	/// This is an overload, not an override of the base copyTo. It runs only when the argument's
	/// static type is PlayerConfig; a call through a CommonPlayerConfig reference copies just the
	/// base fields. Base fields are copied first, and userControlled, seed and
	/// previousSeasonTournamentPoints are not copied.
	/// </summary>
	public virtual void copyTo(PlayerConfig playerConfig) {
		base.copyTo(playerConfig);

		playerConfig.id = this.id;
		playerConfig.shortName = this.shortName;
		playerConfig.fullName = this.fullName;
		
		playerConfig.runSpeed = this.runSpeed;
		playerConfig.serveSpeed = this.serveSpeed;
		playerConfig.smashSpeed = this.smashSpeed;
		playerConfig.forehandSpeed = this.forehandSpeed;
		playerConfig.backhandSpeed = this.backhandSpeed;
		playerConfig.followThroughTime = this.followThroughTime;
		playerConfig.reactionTime = this.reactionTime;
		
		playerConfig.accuracy = this.accuracy;
		playerConfig.netApproachProbability = this.netApproachProbability;
		playerConfig.shotPlacement = this.shotPlacement;
		playerConfig.timingAccuracy = this.timingAccuracy;
		
		playerConfig.grunt = this.grunt;
		playerConfig.tournamentPoints = this.tournamentPoints;
        playerConfig.uniqueName = this.uniqueName;
		playerConfig.cumulativePoints = this.cumulativePoints;
	}

	/// <summary>
	/// Copies just the eleven gameplay tuning values and leaves the target's identity, appearance
	/// and points untouched.
	/// </summary>
	public virtual void copyGamePlayConfigsTo(PlayerConfig playerConfig) {		
		playerConfig.runSpeed = this.runSpeed;
		playerConfig.serveSpeed = this.serveSpeed;
		playerConfig.smashSpeed = this.smashSpeed;
		playerConfig.forehandSpeed = this.forehandSpeed;
		playerConfig.backhandSpeed = this.backhandSpeed;
		playerConfig.followThroughTime = this.followThroughTime;
		playerConfig.reactionTime = this.reactionTime;
		
		playerConfig.accuracy = this.accuracy;
		playerConfig.netApproachProbability = this.netApproachProbability;
		playerConfig.shotPlacement = this.shotPlacement;
		playerConfig.timingAccuracy = this.timingAccuracy;
	}


	/// <summary>
	/// Reads the same eleven values from JSON, each in its own try block, so a value that fails to
	/// parse leaves only that field unchanged while the rest still update. double.Parse follows the
	/// current culture's number format. accuracy and timingAccuracy are parsed as doubles and
	/// truncated toward zero, so "7.9" becomes 7.
	/// </summary>
	public virtual void copyGamePlayConfigs(SimpleJSON.JSONClass json) {
		//	copy in any data which we may have retrieved remotely
		try{
			runSpeed = double.Parse(json["runSpeed"]);
		}catch(Exception e){}		
		try{
			serveSpeed = double.Parse(json["serveSpeed"]);
		}catch(Exception e){}			
		try{
			smashSpeed = double.Parse(json["smashSpeed"]);
		}catch(Exception e){}			
		try{
			forehandSpeed = double.Parse(json["forehandSpeed"]);
		}catch(Exception e){}			
		try{
			backhandSpeed = double.Parse(json["backhandSpeed"]);
		}catch(Exception e){}			

			
		try{
			followThroughTime = double.Parse(json["followThroughTime"]);
		}catch(Exception e){}			
		try{
			reactionTime = double.Parse(json["reactionTime"]);
		}catch(Exception e){}			
		try{
			accuracy = (int)double.Parse(json["accuracy"]);
		}catch(Exception e){}			
		try{
			netApproachProbability = double.Parse(json["netApproachProbability"]);
		}catch(Exception e){}			
		try{
			shotPlacement = double.Parse(json["shotPlacement"]);
		}catch(Exception e){}			
		try{
			timingAccuracy = (int)double.Parse(json["timingAccuracy"]);
		}catch(Exception e){}			
	}

	/// <summary>
	/// Uses direct casts, so each column must hold exactly the expected type: double for speeds,
	/// times and probabilities, int for accuracy, timingAccuracy and the colours, bool for the
	/// flags, and string for text. A missing column or a column of another type throws. Integer
	/// colours become Colors through STCommon.DecimalToColor.
	/// </summary>
	public virtual PlayerConfig rowToEntity(DataRow row) {
		id = (string)row["id"];
		shortName = (string)row["shortName"];
		fullName = (string)row["fullName"];
		female = (bool)row["female"];
		leftHanded = (bool)row["leftHanded"];
		twoHandedBackhand = (bool)row["twoHandedBackhand"]; 
		runSpeed = (double)row["runSpeed"];
		serveSpeed = (double)row["serveSpeed"];
		smashSpeed = (double)row["smashSpeed"];
		forehandSpeed = (double)row["forehandSpeed"];
		backhandSpeed = (double)row["backhandSpeed"];
		followThroughTime = (double)row["followThroughTime"];
		reactionTime = (double)row["reactionTime"];
		accuracy = (int)row["accuracy"];
		netApproachProbability = (double)row["netApproachProbability"];
		shotPlacement = (double)row["shotPlacement"];
		timingAccuracy = (int)row["timingAccuracy"];
		
		hairStyle = (string)row["hairStyle"];
		headGear = (string)row["headGear"];
		skinColour = STCommon.DecimalToColor((int)row["skinColour"]);
		hairColour = STCommon.DecimalToColor((int)row["hairColour"]);
		hatColour = STCommon.DecimalToColor((int)row["hatColour"]);
		kitColour = STCommon.DecimalToColor((int)row["kitColour"]);
		kitSecondaryColour = STCommon.DecimalToColor((int)row["kitSecondaryColour"]);
		grunt = (string)row["grunt"];
		
		// uniqueName is optional: if the column is missing or holds a non-string such as DBNull,
		// the field keeps its previous value.
		try{
            uniqueName = (string)row["uniqueName"];
        } catch (Exception e) { }
		
		// Racquet and shoe colours are not in the row; they come from the "standard" racquet and
		// the "stickBasic" shoe in the config store. If either lookup yields null, reading its
		// colours throws.
		Racquet racquet = App.Instance().storeManager.configStore.retrieveRacquet("standard");
		this.racquetLowColour = racquet.lowlightColour;
		this.racquetHighColour = racquet.highlightColour;
		
		Shoe shoe = App.Instance().storeManager.configStore.retrieveShoe("stickBasic");
		this.shoeLowColour = shoe.color2;
		this.shoeHighColour = shoe.color1;
		
		return this;	
	}

	public static PlayerConfig parseJSON(SimpleJSON.JSONClass json){
		return parseJSON(json, null);
	}
	/// <summary>
	/// Fills the given playerConfig in place, or a new one when null, and returns it. Identity and
	/// appearance are read in one try block, so the first failure logs an error and skips every
	/// later field in that block, including the racquet and shoe colours. Gameplay values, seed and
	/// uniqueName follow in separate blocks, and id is not read here.
	/// </summary>
	public static PlayerConfig parseJSON(SimpleJSON.JSONClass json, PlayerConfig playerConfig){
		if(playerConfig == null) {					
			playerConfig = new PlayerConfig();
		}
			
		try{
			playerConfig.shortName = json["shortName"];
			playerConfig.fullName = json["fullName"];
			string sex = json["sex"];
			// Only the exact strings "female" and "left" set these flags; any other value gives
			// false.
			playerConfig.female = (sex == "female");
			string handed = json["handed"];
			playerConfig.leftHanded = (handed == "left");
			// backhandHands must parse as an integer, and only 2 means two-handed. A parse failure
			// jumps to the catch and skips every field after this one in the block.
			playerConfig.twoHandedBackhand = (int.Parse(json["backhandHands"]) == 2);
			playerConfig.hairStyle = json["hairStyle"];
			playerConfig.headGear = json["headGear"];
			// Colours arrive here as hex strings and go through STCommon.HexToRGB, unlike the
			// integer columns in rowToEntity.
			playerConfig.skinColour = STCommon.HexToRGB(json["skinColour"]);
			playerConfig.hairColour = STCommon.HexToRGB(json["hairColour"]);
			playerConfig.hatColour = STCommon.HexToRGB(json["hatColour"]);
			playerConfig.kitColour = STCommon.HexToRGB(json["kitColour"]);
			playerConfig.kitSecondaryColour = STCommon.HexToRGB(json["kitSecondaryColour"]);
			playerConfig.grunt = json["grunt"];
			
			Racquet racquet = App.Instance().storeManager.configStore.retrieveRacquet("standard");
			playerConfig.racquetLowColour = racquet.lowlightColour;
			playerConfig.racquetHighColour = racquet.highlightColour;
			
			Shoe shoe = App.Instance().storeManager.configStore.retrieveShoe("stickBasic");
			playerConfig.shoeLowColour = shoe.color2;
			playerConfig.shoeHighColour = shoe.color1;

		}catch(Exception e){	
			Debug.LogError(e);
		}

		//	copy in any data which we may have retrieved remotely
		try{
			playerConfig.runSpeed = double.Parse(json["runSpeed"]);
		}catch(Exception e){}		
		try{
			playerConfig.serveSpeed = double.Parse(json["serveSpeed"]);
		}catch(Exception e){}			
		try{
			playerConfig.smashSpeed = double.Parse(json["smashSpeed"]);
		}catch(Exception e){}			
		try{
			playerConfig.forehandSpeed = double.Parse(json["forehandSpeed"]);
		}catch(Exception e){}			
		try{
			playerConfig.backhandSpeed = double.Parse(json["backhandSpeed"]);
		}catch(Exception e){}			

			
		try{
			playerConfig.followThroughTime = double.Parse(json["followThroughTime"]);
		}catch(Exception e){}			
		try{
			playerConfig.reactionTime = double.Parse(json["reactionTime"]);
		}catch(Exception e){}			
		try{
			playerConfig.accuracy = (int)double.Parse(json["accuracy"]);
		}catch(Exception e){}			
		try{
			playerConfig.netApproachProbability = double.Parse(json["netApproachProbability"]);
		}catch(Exception e){}			
		try{
			playerConfig.shotPlacement = double.Parse(json["shotPlacement"]);
		}catch(Exception e){}			
		try{
			playerConfig.timingAccuracy = (int)double.Parse(json["timingAccuracy"]);
		}catch(Exception e){}			
		try{
			// seed is read from JSON but not from a DataRow, and copyTo does not copy it.
			playerConfig.seed = int.Parse(json["seed"]);
		}catch(Exception e){}			
        try{
            
            playerConfig.uniqueName = json["uniqueName"];
		}catch(Exception e){}
		
		try {
			// The list and the total are reset before parsing; for example, points [120, 45, 10]
			// give cumulativePoints 175. An entry that fails to parse ends the loop with a log
			// message and keeps the entries added before it, so a failure leaves the list empty or
			// partial rather than null.
			playerConfig.previousSeasonTournamentPoints = new List<int>();
			playerConfig.cumulativePoints = 0;
			for(int i = 0; i < json["points"].Count; i++){
				int points = int.Parse(json["points"][i]);
				playerConfig.previousSeasonTournamentPoints.Add(points);
				playerConfig.cumulativePoints += points;
			}
				                               
		}catch(Exception e){
			Debug.Log(e);
		}
	
		return playerConfig;
	}
}


[System.Serializable]
public class PlayerConfigComponent:MonoBehaviour {
	public PlayerConfig playerConfig;
}


/// <summary>
/// Holds the same default values as Racquet, with colours stored as uint literals instead of
/// Colors; displayPower and displayAccuracy are left at 0.
/// </summary>
[System.Serializable]
public class RacquetParams{
	public string id;
	public uint highlightColour;
	public uint lowlightColour;
	
	public double serveOptimalReach;
	public double optimalReach;
	public double maximumReach;
	public double optimalWindow;
	public double maximumWindow;
    public double powerFactor;
    public double accuracyFactor;
    public double displayPower;
	public double displayAccuracy;

	public RacquetParams() {
		this.id = string.Empty;
		this.highlightColour = 0xff0000;
		this.lowlightColour = 0x9a1a1a;
		// 0.05f is a float literal, so the stored double is the float's value, about 0.0500000007,
		// not exactly 0.05.
		this.serveOptimalReach = 0.05f;
		this.optimalReach = 1;
		this.maximumReach = 3;
		this.optimalWindow = 4;
		this.maximumWindow = 16;
		this.powerFactor = 1;
		this.accuracyFactor = 1;
	}
}

[System.Serializable]
public class Racquet {
    public string id;
    public Color highlightColour;
    public Color lowlightColour;

    public double serveOptimalReach;
	public double optimalReach;
	public double maximumReach;
    public double optimalWindow;
    public double maximumWindow;
    public double powerFactor;
    public double accuracyFactor;
    public double displayPower;
    public double displayAccuracy; 
	private bool initialized;	

	/// <summary>
	/// Default racquet: reach 1 optimal and 3 maximum, timing window 4 optimal and 16 maximum,
	/// power and accuracy factors of 1, and display values of 2.
	/// </summary>
	public Racquet() {
		if(initialized) return;
		    			
		this.id = string.Empty;
		this.highlightColour = STCommon.HexToRGB("FF0000");
		this.lowlightColour = STCommon.HexToRGB("9A1A1A");
		this.serveOptimalReach = 0.05f;
		this.optimalReach = 1;
		this.maximumReach = 3;
		this.optimalWindow = 4;
		this.maximumWindow = 16;
		this.powerFactor = 1;
		this.accuracyFactor = 1;
		this.displayPower = 2;
		this.displayAccuracy = 2;
		initialized = true;
	}

	/// <summary>
	/// Writes the defaults, then rowToEntity overwrites every field from the row, so a successfully
	/// built instance holds only row values. A missing or mistyped column throws out of the
	/// constructor.
	/// </summary>
	public Racquet(DataRow row) {
		if(initialized) return;    			

		this.id = string.Empty;
		this.highlightColour = STCommon.HexToRGB("FF0000");
		this.lowlightColour = STCommon.HexToRGB("9A1A1A");
		this.serveOptimalReach = 0.05f;
		this.optimalReach = 1;
		this.maximumReach = 3;
		this.optimalWindow = 4;
		this.maximumWindow = 16;
		this.powerFactor = 1;
		this.accuracyFactor = 1;
		this.displayPower = 2;
		this.displayAccuracy = 2;
		initialized = true;

		this.rowToEntity(row);
	}
	
	/// <summary>
	/// Colour columns must be ints and the numeric columns doubles, or the cast throws.
	/// </summary>
	public virtual Racquet rowToEntity(DataRow row) {
		id = (string)row["id"];	
		highlightColour = STCommon.DecimalToColor((int)row["highlightColour"]);
		lowlightColour = STCommon.DecimalToColor((int)row["lowlightColour"]);
		serveOptimalReach = (double)row["serveOptimalReach"];
		optimalReach = (double)row["optimalReach"];
		maximumReach = (double)row["maximumReach"];
		optimalWindow = (double)row["optimalWindow"];
		maximumWindow = (double)row["maximumWindow"];
		powerFactor = (double)row["powerFactor"];
		accuracyFactor = (double)row["accuracyFactor"];
		displayPower = (double)row["displayPower"];
		displayAccuracy = (double)row["displayAccuracy"];
		return this;
	}
}

[System.Serializable]
public class RacquetComponent:UnityEngine.MonoBehaviour {
	public Racquet racquet;
}


/// <summary>
/// One player's score card: scores for sets 1 to 5 plus serve and break-point counts, from which
/// the lost totals are derived.
/// </summary>
[System.Serializable]				
public class ScoreConfig:MonoBehaviour {
	public int id;
	public string playerId;
	public int set1;
	public int set2;
	public int set3;
	public int set4;
	public int set5;
	public int aces;
	public int doubleFaults;
	public int serve1In;
	public int serve1Total;
	public int serve1Won;
	public int serve2Won;
	public int breakpointsExposed;
	public int breakpointsSaved;
	public int serviceGames;
	public int winners;

	/// <summary>
	/// setName 1 to 5 picks the field; any other number is ignored without error.
	/// </summary>
	public virtual void setScore(int setName, int score) {
		switch(setName) {
		case 1:
			this.set1 = score;
			break;
		case 2:
			this.set2 = score;
			break;
		case 3:
			this.set3 = score;
			break;
		case 4:
			this.set4 = score;
			break;
		case 5:
			this.set5 = score;
			break;
		}
	}

	/// <summary>
	/// First serves in minus points won on them; for example, 40 in and 30 won gives 10.
	/// </summary>
	public virtual int serve1Lost {					
		get { return this.serve1In - this.serve1Won; }
	}

	
	/// <summary>
	/// serve1Total - serve1In counts the points that went to a second serve, and subtracting
	/// serve2Won leaves those lost. For example, 60 total, 40 in and 12 won on second serve gives
	/// 8.
	/// </summary>
	public virtual int serve2Lost {					
		get { return this.serve1Total - this.serve1In - this.serve2Won; }
	}

	public virtual int serveWon {					
		get { return this.serve1Won+this.serve2Won; }
	}

	/// <summary>
	/// Service points minus points won on either serve, which equals serve1Lost + serve2Lost: with
	/// the numbers above, 60 - 30 - 12 = 18 = 10 + 8.
	/// </summary>
	public virtual int serveLost{					
		get { return this.serve1Total - this.serve1Won- this.serve2Won; }
	}

	/// <summary>
	/// For example, 5 break points faced and 3 saved gives 2.
	/// </summary>
	public virtual int breakpointsLost{					
		get { return this.breakpointsExposed - this.breakpointsSaved; }
	}
}

/// <summary>
/// Shoe stats with separate male and female reaction time and running speed, plus display
/// counterparts.
/// </summary>
[System.Serializable]
public class Shoe{
	public string id;
    public Color color1;
    public Color color2;
    public double reactionTimeMale;
    public double reactionTimeFemale;
    public double runningSpeedMale;
    public double runningSpeedFemale;
    public double displayReactionTimeMale;
	public double displayReactionTimeFemale;
    public double displayRunningSpeedMale;
    public double displayRunningSpeedFemale;
	private bool initialized;

	/// <summary>
	/// Defaults differ by sex, for example reaction time 0.15 male and 0.19 female, and display
	/// values start equal to the gameplay ones. Float literals widen to double, so the stored
	/// values are the nearest floats.
	/// </summary>
	public Shoe() {
		if(initialized) return;

		this.id = string.Empty;
        this.color1 = STCommon.HexToRGB("FF0000");
		this.color2 = STCommon.HexToRGB("9A1A1A");
		this.reactionTimeMale = 0.15f;
        this.reactionTimeFemale = 0.19f;		
        this.runningSpeedMale = 19.0f;
        this.runningSpeedFemale = 18.6f;
		this.displayReactionTimeMale = 0.15f;
		this.displayReactionTimeFemale = 0.19f;
		this.displayRunningSpeedMale = 19.0f;
		this.displayRunningSpeedFemale = 18.6f;
        initialized = true;
	}

	/// <summary>
	/// Writes the defaults, then rowToEntity replaces every field from the row; any missing or
	/// mistyped column throws.
	/// </summary>
	public Shoe(DataRow row) {
		if(initialized) return;  

		this.id = string.Empty;
        this.color1 = STCommon.HexToRGB("FF0000");
		this.color2 = STCommon.HexToRGB("9A1A1A");
		this.reactionTimeMale = 0.15f;
        this.reactionTimeFemale = 0.19f;
		this.runningSpeedMale = 19.0f;
		this.runningSpeedFemale = 18.6f;
		this.displayReactionTimeMale = 0.15f;
		this.displayReactionTimeFemale = 0.19f;
		this.displayRunningSpeedMale = 19.0f;
		this.displayRunningSpeedFemale = 18.6f;
		initialized = true;

		this.rowToEntity(row);
	}

	public virtual Shoe rowToEntity(DataRow row) {
		id = (string)row["id"];	
        color1 = STCommon.DecimalToColor((int)row["color1"]);
		color2 = STCommon.DecimalToColor((int)row["color2"]);
		reactionTimeMale = (double)row["reactionTimeMale"];
        reactionTimeFemale = (double)row["reactionTimeFemale"];
		runningSpeedMale = (double)row["runningSpeedMale"];
		runningSpeedFemale = (double)row["runningSpeedFemale"];
		displayReactionTimeMale = (double)row["displayReactionTimeMale"];
		displayReactionTimeFemale = (double)row["displayReactionTimeFemale"];
		displayRunningSpeedMale = (double)row["displayRunningSpeedMale"];
		displayRunningSpeedFemale = (double)row["displayRunningSpeedFemale"];
		return this;
	}
}

[System.Serializable]
public class ShoesComponent:UnityEngine.MonoBehaviour {
	public Shoe shoe;
}

/// <summary>
/// Describes a venue. isCustom and getVenueIdFromUrl both depend on url, which two of the
/// constructors build from the id.
/// </summary>
[System.Serializable]
public class VenueConfig {
	public string id;
	public string surface;
	public string display1;
	public string display2;
	public bool crowd;
	public bool umpire;
	public bool french;
	public List<AudioClip> ambientSounds;
	public string url;
	public Color menuBgnColour;
	public bool shadow;
	public bool netShadow;
	public string officials;
	public Color backboard;
	public Color courtSurface;
	public Color courtSurround;
	public string surfaceTexture;
	public string courtType;
	public string linesLogo;
	public string scuffMarks;
	public string tileImage;

	private bool initialized;

	/// <summary>
	/// Sets every passed field and builds url from the id through STUtils.constructInGameBundleUrl.
	/// </summary>
	public VenueConfig(string id, string surface, string display1, string display2, bool crowd, bool umpire, bool french, List<AudioClip> ambientSounds){
		if(!initialized) {
			this.id = string.Empty;
			this.surface = string.Empty;
			this.display1 = string.Empty;
			this.display2 = string.Empty;
			this.url = string.Empty;
			initialized = true;
		}
		
		this.id = id;
		this.surface = surface;
		this.display1 = display1;
		this.display2 = display2;
		this.crowd = crowd;
		this.umpire = umpire;
		this.french = french;
		this.ambientSounds = ambientSounds;
		this.url = STUtils.constructInGameBundleUrl(id);
	}

	/// <summary>
	/// Works like the constructor above but leaves ambientSounds null.
	/// </summary>
	public VenueConfig(string id, string surface, string display1, string display2, bool crowd, bool umpire, bool french){
		if(!initialized) {
			this.id = string.Empty;
			this.surface = string.Empty;
			this.display1 = string.Empty;
			this.display2 = string.Empty;
			this.url = string.Empty;
			initialized = true;
		}
		this.id = id;
		this.surface = surface;
		this.display1 = display1;
		this.display2 = display2;
		this.crowd = crowd;
		this.umpire = umpire;
		this.french = french;
		this.ambientSounds = null;
		this.url = STUtils.constructInGameBundleUrl(id);
	}

	/// <summary>
	/// Uses url as passed instead of building it, so a null or empty url here makes isCustom false.
	/// </summary>
	public VenueConfig(string id, string surface, string display1, string display2, bool crowd, bool umpire, bool french, List<AudioClip> ambientSounds, string url){
		if(!initialized) {
			this.id = string.Empty;
			this.surface = string.Empty;
			this.display1 = string.Empty;
			this.display2 = string.Empty;
			this.url = string.Empty;
			initialized = true;
		}
		
		this.id = id;
		this.surface = surface;
		this.display1 = display1;
		this.display2 = display2;
		this.crowd = crowd;
		this.umpire = umpire;
		this.french = french;
		this.ambientSounds = ambientSounds;
		this.url = url;
	}
	
	/// <summary>
	/// Starts id, surface, both displays and url as empty strings, so isCustom is false until url
	/// is set.
	/// </summary>
	public VenueConfig() {
		if(initialized) return;

		this.id = string.Empty;
		this.surface = string.Empty;
		this.display1 = string.Empty;
		this.display2 = string.Empty;
		this.url = string.Empty;
		initialized = true;
	}

	/// <summary>
	/// True for any non-empty url.
	/// </summary>
	public virtual bool isCustom {
		get { return(!string.IsNullOrEmpty(this.url)); }
	}

	public virtual Color tileBgnColour {
		get { return this.courtSurround; }
	}

	public virtual Color tileCourtColour {
		get { return this.courtSurface; }
	}

	public virtual string getVenueIdFromUrl() {
		string id = string.Empty;
		
		if(!string.IsNullOrEmpty(this.url)) {
			id = this.url.Substring(this.url.LastIndexOf("/") + 1).Split(new char[] {'@'})[0].ToLower();	
		}

		return id;
	}
}
