/*
 * Tile data holding the draw nodes for one panel item, built from either two or four nodes; the
 * two-node constructor leaves player3Node and player4Node null.
 */
using System;
[Serializable]
public class DrawPanelItemData : TileData 
{
	public DrawNode player1Node;
	public DrawNode player2Node;
	public DrawNode player3Node;
	public DrawNode player4Node;
	public DrawPanelItemData(DrawNode player1Node, DrawNode player2Node)
	{
		this.player1Node = player1Node;
		this.player2Node = player2Node;
	}
	public DrawPanelItemData(DrawNode player1Node, DrawNode player2Node, DrawNode player3Node, DrawNode player4Node)
	{
		this.player1Node = player1Node;
		this.player2Node = player2Node;
		this.player3Node = player3Node;
		this.player4Node = player4Node;
	}
}
