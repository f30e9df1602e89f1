using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The club view: a CenteredList with one club tile per club section (clothing, trophies, racquets,
/// shoes, friends, ranking); a tile leads to that section's view. Added to a scroller object at
/// runtime (the scroller test scene), it fills that object's list.
/// </summary>
[Serializable]
public class ClubMenu : ViewContainer
{
	private static readonly string[] sections = { MenuNames.clothing, MenuNames.trophy, MenuNames.racquet, MenuNames.shoe, MenuNames.friend, MenuNames.ranking };

	private CenteredList menu;

	// The list's scroller; when not set (component added at runtime) the list is built on this object.
	public GameObject scroller;

	public override void prepare()
	{
		base.prepare();
		// Opened with no store manager, the app is initialised first so the settings exist.
		if (app.storeManager == null)
		{
			app.init();
		}
		menu = new CenteredList(scroller != null ? scroller : gameObject);
		setMenuData();
	}

	public override void start()
	{
		base.start();
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClubItemRenderer itemRenderer = (ClubItemRenderer)menu.itemRenderers[i];
			itemRenderer.selected.add(sectionSelected);
		}
	}

	public override void stop()
	{
		for (int i = 0; i < menu.itemRenderers.Count; i++)
		{
			ClubItemRenderer itemRenderer = (ClubItemRenderer)menu.itemRenderers[i];
			itemRenderer.selected.remove(sectionSelected);
		}
		base.stop();
	}

	public override void dispose()
	{
		if (menu != null)
		{
			menu.dispose();
			menu = null;
		}
		base.dispose();
	}

	public override void handleBackButton()
	{
		app.popView();
	}

	private void setMenuData()
	{
		TileData[] data = new TileData[sections.Length];
		for (int i = 0; i < sections.Length; i++)
		{
			data[i] = new ClubTileData(sections[i]);
		}
		menu.setData(data);
		// The saved position is used only if inside the list; 0 needs no scroll.
		int lastPosition = (int)app.storeManager.settingsStore.retrieve("clubMenuPosition");
		if (lastPosition > 0 && lastPosition < data.Length)
		{
			menu.autoScrollToIndex(lastPosition);
		}
	}

	private void sectionSelected(ClubTileData data)
	{
		string view = null;
		switch ((string)data.id)
		{
			case MenuNames.clothing:	view = "ClothesMenu"; break;
			case MenuNames.trophy:		view = "TrophyCabinet"; break;
			case MenuNames.racquet:		view = "RacquetsMenu"; break;
			case MenuNames.shoe:		view = "ShoesMenu"; break;
			case MenuNames.friend:		view = "FriendsScene"; break;
			case MenuNames.ranking:		view = "RankingScene"; break;
		}
		if (view == null)
		{
			return;
		}
		// Saving the position reopens the menu on this tile next time.
		app.storeManager.settingsStore.store("clubMenuPosition", (double)menu.currentPosition);
		// The shops read the analytics labels from the view data.
		app.pushView(view, new Hashtable { { Id.flurryGameMode, Id.flurryClubHouse }, { Id.gaMode, Id.gaClubHouse } });
	}
}
