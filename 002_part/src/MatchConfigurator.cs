/*
 * Saves an in-progress tennis match and rebuilds it later, and fills a MatchConfig with
 * mode-specific and equipment settings before play. storeMatch copies identifiers from the
 * MatchConfig and the engine state, encoded through engineCodec, into a CurrentMatchData record.
 * It caches that record in _restoreData and writes it to the current-match store. On resume,
 * restoreMatchConfig reloads the MatchConfig from the practice, tour or live store according to
 * the saved game mode and reattaches its finish system and score handler, and overlayRestoredState
 * decodes the saved engine state onto a running game's engine. clearMatch and clearAll reset the
 * _restoreData cache together with the store.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable()]
public class MatchConfigurator
{
	/// <summary>
	/// Shared by storeMatch, which encodes, and overlayRestoredState, which decodes, so both
	/// directions use the same per-type codecs registered once in the constructor.
	/// </summary>
	private JsonEngineCodec engineCodec;
	private StoreManager storeManager;
	private App app;
	/// <summary>
	/// Cached stored record; null means it is not loaded yet or was cleared, and the restoreData
	/// getter then reads the store again.
	/// </summary>
	private CurrentMatchData _restoreData;

	public MatchConfigurator(App app, StoreManager storeManager)
	{
		this.app = app;
		this.storeManager = storeManager;
		engineCodec = new JsonEngineCodec();
		// Maps each listed type to a codec; ReflectionObjectCodec covers the listed vector, point
		// and ScoreConfig types.
		engineCodec.addCustomCodec(new ReflectionObjectCodec(), new Type[] {typeof(Vector3d), typeof(Point3d), typeof(Vector3), typeof(ScoreConfig)});
		engineCodec.addCustomCodec(new AudioComponentCodec(), new Type[] {typeof(Audio)});
		engineCodec.addCustomCodec(new CourtBackgroundCodec(), new Type[] {typeof(CourtBackground)});
		engineCodec.addCustomCodec(new CourtBlurCodec(), new Type[] {typeof(CourtBlur)});
		engineCodec.addCustomCodec(new ParticipantsCodec(), new Type[] {typeof(Participants)});
		engineCodec.addCustomCodec(new PlayerAnimationCodec(), new Type[] {typeof(PlayerAnimation)});
		engineCodec.addCustomCodec(new ScoreboardCodec(), new Type[] {typeof(Scoreboard)});
		engineCodec.addCustomCodec(new OverlayBitmapCodec(), new Type[] {typeof(OverlayBitmap)});
		// ScorecardCodec is handed the codec being configured, so it can pass nested values back
		// through the same type mappings.
		engineCodec.addCustomCodec(new ScorecardCodec(engineCodec), new Type[] {typeof(Scorecard)});
		// All of these component types are routed to NullCodec rather than to a data-specific
		// codec.
		engineCodec.addCustomCodec(new NullCodec(), new Type[] {typeof(PlayerConfigComponent), typeof(MatchConfigComponent), typeof(Transform), typeof(MeshFilter), typeof(MeshRenderer), typeof(RacquetComponent), typeof(PositionSlider)});
	}

	/// <summary>
	/// Loads lazily; if the store returns null, the cache stays null and every later access queries
	/// the store again.
	/// </summary>
	public virtual CurrentMatchData restoreData
	{
		get
		{
			CurrentMatchData result;
			if (_restoreData != null)
			{
				result = _restoreData;
			}
			else
			{
				_restoreData = storeManager.currentMatchStore.retrieve();
				result = _restoreData;
			}
			return result;
		}
	}

	/// <summary>
	/// Drops the cache together with clearing the store, so the next restoreData read sees the
	/// cleared store rather than the old record.
	/// </summary>
	public virtual void clearMatch()
	{
		_restoreData = null;
		storeManager.currentMatchStore.clearMatch();
	}

	/// <summary>
	/// Same as clearMatch, but calls the store's full clear instead of its match-only clear.
	/// </summary>
	public virtual void clearAll()
	{
		_restoreData = null;
		storeManager.currentMatchStore.clear();
	}

	/// <summary>
	/// Builds a new record rather than updating the old one; the cast assumes encodeEngine yields a
	/// string. The record is cached before it is stored, so later hasStoredMatch and
	/// restoreMatchConfig calls read it without going back to the store.
	/// </summary>
	public virtual void storeMatch(MatchConfig config, TennisGame game)
	{
		CurrentMatchData data = new CurrentMatchData();
		data.matchId = config.id;
		data.matchGameMode = config.gameMode;
		data.matchGameLevel = config.gameLevel;
		data.matchPlayerId = config.player.id;
		data.matchOpponentId = config.opponent.id;
		data.matchStartTime = game.getMatchStartTime();
		data.seasonId = config.seasonId;
		data.matchEngineState = (string) engineCodec.encodeEngine(game.getEngine());
		_restoreData = data;
		storeManager.currentMatchStore.storeMatch(data);
		// Requests a full, blocking garbage collection right after each save.
		GC.Collect();
	}

	/// <summary>
	/// True only when a record exists and both matchId and matchEngineState are neither null nor
	/// empty; for example, a record with an id but an empty engine state reports false, so a
	/// restore never starts without engine data. Reading restoreData here may trigger a store read.
	/// </summary>
	public virtual bool hasStoredMatch()
	{
		bool result;
		if (restoreData != null)
		{
			result = RuntimeServices.EqualityOperator(restoreData.matchId, string.Empty) == false && RuntimeServices.EqualityOperator(restoreData.matchId, null) == false && RuntimeServices.EqualityOperator(restoreData.matchEngineState, string.Empty) == false && RuntimeServices.EqualityOperator(restoreData.matchEngineState, null) == false;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Returns null when no usable record exists or when the mode's store cannot find the match.
	/// For an unrecognised game mode, the result carries only matchStartTime and a null match.
	/// </summary>
	public virtual RestoredMatchData restoreMatchConfig()
	{
		if (!hasStoredMatch())
		{
			return null;
		}
		RestoredMatchData config = new RestoredMatchData();
		config.matchStartTime = restoreData.matchStartTime;
		string matchGameMode = restoreData.matchGameMode;
		// Practice matches get a FinishTraining component; boss ids get the boss finish system and
		// score handler, other ids get the regular training ones, and each handler shares the same
		// FinishTraining instance as the match.
		if (RuntimeServices.EqualityOperator(matchGameMode, "practice"))
		{
			config.match = storeManager.playersStore.retrieveMatch(restoreData.matchId);
			if (RuntimeServices.EqualityOperator(config.match, null))
			{
				return null;
			}
			config.match.celebrationLevel = 1;
			config.match.finishComponent = new FinishTraining();
			if (GameModes.isBoss(config.match.id))
			{
				config.match.finishSystem = typeof(FinishBossTrainingSystem);
				// The cast succeeds because finishComponent was assigned a FinishTraining just
				// above.
				config.match.postMatchScoreHandler = new PostBossPracticeScoreHandler(storeManager, (FinishTraining) config.match.finishComponent);
			}
			else
			{
				config.match.finishSystem = typeof(FinishTrainingSystem);
				config.match.postMatchScoreHandler = new PostPracticeScoreHandler(storeManager, (FinishTraining) config.match.finishComponent);
			}
			config.match.pracometer = true;
			config.oldView = "PracticeMenu";
		}
		else if (RuntimeServices.EqualityOperator(matchGameMode, "tour"))
		{
			// A tour match is looked up by season, match id and opponent id, all taken from the
			// saved record.
			config.match = storeManager.tourStore.retrieveMatch(restoreData.seasonId, restoreData.matchId, restoreData.matchOpponentId);
			if (RuntimeServices.EqualityOperator(config.match, null))
			{
				return null;
			}
			// The season id is copied onto the tour before the draw status is fetched, because
			// that lookup receives the tour object.
			Tour tour = storeManager.tourStore.retrieveTour(config.match.seasonId, config.match.id);
			tour.seasonId = config.match.seasonId;
			TourDrawStatus drawStatus = storeManager.tourStore.retrieveDrawStatus(tour);
			if (RuntimeServices.EqualityOperator(drawStatus, null))
			{
				// Unlike the other failure paths, a missing draw status throws instead of
				// returning null, so callers must be ready for an exception here.
				throw new System.NullReferenceException();
			}
			// configureTourMatch replaces gameLevel with the draw's current round; tour and
			// drawStatus are also returned under the "tour" and "drawStatus" keys for the caller.
			configureTourMatch(config.match, tour, drawStatus);
			config.additionalData = new Boo.Lang.Hash {{"tour", tour}, {"drawStatus", drawStatus}};
			config.oldView = "DrawView";
		}
		else if (RuntimeServices.EqualityOperator(matchGameMode, "live"))
		{
			config.match = storeManager.liveStore.retrieveMatch(restoreData.matchId);
			if (RuntimeServices.EqualityOperator(config.match, null))
			{
				return null;
			}
			// Live matches reuse the same finish wiring as a fresh live match.
			configureLiveMatch(config.match);
			config.oldView = "LiveMenu";
		}
		return config;
	}

	/// <summary>
	/// Returns exactly what restoreMatchConfig returns, including null.
	/// </summary>
	public virtual RestoredMatchData getRestartMatchData()
	{
		RestoredMatchData data = restoreMatchConfig();
		return (data == null) ? null : data;
	}

	/// <summary>
	/// Decodes the saved state over the engine already inside tennis, so the game must be built
	/// before this call. The method returns without change when no record can be loaded.
	/// </summary>
	public virtual void overlayRestoredState(TennisGame tennis)
	{
		if (RuntimeServices.EqualityOperator(restoreData, null) && !hasStoredMatch())
		{
			return;
		}
		engineCodec.decodeOverEngine(restoreData.matchEngineState, tennis.getEngine());
	}

	/// <summary>
	/// Works in order: venue kit overrides, common settings, mode-specific setup, then the player's
	/// own equipment. The equipment step at the end sets the player's kit, secondary and hat
	/// colours from the clothes record, after the venue step has run.
	/// </summary>
	public virtual void configureMatch(MatchConfig match)
	{
		// For this one venue id, both players' kit and hat colours are set to the same fixed
		// colour.
		if (RuntimeServices.EqualityOperator(match.venue.id, "wimbledon"))
		{
			match.player.kitColour = STCommon.HexToRGB("FFFFFF");
			match.player.hatColour = STCommon.HexToRGB("FFFFFF");
			match.opponent.kitColour = STCommon.HexToRGB("FFFFFF");
			match.opponent.hatColour = STCommon.HexToRGB("FFFFFF");
			// The secondary colour is overridden for both players only when the player's female
			// flag is false; the opponent's own flag is not checked.
			if (!match.player.female)
			{
				match.player.kitSecondaryColour = STCommon.HexToRGB("FFFFFF");
				match.opponent.kitSecondaryColour = STCommon.HexToRGB("FFFFFF");
			}
		}
		// initialVolume is read from settings under the key "soundVolume".
		match.initialVolume = storeManager.settingsStore.retrieve("soundVolume");
		match.isChampionship = false;
		match.gameModeLogoName = match.gameMode;
		// The dialogue starts hidden, and its message text is set per mode below; for an
		// unrecognised mode, the text stays as create() left it.
		match.forfeitDialogue = ForfeitDialogue.create();
		match.forfeitDialogue.gameObject.SetActive(false);
		// Input is mouse on non-mobile platforms and touch on mobile; the player is
		// user-controlled and the opponent is not.
		if (!StickTennis.isMobile())
		{
			match.userControlMethod = UserControlOptions.mouse;
		}
		else
		{
			match.userControlMethod = UserControlOptions.touch;
		}
		match.player.userControlled = true;
		match.opponent.userControlled = false;
		string matchGameMode = match.gameMode;
		if (RuntimeServices.EqualityOperator(matchGameMode, "practice"))
		{
			// Practice and tour build gameType from numberOfSets; the live branch leaves gameType
			// as it was already set on the match.
			match.gameType = new GameType(match.numberOfSets);
			this.configurePracticeMatch(match);
			match.forfeitDialogue.message.text = StringsStore.Get("trainingForfeitMessage");
		}
		else if (RuntimeServices.EqualityOperator(matchGameMode, "tour"))
		{
			match.gameType = new GameType(match.numberOfSets);
			match.forfeitDialogue.message.text = StringsStore.Get("tourForfeitMessage");
		}
		else if (RuntimeServices.EqualityOperator(matchGameMode, "live"))
		{
			this.configureLiveMatch(match);
			// Daily and token live matches share one forfeit message; all other live matches get
			// the level message.
			if (match.isDaily || match.isToken)
			{
				match.forfeitDialogue.message.text = StringsStore.Get("liveForfeitMessage");
			}
			else
			{
				match.forfeitDialogue.message.text = StringsStore.Get("liveLevelForfeitMessage");
			}
		}
		// The opponent always gets the standard racquet, whatever the player owns.
		match.opponentRacquet = storeManager.configStore.retrieveRacquet("standard");
		STAvatar avatar = ((STPlayer) storeManager.accountStore.playerAccount).avatar;
		string racquetId = avatar.racquet;
		// An avatar item is used only when its id is set and purchased; otherwise the default id
		// is used. If the config store has no entry for the chosen id, the default is looked up
		// instead. For example, a purchased racquet id missing from config ends up as "standard".
		// Clothes and shoes follow the same pattern.
		if (string.IsNullOrEmpty(racquetId) || !storeManager.purchaseStore.isPurchased(racquetId))
		{
			racquetId = "standard";
		}
		Racquet r = storeManager.configStore.retrieveRacquet(racquetId);
		if (RuntimeServices.EqualityOperator(r, null))
		{
			r = storeManager.configStore.retrieveRacquet("standard");
		}
		match.playerRacquet = r;
		string clothesId = avatar.clothes;
		if (string.IsNullOrEmpty(clothesId) || !storeManager.purchaseStore.isPurchased(clothesId))
		{
			clothesId = "M_F_standard";
		}
		Clothes clothes = storeManager.configStore.retrieveClothes(clothesId);
		if (RuntimeServices.EqualityOperator(clothes, null))
		{
			clothes = storeManager.configStore.retrieveClothes("M_F_standard");
		}
		match.player.kitColour = clothes.kitColour;
		match.player.kitSecondaryColour = clothes.kitSecondaryColour;
		// The hat takes the clothes' primary kit colour, not a separate hat colour.
		match.player.hatColour = clothes.kitColour;
		string shoeId = avatar.shoes;
		if (string.IsNullOrEmpty(shoeId) || !storeManager.purchaseStore.isPurchased(shoeId))
		{
			shoeId = "stickBasic";
		}
		Shoe shoe = storeManager.configStore.retrieveShoe(shoeId);
		if (RuntimeServices.EqualityOperator(shoe, null))
		{
			shoe = storeManager.configStore.retrieveShoe("stickBasic");
		}
		// Running speed and reaction time come from the shoe, picking the male or female value by
		// the player's female flag.
		match.player.runSpeed = ((!match.player.female) ? shoe.runningSpeedMale : shoe.runningSpeedFemale);
		match.player.reactionTime = ((!match.player.female) ? shoe.reactionTimeMale : shoe.reactionTimeFemale);
	}

	/// <summary>
	/// Runs three independent checks on the id (timing, service, placement), so an id matching
	/// several categories ends with the last block's practiceSystem and components. Within each
	/// category, only the first matching level branch applies, and the branch order differs between
	/// categories.
	/// </summary>
	private void configurePracticeMatch(MatchConfig match)
	{
		if (GameModes.isTiming(match.id))
		{
			if (GameModes.isAdvance(match.id))
			{
				// The numeric arguments and delivery lists are per-level tuning data; their
				// meaning lives in PracticeTiming and BallMachineConfig.
				match.practiceComponent = new PracticeTiming(5, 15, false);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepMediumLeft, Delivery.shortMediumRight, Delivery.shortMediumLeft, Delivery.shortWideRight, Delivery.deepNarrowLeft, Delivery.shortMediumLeft, Delivery.deepNarrowRight, Delivery.shortWideLeft, Delivery.deepMediumRight, Delivery.shortWideRight}));
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isIntermediate(match.id))
			{
				match.practiceComponent = new PracticeTiming(5, 20, false);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepMediumLeft, Delivery.deepMediumRight, Delivery.shortWideLeft, Delivery.shortWideRight}));
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isNovice(match.id))
			{
				match.practiceComponent = new PracticeTiming(2, 15, false);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepNarrowLeft, Delivery.deepNarrowRight}));
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isNovice2(match.id))
			{
				// The level-2 timing drills pass true as the third argument, use an empty
				// placement target list, and set net approach to zero for both players.
				match.practiceComponent = new PracticeTiming(15, 1, true);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.longNarrowRight, Delivery.longNarrowLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {});
				match.opponent.netApproachProbability = 0;
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isIntermediate2(match.id))
			{
				match.practiceComponent = new PracticeTiming(25, 2, true);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.longNarrowRight, Delivery.longMediumRight, Delivery.shortNarrowRight, Delivery.shortNarrowLeft, Delivery.longMediumLeft, Delivery.longNarrowLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {});
				match.opponent.netApproachProbability = 0;
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isAdvanced2(match.id))
			{
				match.practiceComponent = new PracticeTiming(35, 3, true);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.longNarrowRight, Delivery.longMediumRight, Delivery.shortNarrowRight, Delivery.shortNarrowLeft, Delivery.longMediumLeft, Delivery.longNarrowLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {});
				match.opponent.netApproachProbability = 0;
				match.player.netApproachProbability = 0;
			}
			match.practiceSystem = "Timing";
			match.pracometer = true;
		}
		// The three first-tier service levels use PracticeService and set no ball machine here;
		// the level-2 variants use PracticePlacement with a two-delivery ball machine.
		if (GameModes.isService(match.id))
		{
			if (GameModes.isAdvance(match.id))
			{
				match.practiceComponent = new PracticeService(5, 6, PracticeService.Type.Flamer);
			}
			else if (GameModes.isIntermediate(match.id))
			{
				match.practiceComponent = new PracticeService(2, 6, PracticeService.Type.Flamer);
			}
			else if (GameModes.isNovice(match.id))
			{
				match.practiceComponent = new PracticeService(3, 10, PracticeService.Type.Serve);
			}
			else if (GameModes.isNovice2(match.id))
			{
				match.practiceComponent = new PracticePlacement(3, 10, false, true);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.shortMediumRight, Delivery.shortMediumLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.netLeft, PlacementTarget.netRight, PlacementTarget.farLeft, PlacementTarget.farRight, PlacementTarget.nearLeft, PlacementTarget.nearRight});
				match.opponent.netApproachProbability = 0;
			}
			else if (GameModes.isIntermediate2(match.id))
			{
				match.practiceComponent = new PracticePlacement(5, 10, false);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.shortMediumRight, Delivery.shortMediumLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.nearLeft, PlacementTarget.nearRight});
				match.opponent.netApproachProbability = 0;
			}
			else if (GameModes.isAdvanced2(match.id))
			{
				match.practiceComponent = new PracticePlacement(8, 10, false);
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.shortMediumRight, Delivery.shortMediumLeft}));
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.sideRight, PlacementTarget.nearRight, PlacementTarget.nearLeft, PlacementTarget.sideLeft});
				match.opponent.netApproachProbability = 0;
			}
			// Ids not classed as level 2 get near-left and near-right targets; level-2 ids keep
			// the targets chosen above.
			if (!GameModes.isLevel2(match.id))
			{
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.nearLeft, PlacementTarget.nearRight});
			}
			match.practiceSystem = "Service";
			match.pracometer = true;
		}
		// Placement drills turn the pracometer off, while timing and service drills turn it on.
		if (GameModes.isPlacement(match.id))
		{
			if (GameModes.isAdvance(match.id))
			{
				match.practiceComponent = new PracticePlacement(10, 15, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.farLeft, PlacementTarget.farRight, PlacementTarget.nearLeft, PlacementTarget.nearRight, PlacementTarget.netLeft, PlacementTarget.netRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepMediumLeft, Delivery.deepMediumRight, Delivery.shortWideLeft, Delivery.deepMediumRight, Delivery.netNarrowLeft, Delivery.netNarrowRight, Delivery.deepMediumRight, Delivery.deepMediumLeft, Delivery.shortMediumRight, Delivery.shortMediumLeft}));
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isAdvanced2(match.id))
			{
				match.practiceComponent = new PracticePlacement(10, 11, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.farLeft, PlacementTarget.farRight, PlacementTarget.nearLeft, PlacementTarget.nearRight, PlacementTarget.netLeft, PlacementTarget.netRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.shortNarrowRight, Delivery.shortNarrowLeft, Delivery.deepNarrowRight, Delivery.deepNarrowLeft, Delivery.netNarrowRight, Delivery.netNarrowLeft, Delivery.deepMediumRight, Delivery.deepMediumLeft}));
			}
			else if (GameModes.isIntermediate(match.id))
			{
				match.practiceComponent = new PracticePlacement(10, 15, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.farLeft, PlacementTarget.farRight, PlacementTarget.nearLeft, PlacementTarget.nearRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepNarrowLeft, Delivery.deepMediumRight, Delivery.deepMediumLeft, Delivery.deepNarrowRight, Delivery.deepMediumRight, Delivery.deepMediumLeft, Delivery.deepMediumRight}));
			}
			else if (GameModes.isIntermediate2(match.id))
			{
				match.practiceComponent = new PracticePlacement(3, 10, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.netLeft, PlacementTarget.netRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepNarrowLeft, Delivery.deepNarrowRight, Delivery.deepNarrowLeft}));
				match.player.netApproachProbability = 0;
			}
			else if (GameModes.isNovice(match.id))
			{
				match.practiceComponent = new PracticePlacement(5, 15, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.farLeft, PlacementTarget.farRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.deepNarrowLeft, Delivery.deepNarrowRight, Delivery.deepNarrowLeft}));
			}
			else if (GameModes.isNovice2(match.id))
			{
				match.practiceComponent = new PracticePlacement(4, 10, false);
				match.placementTarget = new PlacementTargetComponent(new PlacementTarget[] {PlacementTarget.farLeft, PlacementTarget.farRight});
				match.ballMachine = new BallMachineConfig(new List<Delivery>(new Delivery[] {Delivery.shortMediumLeft, Delivery.shortMediumRight}));
				match.player.netApproachProbability = 0;
			}
			match.practiceSystem = "Placement";
			match.pracometer = false;
		}
	}

	/// <summary>
	/// The celebration level is 2 only when gameLevel is 5 on entry, otherwise 1; it is decided
	/// before gameLevel is replaced by the draw's current round. For example, entering with level 5
	/// gives celebration 2, and the level then becomes currentRound.
	/// </summary>
	public virtual void configureTourMatch(MatchConfig match, Tour tour, TourDrawStatus drawStatus)
	{
		match.celebrationLevel = ((match.gameLevel != 5) ? 1 : 2);
		match.finishSystem = typeof(FinishTourSystem);
		match.finishComponent = new FinishTour();
		match.postMatchScoreHandler = new PostTourScoreHandler(storeManager, drawStatus, (FinishTour) match.finishComponent);
		match.gameLevel = (int) drawStatus.currentRound;
	}

	/// <summary>
	/// Used both when configuring a new live match and when restoring one; the score handler shares
	/// the FinishLive instance set on the match.
	/// </summary>
	public virtual void configureLiveMatch(MatchConfig match)
	{
		match.celebrationLevel = 1;
		match.finishSystem = typeof(FinishLiveSystem);
		match.finishComponent = new FinishLive();
		match.postMatchScoreHandler = new PostLiveScoreHandler(storeManager, (FinishLive) match.finishComponent);
	}
}
