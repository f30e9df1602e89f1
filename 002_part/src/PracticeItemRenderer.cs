  /*
   * Builds and refreshes one practice-mode tile from a PracticeTileData. create instantiates the
   * tile prefab and makes sure this component is on it. Awake caches the child sprites and texts
   * by path. setData stores the data and calls prepareTile, which picks the title, court sprite,
   * icon, stars and scores by game mode, then applies the lock, token, score and tick state.
   * Clicking the play area of an unlocked tile dispatches matchSelected with the tile's match.
   */
  using System;

using UnityEngine;


/// <summary>
/// Practice item.
/// </summary>
[Serializable]
public class PracticeItemRenderer : ItemRenderer
{

    public PracticeTileData tileData; 
    /// <summary>
    /// Dispatched with the tile's match when the play area of an unlocked tile is clicked; the
    /// constructor types it for MatchConfig.
    /// </summary>
    public Signal1 matchSelected; 
	
    // references
    private tk2dSprite locked;
    private tk2dSprite star1;
    private tk2dSprite star2;
    private tk2dSprite star3;
    private tk2dSprite icon;
    private tk2dSprite tick;
    private tk2dSprite tile;
    private tk2dTextMesh title;
    private tk2dTextMesh score;
    private CCText earnToken;
    private CCText play;
    private BoxCollider box;
    private tk2dUIItem button;

    // constants
    [NonSerialized]
    private static readonly Color32 DULL_COLOR = new Color32(128, 128, 128, 255);
    [NonSerialized]
    private static readonly Color32 BRIGHT_COLOR = new Color32(255, 255, 255, 255);

    public PracticeItemRenderer()
    {
        matchSelected = new Signal1(typeof(MatchConfig));
    }

    // static functions
    public static PracticeItemRenderer create(TileData data)
    {
        // The tile comes back empty; the caller fills it through setData.
        var prefab = (GameObject)Resources.Load("Tiles/PracticeTile", typeof(GameObject));
        return (PracticeItemRenderer)STUtils.AddComponentIfNotAdded((GameObject)GameObject.Instantiate(prefab), typeof(PracticeItemRenderer));
    }
	
	#region component 
	
    public virtual void Awake()
    {
        // Each path must exist under the prefab: FindChild returns null for a missing path, and
        // the chained GetComponent then throws.
        locked = this.gameObject.transform.FindChild("Playbg/Lock").GetComponent<tk2dSprite>();
        star1 = this.gameObject.transform.FindChild("Star1").GetComponent<tk2dSprite>();
        star2 = this.gameObject.transform.FindChild("Star2").GetComponent<tk2dSprite>();
        star3 = this.gameObject.transform.FindChild("Star3").GetComponent<tk2dSprite>();
        icon = this.gameObject.transform.FindChild("BlackBox/Icon").GetComponent<tk2dSprite>();
        tick = this.gameObject.transform.FindChild("Tick").GetComponent<tk2dSprite>();
        tile = this.gameObject.transform.FindChild("Tile").GetComponent<tk2dSprite>();
        title = this.gameObject.transform.FindChild("Title").GetComponent<tk2dTextMesh>();
        score = this.gameObject.transform.FindChild("Score").GetComponent<tk2dTextMesh>();
        earnToken = this.gameObject.transform.FindChild("EarnToken").GetComponent<CCText>();
        play = this.gameObject.transform.FindChild("Playbg/Play").GetComponent<CCText>();
        // The Playbg child carries the clickable tk2dUIItem, and the lock and play children found
        // above sit beneath it.
        GameObject playBg = this.gameObject.transform.FindChild("Playbg").gameObject;
        button = playBg.GetComponent<tk2dUIItem>();
        box = this.gameObject.GetComponent<BoxCollider>();
    }

