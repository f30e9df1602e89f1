/*
 * Base class for every list tile renderer, plus a factory that maps a tile data object to the
 * renderer built for it. Subclasses override setData, getData, prepareTile, length and STClicked.
 * The defaults here do nothing, return null or report a length of 0.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemRenderer : MonoBehaviour
{
	// Factory de Itemrenderers, da create no tiledata passado
	// e retorna o itemrenderer relativo
	public static ItemRenderer create(TileData data)
	{
		ItemRenderer renderer = null;
		// Matches the exact runtime type, so a subclass of any listed data type, or an unlisted
		// type, falls through and null is returned.
		Type type = data.GetType();
		if (type == typeof(MainMenuTileData))
			renderer = (ItemRenderer) MainMenuItemRenderer.create(data);
		else if (type == typeof(PracticeTileData))
			renderer = (ItemRenderer) PracticeItemRenderer.create(data);
		else if (type == typeof(ClubTileData))
			renderer = (ItemRenderer) ClubItemRenderer.create(data);
		else if (type == typeof(ClotheTileData))
			renderer = (ItemRenderer) ClotheItemRenderer.create(data);
		else if (type == typeof(RacquetTileData))
			renderer = (ItemRenderer) RacquetItemRenderer.create(data);
		else if (type == typeof(ShoeTileData))
			renderer = (ItemRenderer) ShoeItemRenderer.create(data);
		else if (type == typeof(TourTileData))
			renderer = (ItemRenderer) TourItemRenderer.create(data);
		else if (type == typeof(PlayerRankTileData))
			renderer = (ItemRenderer) PlayerRankItemRenderer.create(data);
		else if (type == typeof(FriendTileData))
			renderer = (ItemRenderer) FriendItemRenderer.create(data);
		else if (type == typeof(LiveTileData))
			renderer = (ItemRenderer) LiveItemRenderer.create(data);
        else if (type == typeof(TrophyTileData))
			renderer = (ItemRenderer) TrophyItemRenderer.create(data);
		else if (type == typeof(DrawPanelItemData))
			renderer = (ItemRenderer) DrawPanelContent.create(data);
		else if (type == typeof(RankTileData))
			renderer = (ItemRenderer) RankItemRenderer.create(data);

		return renderer;
	}

	public virtual void setData(TileData data) {}


	public virtual TileData getData() { return null; }

	// Fills the tile's display from its data; subclasses do the work.
	public virtual void prepareTile() {}

	/// <summary>
	/// The extent of the tile, which the lists use for layout; it is 0 unless a subclass overrides
	/// it.
	/// </summary>
	public virtual float length { get { return 0; } }

    public virtual void STClicked()
    {
        
    }
}
