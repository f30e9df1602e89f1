/*
 * Practice tile state: match config, lock and completion flags, stars and score lists. Every
 * instance reports the constant id "practiceTile".
 */
using System;
using System.Collections.Generic;
[Serializable]
public class PracticeTileData : TileData 
{
	public MatchConfig match;
	public bool isLocked;
	public bool isCompleted;
	public int stars;
	public List<int> playerScore;
	public List<int> opponentScore;
	public override object id
	{
		get
		{
			return "practiceTile";
		}
		set
		{
		}
	}
}