    public override void prepareTile()
    {
        // Stars and the token label start hidden so that a reused tile shows nothing left over
        // from earlier data; only the boss branch turns them back on.
        star1.gameObject.SetActive(false);
        star2.gameObject.SetActive(false);
        star3.gameObject.SetActive(false);
        earnToken.gameObject.SetActive(false);

        if (tileData.match == null) // check whether the script is attached a tutorial tile
        {
            // is it a tutorial
            title.text = StringsStore.Get("tutorialTile");
            tile.SetSprite("60_tutorial");
            icon.gameObject.SetActive(false);
        }
        // which mode the tile is and set appropriate configuration for it
        else if (GameModes.isBoss(tileData.match.id))
        {
            score.text = string.Empty;
            earnToken.gameObject.SetActive(true);
            // Scores are written only when both lists exist and have the same length, pairing
            // entries by index; e.g. player [6, 4] and opponent [3, 6] give "6-3 4-6".
            if (tileData.playerScore != null && tileData.opponentScore != null && tileData.playerScore.Count == tileData.opponentScore.Count)
            {
                int n = tileData.playerScore.Count;
                for (int i = 0; i < n; i++)
                {
                    score.text += tileData.playerScore[i] + "-" + tileData.opponentScore[i];
                    if (i < n - 1) score.text += " ";
                }
            }

            // Final boss is tested inside the boss branch, so a final-boss match must also pass
            // isBoss.
            if (GameModes.isFinalBoss(tileData.match.id))
            {  
                title.text = StringsStore.Get("superBoss");
                tile.SetSprite("60_bigbosscourt");
            }
            else
            {
                title.text = StringsStore.Get("boss");
                tile.SetSprite("60_bosscourt");
            }

            icon.SetSprite("60_icon_boss");

            // The bool from SetSprite is discarded; the ternary only picks which sprite to set.
            // With stars = 2, star1 and star2 are on and star3 is off.
            bool _ = tileData.stars < 1 ? star1.SetSprite("50_star_off") : star1.SetSprite("50_star_on");
            _ = tileData.stars < 2 ? star2.SetSprite("50_star_off") : star2.SetSprite("50_star_on");
            _ = tileData.stars < 3 ? star3.SetSprite("50_star_off") : star3.SetSprite("50_star_on");

            star1.gameObject.SetActive(true);
            star2.gameObject.SetActive(true);
            star3.gameObject.SetActive(true);
        }
        else if (GameModes.isTiming(tileData.match.id))
        {
            title.text = StringsStore.Get("timing");
            tile.SetSprite("60_greencourt");
            icon.SetSprite("60_icon_timing");
        }
        else if (GameModes.isService(tileData.match.id))
        {
            title.text = StringsStore.Get("service");
            tile.SetSprite("60_browncourt");
            icon.SetSprite("60_icon_serve");
        }
        else if (GameModes.isPlacement(tileData.match.id))
        {
            title.text = StringsStore.Get("placement");
            tile.SetSprite("60_bluecourt");
            icon.SetSprite("60_icon_acc");
        }

        // A locked tile drops its click handler and disables the button collider so it cannot be
        // pressed. It is dimmed with DULL_COLOR through both the token text and the tile's
        // ColorComponent.
        if (tileData.isLocked)
        {
            locked.gameObject.SetActive(true);
            play.gameObject.SetActive(false);
            button.OnClick -= this.onTileClick;
            button.collider.enabled = false;
            earnToken.Color = DULL_COLOR;
            this.gameObject.GetComponent<ColorComponent>().color = DULL_COLOR;
        }
        else
        {
            locked.gameObject.SetActive(false);
            play.gameObject.SetActive(true);
            button.OnClick += this.onTileClick;
            button.collider.enabled = true;
            earnToken.Color = BRIGHT_COLOR;
            this.gameObject.GetComponent<ColorComponent>().color = BRIGHT_COLOR;
        }

        if (tileData.match != null)
        {
            // The stored best result decides what follows: a completed practice hides the
            // earn-token label and keeps any boss score. Otherwise the score text is cleared, so
            // scores only show once the practice is complete.
            BestResultPractice mBestResultPractice = App.Instance().storeManager.progressStore.retrievePractice(tileData.match.id);
            if (mBestResultPractice != null && mBestResultPractice.complete)
            {
                earnToken.gameObject.SetActive(false);
                
            }
            else
            {
                score.text = string.Empty;
            }
        }

        if (tileData.isCompleted)
        {
            // Boss tiles show stars instead, so their tick stays hidden even when completed.
            if (tileData.match != null && GameModes.isBoss(tileData.match.id))
            {
                tick.gameObject.SetActive(false);
            }
            else
            {
                tick.gameObject.SetActive(true);
            }
        }
        else
        {
            tick.gameObject.SetActive(false);
        }
    }
    #endregion

    private void onTileClick()
    {
        // Sends the match config; for a tutorial tile this is null.
        matchSelected.dispatch(tileData.match);
    }

    public override void setData(TileData data)
    {
        // Data that is not a PracticeTileData leaves tileData null.
        tileData = data as PracticeTileData;
        prepareTile();
    }

    public override TileData getData()
    {
        return tileData;
    }

    public override float length
    {
        // The reported length is the collider height plus one; e.g. a height of 10 gives 11.
        get { return box.size.y + 1; }
    }

}
