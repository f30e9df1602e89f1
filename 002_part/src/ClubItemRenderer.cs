/*
 * A clickable club menu tile: create picks a prefab by the data id, and setData stores the
 * ClubTileData and hooks the click. Both a UI click and STClicked dispatch the data through
 * selected.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ClubItemRenderer : ItemRenderer
{
	public ClubTileData tileData;
	public Signal1 selected = new Signal1(typeof(ClubTileData));
	public tk2dUIItem uiItem;

	public static Component create(TileData data)
	{
		// The ids "menuFriend" and "menuRanking" share the friend prefab. Any other id returns
		// null, which ItemRenderer.create passes on.
		switch (data.id)
		{
		    case "clothing":	return STUtils.createObject("Tiles/ClubTileClothing", typeof(ClubItemRenderer));
			case "menuTrophy":	return STUtils.createObject("Tiles/ClubTileTrophy", typeof(ClubItemRenderer));
			case "menuRacquet":	return STUtils.createObject("Tiles/ClubTileRacquet", typeof(ClubItemRenderer));
			case "menuShoe":	return STUtils.createObject("Tiles/ClubTileShoe", typeof(ClubItemRenderer));
			case "menuFriend":	return STUtils.createObject("Tiles/ClubTileFriend", typeof(ClubItemRenderer));
			case "menuRanking":	return STUtils.createObject("Tiles/ClubTileFriend", typeof(ClubItemRenderer));
		}
		return null;
	}

	public virtual void Awake()
	{
		this.uiItem = this.gameObject.GetComponent<tk2dUIItem>();
	}

	public virtual void prepareTile()
	{
		this.uiItem.OnClick += this.OnTileClick;
	}

	public override void setData(TileData data)
	{
		this.tileData = data as ClubTileData;
		this.prepareTile();
	}

	public override TileData getData()
	{
		return tileData;
	}

	private void OnTileClick()
	{
		selected.dispatch(tileData);
	}

	public override float length { get { return 15; } }

    /// <summary>
    /// Lets a caller trigger the same selection as a tap without going through the UI item.
    /// </summary>
    public override void STClicked()
    {
        this.OnTileClick();
    }
}
