/*
 * Reports a completed achievement to Game Center and to Google Play, but only to each service that
 * is supported and has a logged-in user. It can also reset all Game Center achievements. Every
 * platform call is asynchronous, and its callback only logs whether it succeeded. The cache and
 * queue collections are rebuilt both on construction and when the app returns from the background.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

[Serializable]
public class AchievementService
{
	private Hashtable cache;

	private string sending;

	private bool loading;

	private List<string> queue;

	public AchievementService()
	{
		this.init();
	}

	/// <summary>
	/// Replaces the cache and queue with new empty collections, so nothing collected before
	/// backgrounding carries over.
	/// </summary>
	public virtual void returnFromBackground()
	{
		this.init();
	}

	private void init()
	{
		this.cache = new Boo.Lang.Hash();
		this.queue = new List<string>();
	}

	public virtual void incrementAchievement(string id)
	{
	}

	public virtual void achievementComplete(string id)
	{
		// Copied into a local so both callbacks below can capture it.
		string reportAchievementId = id;
		if (GameCenterService.isSupported() && App.Instance().storeManager.gameCenterService.isLoggedIn())
		{
			App.Instance().log(reportAchievementId);
			// A progress of 100.0 reports the achievement as fully complete.
			Social.ReportProgress(reportAchievementId, 100.0, delegate(bool result)
			{
				App.Instance().log((!result) ? string.Concat("GC Failed to report achievement:", reportAchievementId) : string.Concat("GC Reported achievement:", reportAchievementId));
			});
		}
		if (GooglePlayService.isSupported() && App.Instance().storeManager.googlePlayService.isLoggedIn())
		{
			// Google Play uses its own ids, so the Game Center id is translated through the
			// Achievements table. An id with no entry there comes back as null from the as cast.
			string googleAchievementId = Achievements.googleAchievemtsIds[reportAchievementId] as string;
			App.Instance().log("googleId" + googleAchievementId);
			App.Instance().storeManager.googlePlayService.gpgPlatform.ReportProgress(googleAchievementId, 100.0, delegate(bool result)
			{
				App.Instance().log((!result) ? string.Concat("PLAY: Failed to report achievement ", googleAchievementId) : string.Concat("PLAY: Reported achievement ", googleAchievementId));
			});
		}
	}

	public virtual void showGameCentre(MouseEvent @event)
	{
	}

	public virtual void resetAchievements()
	{
		if (GameCenterService.isSupported() && App.Instance().storeManager.gameCenterService.isLoggedIn())
		{
			App.Instance().log("RESET GC Achi");
			// Only Game Center achievements are reset. The result arrives later in
			// resetAchievementsHandler.
			GameCenterPlatform.ResetAllAchievements(new Action<bool>(this.resetAchievementsHandler));
		}
	}

	private void resetAchievementsHandler(bool status)
	{
		if (status)
		{
			App.Instance().log("Achievements successfully resetted!");
		}
		else
		{
			App.Instance().log("Achievements reset failure!");
		}
	}

	public virtual void loadAchievements()
	{
	}
}
