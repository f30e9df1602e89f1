/*
 * Fills a tile for one shoe from a ShoeTileData. setData stores the data, and prepareTile shows
 * the price, the two colours, the title, and the speed and reaction values.
 */
using System;

using UnityEngine;



/// <summary>
/// Shoe Item Renderer
/// </summary>
[Serializable]
public class ShoeItemRenderer : ItemRenderer
{

    public ShoeTileData tileData;
    public tk2dSprite detail;
    public tk2dSprite color1;
    public tk2dSprite color2;
    public TextMesh price;
    public CCText title;
    public CCText reaction;
    public CCText speed;

    // static functions
    public static ShoeItemRenderer create(TileData data)
    {
        return (ShoeItemRenderer)STUtils.createObject("Tiles/ShoeTile", typeof(ShoeItemRenderer));
    }

    #region component

    public virtual void Awake()
    {
    }

    public override float length
    {
        // Fixed length, the same value the racquet tile uses.
        get { return 15; }
    }

    public override void prepareTile()
    {
        // Bought shoes show no price; otherwise the product id, as a string, fetches the localized
        // store price.
        price.text = tileData.bought ? string.Empty : App.Instance().storeManager.purchaseStore.getLocalizedProductPriceWithoutCountryName(Convert.ToString(tileData.id));
        color1.color = tileData.color1;
        color2.color = tileData.color2;
        title.Text = tileData.title;
        speed.Text = tileData.speed.ToString();
        reaction.Text = tileData.reaction.ToString();
    }

    public virtual void clearPrice()
    {
        price.text = string.Empty;
    }

    #endregion

    public override void setData(TileData data)
    {
        tileData = data as ShoeTileData;
        prepareTile();
    }

    public override TileData getData()
    {
        return tileData;
    }

    public virtual void OnDestroy()
    {
        // Drops the data reference on destroy.
        tileData = null;
    }

}
