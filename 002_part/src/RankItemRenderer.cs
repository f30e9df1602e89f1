/*
 * Shows one ranking row from a RankTileData: the name, the formatted rank and points, and an arrow
 * for movement since the previous rank. The row whose id is "user" gets green text and a details
 * button. Detail clicks go to the static onDetailClicked signal shared by all rows. Passing null
 * to setData hides the row instead.
 */
using System;

using UnityEngine;


/// <summary>
/// Rank Item Renderer
/// </summary>
[Serializable]
public class RankItemRenderer : ItemRenderer
{

    public RankTileData tileData;
    public tk2dUIItem uiItem;
    public tk2dTextMesh displayName;
    public tk2dTextMesh points;
    public tk2dTextMesh rank;
    public GameObject line;
    public tk2dUIItem detailsButton;
    public tk2dSprite arrow;

    [NonSerialized]
    public static Signal0 onDetailClicked = new Signal0();
    public static Component create(TileData data)
    {
        return STUtils.createObject("Tiles/RankTile", typeof(RankItemRenderer));
    }

    #region component

    public virtual void Awake()
    {
    }

    public override void prepareTile()
    {
        // A null or empty name falls back to "PLAYER" plus the player id; e.g. id 42 gives
        // "PLAYER42".
        displayName.text = !string.IsNullOrEmpty(tileData.name) ? tileData.name : "PLAYER" + tileData.playerId;

        // A negative rank leaves the rank and points texts as they were.
        if (tileData.rankInt >= 0)
        {
            // The "n0" format adds group separators and no decimals; e.g. 1234567 shows as
            // "1,234,567" under a comma-grouping culture. Ranks above 999,999,999 show a fixed
            // text instead.
            rank.text = tileData.rankInt <= 999999999 ? tileData.rankInt.ToString("n0") : "10,000,000,000+";
            points.text = tileData.pointInt.ToString("n0");
        }

        // A lower rank number than before means moving up and gets the green arrow; a higher one
        // gets red. An equal rank, or no previous rank, gets black.
        if (tileData.previousRank > 0)
        {
            if (tileData.rankInt < tileData.previousRank) arrow.SetSprite("arrow_green");
            else if (tileData.rankInt > tileData.previousRank) arrow.SetSprite("arrow_red");
            else arrow.SetSprite("arrow_black");
        }
        else arrow.SetSprite("arrow_black");

        if (Equals(tileData.id, "user"))
        {
            Color32 greenColour = new Color32(85, 178, 96, 255);
            displayName.color = greenColour;
            rank.color = greenColour;
            points.color = greenColour;
            detailsButton.gameObject.SetActive(true);
            uiItem.OnClick += OnDetailClick;
            detailsButton.OnClick += OnDetailClick;
        }
        else
        {
            displayName.color = Color.black;
            rank.color = Color.black;
            points.color = Color.black;
            detailsButton.gameObject.SetActive(false);
        }
    }
    #endregion

    public override void setData(TileData data)
    {
        // Null data hides the row; any other data reactivates it first.
        if (data != null)
        {
            if (!this.gameObject.active)
                this.gameObject.SetActive(true);
            tileData = data as RankTileData;
            prepareTile();
        }
        else
            this.gameObject.SetActive(false);
    }

    public override TileData getData()
    {
        return tileData;
    }
    private void OnDetailClick()
    {
        onDetailClicked.dispatch();
    }

    public override float length
    {
        get { return 2.8f; }
    }

}
