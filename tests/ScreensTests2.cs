using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The club, clothes, appearance and login views, each switched to through App on the stand-in engine.
[Collection("Engine")]
public class ScreensTests2
{
	// A fresh engine and app with a male avatar; the player gets an id so the stores see it as logged in.
	private static App boot()
	{
		GameTest.NewDataFolder();
		App app = App.Instance();
		app.init();
		app.storeManager.accountStore.switchAvatar(false);
		app.storeManager.accountStore.playerAccount.playerId = "screens2";
		return app;
	}

	// Steps frames until the view's level is loaded and its controller started.
	private static T started<T>(string level, string objectName) where T : ViewContainer
	{
		for (int i = 0; i < 600; i++)
		{
			Host.Step();
			GameObject go = GameObject.Find(objectName);
			T view = go != null ? go.GetComponent<T>() : null;
			if (Application.loadedLevelName == level && view != null && view.enabled)
			{
				return view;
			}
		}
		throw new Exception(level + " not started; loaded: " + Application.loadedLevelName);
	}

	private static void loaded(string level)
	{
		for (int i = 0; i < 600 && Application.loadedLevelName != level; i++)
		{
			Host.Step();
		}
		Assert.Equal(level, Application.loadedLevelName);
	}

	private static List<T> all<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToList();
	}

	// A scene object that survives the level load, standing in for the view's scene content.
	private static GameObject sceneObject(string name, GameObject parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
		}
		else
		{
			UnityEngine.Object.DontDestroyOnLoad(go);
		}
		return go;
	}

	[Fact]
	public void ClubMenuListsTheSectionsAndATileOpensItsView()
	{
		App app = boot();
		app.pushView("ClubMenu");
		started<ClubMenu>("ClubMenu", "ClubMenuController");

		List<ClubItemRenderer> tiles = all<ClubItemRenderer>();
		Assert.Equal(6, tiles.Count);
		ClubItemRenderer clothing = tiles.First(t => (string)t.tileData.id == MenuNames.clothing);
		clothing.uiItem.OnClick();
		loaded("ClothesMenu");
	}

	[Fact]
	public void ClothesMenuListsTheKitsBuysUnpaidAndEquipsABoughtOne()
	{
		App app = boot();
		app.pushView("ClothesMenu", new Hashtable { { "Game Mode", "clubhouse" }, { "gaMode", "ClubHouse" } });
		started<ClothesMenu>("ClothesMenu", "ClothesMenuController");

		List<ClotheItemRenderer> tiles = all<ClotheItemRenderer>();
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
	public void ChangeAppearanceSceneChangesSkinAndNameAndSavesThem()
	{
		App app = boot();
		// The appearance controls: each two dots in a ring, with the children the dots look up.
		CustomizeAppearanceControl skin = null;
		foreach (string name in new[] { "HeadControl", "SkinControl", "HairColourControl" })
		{
			GameObject control = sceneObject(name, null);
			control.SetActive(false);
			CustomizeAppearanceControl ring = control.AddComponent<CustomizeAppearanceControl>();
			ring.nextbutton = sceneObject("Next", control).AddComponent<tk2dUIItem>();
			ring.prevButton = sceneObject("Prev", control).AddComponent<tk2dUIItem>();
			CustomizeAppearanceDot[] dots = new CustomizeAppearanceDot[2];
			for (int i = 0; i < dots.Length; i++)
			{
				GameObject dot = sceneObject("Dot" + i, control);
				sceneObject("Selected", dot);
				sceneObject("Dot", dot).AddComponent<tk2dSprite>();
				dots[i] = dot.AddComponent<CustomizeAppearanceDot>();
			}
			dots[0].next = dots[0].prev = dots[1];
			dots[1].next = dots[1].prev = dots[0];
			ring.firstDot = dots[0];
			control.SetActive(true);
			if (name == "SkinControl") skin = ring;
		}

		app.pushView("ChangeAppearanceScene");
		ChangeAppearanceScene scene = started<ChangeAppearanceScene>("ChangeAppearanceScene", "ChangeAppearanceSceneController");
		Assert.Equal(app.storeManager.accountStore.retrievePlayer().displayName, scene.nameInput.Text);

		skin.nextbutton.OnClick();
		scene.nameInput.Text = "Renamed";
		scene.saveChanges();
		PlayerAccount player = app.storeManager.accountStore.retrievePlayer();
		Assert.Equal("Renamed", player.displayName);
		Assert.True(player.displayNameSyncRequired);
		Assert.Equal(STCommon.HexToRGB(CharacterConfig.skinColor2), app.storeManager.accountStore.retrievePlayerAvatar().skinColour);
		Assert.True(app.storeManager.accountStore.retrievePlayerAvatar().syncRequired);
	}

	[Fact]
	public void LoginFromModeSelectionIsTheLoginChooserAndLeadsToGartenologin()
	{
		App app = boot();
		// The buttons the mode selection and login views look up by name.
		foreach (string name in new[] { "Login", "GameConfig", "MainMenu", "GarteNoButton", "FacebookButton", "GooglePlusButton", "GameCenterButton", "AnonymousButton" })
		{
			sceneObject(name, null).AddComponent<tk2dUIItem>();
		}
		app.pushView("ModeSelectionScene");
		started<ModeSelectionSceneController>("ModeSelectionScene", "ModeSelectionSceneController");

		GameObject.Find("Login").GetComponent<tk2dUIItem>().OnClick();
		AnonymousLoginController login = started<AnonymousLoginController>("Login", "LoginController");
		login.garteNoButton.OnClick();
		loaded("Gartenologin");
	}
}
