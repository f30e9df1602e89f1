/*
 * Shows one draw bracket entry with two or four player names and scores. create picks the two- or
 * four-player prefab according to whether player3Node and player4Node are both null, records that
 * choice and stores the data. prepareTile, run from setData, then fills the labels. The tile's
 * length comes from the height of its BoxCollider.
 */
using System;
using UnityEngine;

[Serializable]
public class DrawPanelContent : ItemRenderer {
	public tk2dTextMesh player1;
	public tk2dTextMesh player2;
	public tk2dTextMesh player3;
	public tk2dTextMesh player4;
	public tk2dTextMesh score1;
	public tk2dTextMesh score2;
	public tk2dTextMesh score3;
	public tk2dTextMesh score4;
	private DrawPanelItemData tileData;
	private bool fourPlayerPanel;
	private BoxCollider box;

	public static DrawPanelContent create(TileData tileData) {
		DrawPanelContent drawContent = null;
		DrawPanelItemData data = (DrawPanelItemData) tileData; 

		// The two-player layout is used only when both extra nodes are null; if either one is set,
		// the four-player layout is used.
		if (data.player3Node == null && data.player4Node == null) { //2Players
			drawContent = (DrawPanelContent) STUtils.createObject("Components/Draw2PanelContent", typeof(DrawPanelContent));
			drawContent.fourPlayerPanel = false;
		} else { //4Players
			drawContent = (DrawPanelContent) STUtils.createObject("Components/Draw4PanelContent", typeof(DrawPanelContent));
			drawContent.fourPlayerPanel = true;
		}
		drawContent.tileData = (DrawPanelItemData) tileData;
		return drawContent;
	}

	// Awake.
	public virtual void Awake() {
		this.box = this.gameObject.GetComponent<BoxCollider>();
		// The collider is turned off so it takes no input, but its size still supplies length.
		this.box.enabled = false;
	}

	// Prepares renderer for all use.
	public virtual void prepareTile() {
		player1.text = getPlayerName(this.tileData.player1Node.player);
		player2.text = getPlayerName(this.tileData.player2Node.player);
		score1.text = scoreToDisplayString(this.tileData.player1Node.score);
		score2.text = scoreToDisplayString(this.tileData.player2Node.score);
		// The local player's name is shown in green and every other name in white.
		player1.color = (this.tileData.player1Node.player.isYou ? Color.green : Color.white);
		player2.color = (this.tileData.player2Node.player.isYou ? Color.green : Color.white);
		
		if (fourPlayerPanel) {
			player3.text = getPlayerName(this.tileData.player3Node.player);
			player4.text = getPlayerName(this.tileData.player4Node.player);
			score3.text = scoreToDisplayString(this.tileData.player3Node.score);
			score4.text = scoreToDisplayString(this.tileData.player4Node.score);
			player3.color = (this.tileData.player3Node.player.isYou ? Color.green : Color.white);
			player4.color = (this.tileData.player4Node.player.isYou ? Color.green : Color.white);	
		}
	}

	private string getPlayerName(SeedConfig player) {
		// A seed appears in parentheses only for other players with a seed above zero: shortName
		// "ABC" with seed 3 gives "ABC (3)". Seed 0, or the local player, gives just "ABC".
		return string.Format("{0}{1}", player.player.shortName, (player.isYou ? "" : (player.seed > 0 ? " (" + player.seed + ")" : "")) );
	}

	private string scoreToDisplayString(TennisScore score) {
		return score.ToString();
	}

	// ItemRenderer interface implementation.

	// Data update.
	public override void setData(TileData data) {
		this.tileData = data as DrawPanelItemData;
		this.prepareTile();
	}

	// Returns tile data.
	public override TileData getData() { return this.tileData; }

	// Content length used for scrolling.
	public override float length {
		// The size is read from the prefab's collider, so the two- and four-player prefabs can
		// report different heights.
		get { return this.box.size.y; }
	}
}
