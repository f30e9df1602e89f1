/*
 * Shared base for match views that owns the TennisGame and its MatchConfig. It turns the game's
 * messenger events into saves, achievements, analytics and the choice of post-game view.
 * addListeners needs game to exist already, and removeListeners must see the same game. A match is
 * saved when it starts, on every score change and when paused while playing. A finish sets the
 * mode's end view and clears the save, and a null court cancels the match.
 */
using System;
using Boo.Lang;
using UnityEngine;

[Serializable]
public class GameViewBase : ViewContainer
{
	protected TennisGame game;
	protected MatchConfig match;
	/// <summary>
	/// Cleared by deleteSave, so after a finish pausing no longer saves; started stays true once
	/// the match has begun.
	/// </summary>
	private bool playing;
	private bool started;
	/// <summary>
	/// Counts only aces served by the user-controlled player.
	/// </summary>
	internal int numberOfAces;

	public override void prepare()
	{
		base.prepare();
		AudioManager.Instance().stopWithFadeOut();
		this.hideBackground();
	}

	public virtual string matchId
	{
		get
		{
			// Empty string before a match is assigned.
			return (this.match != null) ? this.match.id : string.Empty;
		}
	}

	private void matchForfeit()
	{
		this.app.storeManager.matchConfigurator.clearAll();
	}

	/// <summary>
	/// Chooses the end screen by game mode; practice and any unrecognised mode set no view.
	/// </summary>
	protected virtual void setPostGameView(bool won, bool forfeit, MatchConfig matchConfig)
	{
		string gameMode = this.match.gameMode;
		if (gameMode == "tour")
		{
			this.setPostTourGameView(won, forfeit, matchConfig);
		}
		else
		{
			if (gameMode == "practice")
				return;
			if (gameMode == "live")
			{
				this.setPostLiveGameView(won, forfeit, matchConfig);
			}
		}
	}

	protected virtual void setPostTourGameView(bool won, bool forfeit, MatchConfig matchConfig)
	{
		// A tour end view is set for a loss, a forfeit, or a win at gameLevel 5. Example: a won,
		// not forfeited match at level 3 returns here, while the same result at level 5 sets
		// TournamentEndView.
		if (won && !forfeit && !(won && matchConfig.gameLevel == 5))
			return;
		Hash param = new Hash();
		param.Add("tour", this.app.storeManager.tourStore.retrieveTour(matchConfig.seasonId, matchConfig.id));
		param.Add("won", won);
		param.Add("forfeit", forfeit);
		this.app.setOldView("TournamentEndView", param);
	}

	protected virtual void setPostLiveGameView(bool won, bool forfeit, MatchConfig matchConfig)
	{
		LiveEvent liveEvent = this.app.storeManager.liveStore.retrieveLiveEvent(matchConfig.id);
		// Replays never set the live end view. Otherwise it is shown unless the match was
		// forfeited, and daily and token matches show it even after a forfeit.
		if (!matchConfig.isReplay && (matchConfig.isDaily || matchConfig.isToken || !forfeit))
		{
			Hash param = new Hash();
			param.Add("liveEvent", liveEvent);
			param.Add("matchConfig", matchConfig);
			this.app.setOldView("LiveEventEndView", param);
		}
	}

	private void matchForfeitDialogue(bool forfeited)
	{
	}

	/// <summary>
	/// The end view is set before deleteSave, which also unhooks saveMatch so later score changes
	/// cannot resave the finished match.
	/// </summary>
	private void matchFinished(bool won, bool forfeited)
	{
		this.setPostGameView(won, forfeited, this.match);
		this.deleteSave();
	}

	/// <summary>
	/// Listeners come off before app.endMatch, so no further game event reaches this view.
	/// </summary>
	private void exit(bool won, bool forfeited)
	{
		this.removeListeners();
		this.showBackground();
		this.app.endMatch(won, forfeited, this.match);
		AudioManager.Instance().playSound("menu-sound");
	}

	/// <summary>
	/// With no game, both removing listeners and prepareToHide are skipped.
	/// </summary>
	public override void stop()
	{
		if (this.game != null)
		{
			this.removeListeners();
		}
		if (this.game != null)
		{
			this.game.prepareToHide();
		}
		base.stop();
	}

	/// <summary>
	/// Ten handlers are added here and the same ten are removed in removeListeners; exit and stop
	/// rely on the two lists staying in step.
	/// </summary>
	protected virtual void addListeners()
	{
		this.game.getMessenger().matchStarted += this.matchStarted;
		this.game.getMessenger().exitMatch += this.exit;
		this.game.getMessenger().matchForfeit += this.matchForfeit;
		this.game.getMessenger().matchForfeitDialogue += this.matchForfeitDialogue;
		this.game.getMessenger().changedVolume += this.changedVolume;
		this.game.getMessenger().aceHit += this.aceHit;
		this.game.getMessenger().winnerHit += this.winnerHit;
		this.game.getMessenger().scoreChanged += this.saveMatch;
		this.game.getMessenger().matchFinished += this.matchFinished;
		this.game.getMessenger().courtLoaded += this.courtMayBeLoaded;
	}

	protected virtual void removeListeners()
	{
		this.game.getMessenger().matchStarted -= this.matchStarted;
		this.game.getMessenger().exitMatch -= this.exit;
		this.game.getMessenger().matchForfeit -= this.matchForfeit;
		this.game.getMessenger().matchForfeitDialogue -= this.matchForfeitDialogue;
		this.game.getMessenger().changedVolume -= this.changedVolume;
		this.game.getMessenger().aceHit -= this.aceHit;
		this.game.getMessenger().winnerHit -= this.winnerHit;
		this.game.getMessenger().scoreChanged -= this.saveMatch;
		this.game.getMessenger().matchFinished -= this.matchFinished;
		this.game.getMessenger().courtLoaded -= this.courtMayBeLoaded;
	}

