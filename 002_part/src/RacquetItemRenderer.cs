/*
 * Fills a tile for one racquet from a RacquetTileData. setData stores the data, and prepareTile
 * shows the price, the two colours, the title, and the accuracy and power values. For the
 * Dominator WB racquet it shows that racquet's logo in place of the stats block.
 */
using System;

using UnityEngine;



/// <summary>
/// Racquet Item Renderer
/// </summary>
[Serializable]
public class RacquetItemRenderer : ItemRenderer
{

    public RacquetTileData tileData;
    public tk2dSprite detail;
    public tk2dSprite high;
    public tk2dSprite low;
    public TextMesh price;
    public CCText title;
    public CCText accuracy;
    public CCText power;
    public GameObject stats;
    public GameObject dominatorWbLogo;

    // static functions
    public static RacquetItemRenderer create(TileData data)
    {
        return (RacquetItemRenderer)STUtils.createObject("Tiles/RacquetTile", typeof(RacquetItemRenderer));
    }

    #region component

    public virtual void Awake()
    {
    }

    public override float length
    {
        // Fixed length, independent of the prefab's size.
        get { return 15; }
    }

    public override void prepareTile()
    {
        // Bought racquets show no price; otherwise the product id, converted to a string, fetches
        // the localized store price.
        price.text = tileData.bought ? string.Empty : App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName(Convert.ToString(tileData.id));
        high.color = tileData.highColor;
        low.color = tileData.lowColor;
        title.Text = tileData.title;
        accuracy.Text = tileData.accuracy.ToString();
        power.Text = tileData.power.ToString();

        if (Racquets.isDominatorWB(Convert.ToString(tileData.id)))
        {
            dominatorWbLogo.SetActive(true);
            stats.SetActive(false);
        }
        else
        {
            // The active checks only skip SetActive calls when the object is already in the wanted
            // state.
            if (dominatorWbLogo.active) dominatorWbLogo.SetActive(false);

            if (!stats.active) stats.SetActive(true);
        }
    }

    public virtual void clearPrice()
    {
        price.text = string.Empty;
    }

    #endregion

    public override void setData(TileData data)
    {
        tileData = data as RacquetTileData;
        prepareTile();
    }

    public override TileData getData()
    {
        return tileData;
    }

    public virtual void OnDestroy()
    {
        // Drops the data reference when the tile is destroyed.
        tileData = null;
    }

}
