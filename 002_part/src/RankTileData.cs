/*
 * Ranking row built from a PlayerRank or from a player's tournament results plus a given rank; id
 * always returns playerId.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class RankTileData : TileData 
{
	public string name;
	public int pointInt;
	public int rankInt;
	public string playerId;
	public string onlineProfile;
	public bool hideLine;
	public int previousRank;
	public RankTileData(PlayerRank playerRank)
	{
		name = playerRank.displayName;
		pointInt = playerRank.points;
		rankInt = playerRank.rank;
		playerId = playerRank.playerid.ToString();
		onlineProfile = playerRank.onlineProfile;
		hideLine = false;
		id = playerId;
	}
	/// <summary>
	/// Entry 0 supplies the current name, points and id, and entry 1, if present, supplies
	/// previousRank, which otherwise stays 0. An empty list throws. onlineProfile is not set on
	/// this path.
	/// </summary>
	public RankTileData(List<TournamentResult> tournamentResult, int rank)
	{
		name = tournamentResult[0].playerName;
		pointInt = tournamentResult[0].cumlativePoints;
		rankInt = rank;
		playerId = tournamentResult[0].playerId;
		id = tournamentResult[0].playerId;
		if (tournamentResult.Count >= 2)
		{
			previousRank = tournamentResult[1].rank;
		}
	}
	public override object id
	{
		get
		{
			return playerId;
		}
		set
		{
		}
	}
}