	private void changedVolume(double volume)
	{
		this.app.storeManager.settingsStore.store("soundVolume", volume);
	}

	private void aceHit(PlayerConfig server, PlayerConfig receiver)
	{
		if (server.userControlled)
		{
			this.app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.ace");
			this.numberOfAces++;
		}
		FlurryManager.logEvent("Ace scored", new Hash
		{
			{
				"player",
				server.id
			}
		});
		FlurryManager.logEvent("Ace conceeded", new Hash
		{
			{
				"player",
				receiver.id
			}
		});
	}

	private void winnerHit(PlayerConfig winner, PlayerConfig loser)
	{
		if (winner.userControlled)
		{
			this.app.storeManager.achievementService.achievementComplete("com.garteno.sticktennistour.hitWinner");
		}
	}

	protected virtual void saveMatch()
	{
		this.app.storeManager.matchConfigurator.storeMatch(this.match, this.game);
	}

	/// <summary>
	/// A null creator cancels the match through the app; otherwise courtLoaded, empty here and
	/// overridden by subclasses, continues the setup.
	/// </summary>
	private void courtMayBeLoaded(CourtBackgroundCreator bgCreator)
	{
		if (bgCreator == null)
		{
			this.backToMenu();
			return;
		}
		this.courtLoaded(bgCreator);
	}

	protected virtual void courtLoaded(CourtBackgroundCreator bgCreator)
	{
	}

	private void backToMenu()
	{
		this.app.cancelMatch();
	}

	private void matchStarted()
	{
		this.playing = true;
		this.started = true;
		this.saveMatch();
	}

	private void deleteSave()
	{
		this.playing = false;
		this.game.getMessenger().scoreChanged -= this.saveMatch;
		this.app.storeManager.matchConfigurator.clearMatch();
	}

	public override void dispose()
	{
		if (this.game != null)
		{
			this.game.dispose();
			this.game = null;
		}
	}

	public override void handleBackButton()
	{
		this.game.handleBackButton();
	}

	/// <summary>
	/// Does nothing before the match has started. It saves only while still playing, then pauses
	/// the game.
	/// </summary>
	public virtual void pauseGame()
	{
		if (this.started)
		{
			if (this.game != null)
			{
				if (this.playing)
				{
					this.saveMatch();
				}
				this.game.pause();
			}
		}
	}

	public virtual void resumeGame()
	{
		if (this.started && this.game != null)
		{
			this.game.resume();
		}
	}

	/// <summary>
	/// In each of the three modes, the first play flips a stored flag from 0 to 1 and logs
	/// First_mode_played once. Practice also logs a per-level event marked started, or restarted
	/// for replays. Modes other than practice, live and tour log nothing.
	/// </summary>
	protected virtual void logStartMatch()
	{
		string gameMode = this.match.gameMode;
		if (gameMode == "practice")
		{
			if (this.app.storeManager.settingsStore.retrieve("hasPlayedTraining") == 0.0)
			{
				this.app.storeManager.settingsStore.store("hasPlayedTraining", 1.0);
				FlurryManager.logEvent("First_mode_played", new Hash
				{
					{
						"Game Mode",
						"training"
					}
				});
			}
			string eventName = string.Format("Training_Level_{0}_Play", GameModes.getFlurryLevelFor(this.match.id));
			FlurryManager.logEvent(eventName, new Hash
			{
				{
					"Action",
					(!this.match.isReplay) ? "started" : "restarted"
				}
			});
			GAManager.logTrainingProgress(this.match.id, "start");
		}
		else if (gameMode == "live")
		{
			if (this.app.storeManager.settingsStore.retrieve("hasPlayedLive") == 0.0)
			{
				this.app.storeManager.settingsStore.store("hasPlayedLive", 1.0);
				FlurryManager.logEvent("First_mode_played", new Hash
				{
					{
						"Game Mode",
						"live"
					}
				});
			}
			GAManager.logLiveProgress(this.match.id, this.match.gameType, "start");
		}
		else if (gameMode == "tour")
		{
			if (this.app.storeManager.settingsStore.retrieve("hasPlayedTour") == 0.0)
			{
				this.app.storeManager.settingsStore.store("hasPlayedTour", 1.0);
				FlurryManager.logEvent("First_mode_played", new Hash
				{
					{
						"Game Mode",
						"tour"
					}
				});
			}
			GAManager.logTourProgress(this.match.id, this.match.gameLevel, "start");
		}
	}

	private void showScorecardAdvert()
	{
		if (this.app.storeManager.purchaseStore.hasPurchasedAnything())
		{
		}
	}

	private void hideScorecardAdvert()
	{
	}

	public virtual string getGameMode()
	{
		return this.match.gameMode;
	}

	/// <summary>
	/// Non-boss practice matches get Practice for service ids or level-2 timing ids and
	/// BallMachineGame otherwise. Boss practice and every other mode get Tennis.
	/// </summary>
	protected virtual TennisGame createTennisGame(MatchConfig match)
	{
		TennisGame result = null;
		if (match.gameMode == "practice" && !GameModes.isBoss(match.id))
		{
			if (GameModes.isService(match.id) || (GameModes.isTiming(match.id) && GameModes.isLevel2(match.id)))
			{
				result = new Practice();
			}
			else
			{
				result = new BallMachineGame();
			}
		}
		else
		{
			result = new Tennis();
		}
		return result;
	}
}
