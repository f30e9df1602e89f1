using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Background/foreground, push, rating, strings, downloads, achievements, ads, sharing, developer views,
/// the bundled data read through the game's stores, and App/ViewContainer lifetimes.
/// </summary>
[Collection("Engine")]
public class MiscJobTests
{
	// Runs action with Debug.LogError's output (standard error) captured, and returns that output.
	static string errorsOf(Action action)
	{
		TextWriter old = Console.Error;
		StringWriter errors = new StringWriter();
		Console.SetError(errors);
		try { action(); }
		finally { Console.SetError(old); }
		return errors.ToString();
	}

	[Fact]
	public void StoresOpenWithoutErrorsAndReadTheBundledData()
	{
		GameTest.NewDataFolder();
		App app = null;
		string errors = errorsOf(() => { app = App.Instance(); app.init(); });
		Assert.DoesNotContain("Error:", errors);
		StoreManager stores = app.storeManager;
		stores.accountStore.insertDefaultPlayerIfEmpty();
		stores.accountStore.switchAvatar(false);
		MatchConfig drill = stores.playersStore.retrieveMatch("practiceM1");
		Assert.NotNull(drill.opponent);
		Assert.Equal(1.0, stores.configStore.retrieveRacquet("standard").powerFactor);
		Assert.Equal("Deuce", StringsStore.Get("overlayDeuce"));
		List<Tour> tours = stores.tourStore.retrieveTours();
		Assert.Equal("1", tours[0].matchId);
		Assert.Equal(63, tours[0].players.Count);
	}

	[Fact]
	public void AppIsKeptAcrossALevelLoadAndAViewStartsOnlyWhenEnabled()
	{
		GameTest.NewDataFolder();
		App app = App.Instance();
		Assert.Same(app, App.Instance());
		Application.LoadLevel("ModeSelectionScene");
		Host.Step();
		Assert.True(app);
		Assert.Same(app, App.Instance());
		Assert.Single(Object.FindObjectsOfType(typeof(App)));
		ViewContainer view = GameObject.Find("ModeSelectionSceneController").GetComponent<ViewContainer>();
		tk2dUIItem config = GameObject.Find("GameConfig").GetComponent<tk2dUIItem>();
		Assert.True(view.prepared);
		Assert.False(view.enabled);
		Assert.Null(config.OnClick);
		view.enabled = true;
		Assert.NotNull(config.OnClick);
	}

	// J27: the strings come from the device language's database, English when the game has none for it.
	[Theory]
	[InlineData(SystemLanguage.Spanish, "Iguales")]
	[InlineData(SystemLanguage.French, "\u00c9galit\u00e9")]
	[InlineData(SystemLanguage.German, "Deuce")]
	public void StringsFollowTheDeviceLanguage(SystemLanguage language, string deuce)
	{
		GameTest.NewDataFolder();
		Host.Language = language;
		try
		{
			App.Instance().init();
			Assert.Equal(deuce, StringsStore.Get("overlayDeuce"));
		}
		finally { Host.Language = SystemLanguage.English; }
	}
}
