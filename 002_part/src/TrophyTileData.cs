/*
 * Tile data that only wraps the STTrophy given at construction.
 */
using System;
[Serializable]
public class TrophyTileData : TileData 
{
	public STTrophy trophy;
	public TrophyTileData(STTrophy trophy)
	{
		this.trophy = trophy;
	}
}
