using System;
using UnityEngine;

/// <summary>
/// The club menu of the scroller test scene: added to a scroller object, it fills the object's
/// CenteredList with one club tile per club section (clothing, trophies, racquets, shoes, friends,
/// ranking).
/// </summary>
[Serializable]
public class ClubMenu : MonoBehaviour
{
	private static readonly string[] sections = { MenuNames.clothing, MenuNames.trophy, MenuNames.racquet, MenuNames.shoe, MenuNames.friend, MenuNames.ranking };

	private CenteredList menu;

	public virtual void Start()
	{
		menu = new CenteredList(gameObject);
		TileData[] data = new TileData[sections.Length];
		for (int i = 0; i < sections.Length; i++)
		{
			data[i] = new ClubTileData(sections[i]);
		}
		menu.setData(data);
	}

	public virtual void OnDestroy()
	{
		if (menu != null)
		{
			menu.dispose();
			menu = null;
		}
	}
}
