/*
 * Shows one earned trophy from a TrophyTileData. setData stores the data, and prepareTile shows
 * the award date and loads the trophy image. A click on the tile dispatches selected with its
 * data.
 */
using System;

using UnityEngine;


/// <summary>
/// Trophy Item Renderer
/// </summary>
[Serializable]
public class TrophyItemRenderer : ItemRenderer
{

    public Signal1 selected;
    public TrophyTileData tileData;
    public tk2dUIItem uiItem;
    public BoxCollider box;
    public tk2dTextMesh time;
    public SmartSprite trophyImage;

    public TrophyItemRenderer()
    {
        selected = new Signal1(typeof(TrophyTileData));
    }

    public static TrophyItemRenderer create(TileData data)
    {
        return (TrophyItemRenderer)STUtils.createObject("Tiles/TrophyTile", typeof(TrophyItemRenderer));
    }

    #region component

    public virtual void Awake()
    {
        uiItem = this.gameObject.GetComponent<tk2dUIItem>();
        // Subscribed once in Awake, so later setData calls do not add more handlers.
        uiItem.OnClick += this.OnTileClick;
    }


    public override float length
    {
        // Uses the collider's width, where the other tiles use its height.
        get { return box.size.x; }
    }

    public override void prepareTile()
    {
        // trophy.time is cast to uint, converted by unixTimeStampToDateTime, and shown as
        // MM/dd/yy.
        DateTime dateTime = timestamp.unixTimeStampToDateTime((uint)tileData.trophy.time);
        time.text = dateTime.ToString("MM/dd/yy");
        // The silhouette sprite name is passed to load together with the image URL.
        trophyImage.load(tileData.trophy.image.normalURL, "trophySilhouette");
    }

    #endregion

    public override void setData(TileData data)
    {
        tileData = data as TrophyTileData;
        prepareTile();
    }

    public override TileData getData()
    {
        return tileData;
    }

    private void OnTileClick()
    {
        selected.dispatch(tileData);
    }

    public virtual void OnDestroy()
    {
        tileData = null;
        uiItem = null;
    }
}
