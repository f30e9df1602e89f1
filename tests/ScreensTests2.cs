using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameTest;

// The club, clothes and login views, each switched to through App on the stand-in engine (the appearance view: ClubJobTests).
[Collection("Engine")]
public class ScreensTests2
{
	// A fresh engine and app with a male avatar; the player gets an id so the stores see it as logged in.
	private static App boot()
	{
		GameTest.NewDataFolder();
		return Boot("screens2");
	}

	[Fact]
	public void ClubMenuListsTheSectionsAndATileOpensItsView()
	{
		App app = boot();
		app.pushView("ClubMenu");
		Started<ClubMenu>("ClubMenu");

		List<ClubItemRenderer> tiles = All<ClubItemRenderer>();
		Assert.Equal(6, tiles.Count);
		ClubItemRenderer clothing = tiles.First(t => (string)t.tileData.id == MenuNames.clothing);
		clothing.uiItem.OnClick();
		Loaded("ClothesMenu");
	}

	[Fact]
	public void ClothesMenuListsTheKitsBuysUnpaidAndEquipsABoughtOne()
	{
		App app = boot();
		app.pushView("ClothesMenu", new Hashtable { { "Game Mode", "clubhouse" }, { "gaMode", "ClubHouse" } });
		Started<ClothesMenu>("ClothesMenu");

		List<ClotheItemRenderer> tiles = All<ClotheItemRenderer>();
		Assert.Equal(app.storeManager.configStore.retrieveAllClothes().Count, tiles.Count);
		ClotheItemRenderer worn = tiles.Single(t => t.tileData.inUse);
		Assert.Equal(app.storeManager.accountStore.retrievePlayerAvatar().clothes, worn.tileData._id);

		// Billing answers unpaid: the kit stays unbought.
		ClotheItemRenderer other = tiles.First(t => !t.tileData.bought);
		other.buyButton.OnClick();
		Host.Step(5);
		Assert.False(other.tileData.bought);

		// Once bought, select puts it on the avatar.
		other.tileData.bought = true;
		other.setData(other.tileData);
		other.selectButton.OnClick();
		Assert.True(other.tileData.inUse);
		Assert.False(worn.tileData.inUse);
		Assert.Equal(other.tileData._id, app.storeManager.accountStore.retrievePlayerAvatar().clothes);
	}

	[Fact]
	public void LoginFromModeSelectionIsTheLoginChooserAndLeadsToGartenologin()
	{
		App app = boot();
		app.pushView("ModeSelectionScene");
		Started<ModeSelectionSceneController>("ModeSelectionScene");

		Click("Login");
		AnonymousLoginController login = Started<AnonymousLoginController>("Login");
		login.garteNoButton.OnClick();
		Loaded("Gartenologin");
	}
}
