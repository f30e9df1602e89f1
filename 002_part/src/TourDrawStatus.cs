/*
 * Runs a 64-player single-elimination draw: rounds holds six lists of 64, 32, 16, 8, 4 and 2
 * nodes, and the pair at indices i and i + 1 feeds node i / 2 of the next round. init places seeds
 * into first-round slots through seedMap. AI matches are then simulated by playNextMatch, and the
 * player's own result arrives through updatePlayerMatchResult. Both paths mark the pair played,
 * move the winner on, report to the progress store and call checkIfRoundComplete, which advances
 * currentRound and tags the player's next opponent.
 */
using System;
using System.Collections.Generic;
[Serializable]
public class TourDrawStatus 
{
	public TourProgress.Round currentRound;
	public List<List<DrawNode>> rounds = new List<List<DrawNode>>(6);
	public int numberOfSets;
	/// <summary>
	/// seedMap[seed - 1] is the first-round slot, 0 to 63, for that seed.
	/// </summary>
	private int[] seedMap = new int[64];
	public int playerRound1Position;
	public bool isPlayerInUpperHalf;
	public TourDrawStatus()
	{
	}
	public TourDrawStatus(List<SeedConfig> players, SeedConfig you, int numberOfSets, bool playAgainstBottom43)
	{
		init(players, you, null, null, numberOfSets, playAgainstBottom43);
	}
	public TourDrawStatus(List<SeedConfig> players, SeedConfig you, SeedConfig q1, SeedConfig q2, int numberOfSets)
	{
		init(players, you, q1, q2, numberOfSets, false);
	}
	/// <summary>
	/// init appends to rounds, so it must run once per instance for the six-round layout to hold.
	/// Each seed in players must be unique and in 1 to 64, since a duplicate overwrites a slot.
	/// Slot 31 counts as upper half and slot 32 does not.
	/// </summary>
	public virtual void init(List<SeedConfig> players, SeedConfig you, SeedConfig q1, SeedConfig q2, int numberOfSets, bool playAgainstBottom43)
	{
		this.numberOfSets = numberOfSets;
		currentRound = TourProgress.Round.R1;
		int nodeCount = 64;
		for (int i = 0; i < 6; i++)
		{
			rounds.Add(new List<DrawNode>(nodeCount));
			for (int j = 0; j < nodeCount; j++)
			{
				rounds[i].Add(new DrawNode());
			}
			nodeCount /= 2;
		}
		you.isYou = true;
		initSeedMap(playAgainstBottom43, you.seed);
		for (int k = 0; k < players.Count; k++)
		{
			rounds[0][seedMap[players[k].seed - 1]].player = players[k];
			if (players[k].isYou)
			{
				playerRound1Position = seedMap[players[k].seed - 1];
				isPlayerInUpperHalf = seedMap[players[k].seed - 1] + 1 <= 32;
			}
		}
	}
	private void initSeedMap(bool playAgainstBottom43, int playerSeed)
	{
		List<int> freeSlots = null;
		int pick = 0;
		int index = 0;
		int i = 0;
		// In this mode the player gets a random slot, and three seeds drawn from 22 to 64 fill the
		// rest of the player's aligned block of four slots. Both of the player's first two
		// opponents therefore come from that group.
		if (playAgainstBottom43)
		{
			freeSlots = new List<int>();
			int playerSlot = UnityEngine.Random.Range(0, 64);
			seedMap[playerSeed - 1] = playerSlot;
			List<int> groupSeeds = new List<int>();
			List<int> remainingSeeds = new List<int>();
			i = 22;
			while (i <= 64)
			{
				if (i != playerSeed)
				{
					remainingSeeds.Add(i);
				}
				i++;
			}
			i = 0;
			while (i < 3)
			{
				index = UnityEngine.Random.Range(0, remainingSeeds.Count);
				groupSeeds.Add(remainingSeeds[index]);
				remainingSeeds.RemoveAt(index);
				i++;
			}
			// Example: playerSlot 37 gives offset 1 and block 36 to 39, so the group seeds take
			// 36, 38 and 39.
			int offset = playerSlot % 4;
			int slot = playerSlot - offset;
			index = 0;
			i = 0;
			while (i < 4)
			{
				if (slot != playerSlot)
				{
					seedMap[groupSeeds[index++] - 1] = slot;
				}
				slot++;
				i++;
			}
			i = 0;
			while (i < 64)
			{
				if (i != playerSlot && i != seedMap[groupSeeds[0] - 1] && i != seedMap[groupSeeds[1] - 1] && i != seedMap[groupSeeds[2] - 1])
				{
					freeSlots.Add(i);
				}
				i++;
			}
			// Seeds 1 to 21 join the 39 or 40 seeds left over, always totalling 60 for the 60 free
			// slots, which is why the pick range is 60 - i.
			i = 1;
			while (i <= 21)
			{
				if (i != playerSeed)
				{
					remainingSeeds.Add(i);
				}
				i++;
			}
			i = 0;
			while (i < remainingSeeds.Count)
			{
				pick = UnityEngine.Random.Range(0, 60 - i);
				seedMap[remainingSeeds[i] - 1] = freeSlots[pick];
				freeSlots.RemoveAt(pick);
				i++;
			}
		}
		else
		{
			// Otherwise seeds 1 to 8 sit at the first slot of the eight upper blocks of four, so
			// none meets another before the third round.
			seedMap[0] = 0;
			seedMap[1] = 4;
			seedMap[2] = 8;
			seedMap[3] = 12;
			seedMap[4] = 16;
			seedMap[5] = 20;
			seedMap[6] = 24;
			seedMap[7] = 28;
			freeSlots = new List<int>(new int[]
			{
				1,
				2,
				3,
				5,
				6,
				7,
				9,
				10,
				11,
				13,
				14,
				15,
				17,
				18,
				19,
				21,
				22,
				23,
				25,
				26,
				27,
				29,
				30,
				31
			});
			i = 32;
			while (i < 64)
			{
				freeSlots.Add(i);
				i++;
			}
			// Seeds 9 to 64 (indices 8 to 63) take random slots from the 56 remaining, and 64 - i
			// always equals freeSlots.Count. The player's seed gets no special placement here.
			i = 8;
			while (i < 64)
			{
				pick = UnityEngine.Random.Range(0, 64 - i);
				seedMap[i] = freeSlots[pick];
				freeSlots.RemoveAt(pick);
				i++;
			}
		}
	}
	/// <summary>
	/// Call after init so the player's first-round opponent carries isOpponent.
	/// </summary>
	public virtual void prepareFirstRoundOpponent()
	{
		tagOpponent();
	}
	/// <summary>
	/// False only while in R1 with the player's own first match unplayed; AI matches already played
	/// in R1 don't count.
	/// </summary>
	public virtual bool playedAnyMatch()
	{
		int result;
		if (currentRound == TourProgress.Round.R1 && getNextPlayerMatch() != null)
		{
			result = 0;
		}
		else
		{
			result = 1;
		}
		return result != 0;
	}
	/// <summary>
	/// Plays at most one match: the first unplayed pair in the current round where neither side is
	/// the player. Returns null once only the player's match, or nothing, remains. Every node in
	/// the current round must have a player set.
	/// </summary>
	public virtual SlamMatchResult playNextMatch(MatchConfig match, StoreManager storeManager)
	{
		if (rounds != null && (int)currentRound < 6)
		{
			List<DrawNode> currentNodes = rounds[(int)currentRound];
			List<DrawNode> nextNodes = ((int)currentRound >= 5) ? null : rounds[(int)currentRound + 1];
			for (int i = 0; i < currentNodes.Count; i += 2)
			{
				if (currentNodes[i].played || currentNodes[i + 1].played || currentNodes[i].player.isYou || currentNodes[i + 1].player.isYou)
				{
					continue;
				}
				SlamMatchResult slamMatchResult = playAiMatch(currentNodes[i], currentNodes[i + 1], (nextNodes == null) ? null : nextNodes[i / 2], match, storeManager);
				checkIfRoundComplete();
				return slamMatchResult;
			}
		}
		return null;
	}
	/// <summary>
	/// Repeats until null, moving into the next round whenever one completes. With the player
	/// eliminated it plays the draw to the end; otherwise it stops with the player's next match
	/// unplayed.
	/// </summary>
	public virtual void playAllNextMatches(MatchConfig match, StoreManager storeManager)
	{
		while (playNextMatch(match, storeManager) != null)
		{
		}
	}
	/// <summary>
	/// Returns the player's unplayed pairing in the current round with the player as player1, or
	/// null if the player has already played this round, is out, or the draw is over.
	/// </summary>
	public virtual SlamMatchResult getNextPlayerMatch()
	{
		if ((int)currentRound < 6)
		{
			List<DrawNode> list = rounds[(int)currentRound];
			for (int i = 0; i < list.Count; i += 2)
			{
				if (!list[i].played)
				{
					if (list[i].player.isYou || list[i + 1].player.isYou)
					{
						SlamMatchResult slamMatchResult = new SlamMatchResult();
						if (list[i].player.isYou)
						{
							slamMatchResult.player1 = list[i].player;
							slamMatchResult.player2 = list[i + 1].player;
						}
						else
						{
							slamMatchResult.player1 = list[i + 1].player;
							slamMatchResult.player2 = list[i].player;
						}
						return slamMatchResult;
					}
				}
			}
		}
		return null;
	}
	private SlamMatchResult playAiMatch(DrawNode node1, DrawNode node2, DrawNode next, MatchConfig match, StoreManager storeManager)
	{
		SlamMatchResult slamMatchResult = new SlamMatchResult();
		slamMatchResult.player1 = node1.player;
		slamMatchResult.player2 = node2.player;
		slamMatchResult.score1.reset();
		slamMatchResult.score2.reset();
		TourAI.resolveMatch(slamMatchResult, numberOfSets);
		node1.score = slamMatchResult.score1;
		node2.score = slamMatchResult.score2;
		// A compare result below 0 means node2 won, so a tie goes to node1. The loser is reported
		// with the current round index, and in R6 the winner is also reported, with 6. The last
		// round has no next node.
		if (node1.score.compare(node2.score) < 0)
		{
			node2.won = true;
			node1.player.lost = true;
			if (next != null)
			{
				next.player = node2.player;
			}
			storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, node1.player.player.id, (int)currentRound, node1.player.seed);
			if (currentRound == TourProgress.Round.R6)
			{
				storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, node2.player.player.id, 6, node2.player.seed);
			}
		}
		else
		{
			node1.won = true;
			node2.player.lost = true;
			if (next != null)
			{
				next.player = node1.player;
			}
			storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, node2.player.player.id, (int)currentRound, node2.player.seed);
			if (currentRound == TourProgress.Round.R6)
			{
				storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, node1.player.player.id, 6, node1.player.seed);
			}
		}
		node1.played = true;
		node2.played = true;
		return slamMatchResult;
	}
	/// <summary>
	/// Advances only when every pair in the round is played; after the last round the index equals
	/// rounds.Count, so no opponent is tagged.
	/// </summary>
	private void checkIfRoundComplete()
	{
		List<DrawNode> list = rounds[(int)currentRound];
		for (int i = 0; i < list.Count; i += 2)
		{
			if (!list[i].played)
			{
				return;
			}
		}
		currentRound = (TourProgress.Round)((int)currentRound + 1);
		if ((int)currentRound < rounds.Count)
		{
			tagOpponent();
		}
	}
	private void tagOpponent()
	{
		if (currentRound == TourProgress.Round.Finish)
		{
			return;
		}
		List<DrawNode> list = rounds[(int)currentRound];
		for (int i = 0; i < list.Count; i += 2)
		{
			if (list[i].player.isYou)
			{
				list[i + 1].player.isOpponent = true;
			}
			if (list[i + 1].player.isYou)
			{
				list[i].player.isOpponent = true;
			}
		}
	}
	public virtual List<DrawNode> getPreviousRound()
	{
		List<DrawNode> result;
		if ((int)currentRound <= 0)
		{
			result = null;
		}
		else if (rounds[(int)currentRound - 1].Count <= 0)
		{
			result = null;
		}
		else
		{
			result = rounds[(int)currentRound - 1];
		}
		return result;
	}
	public virtual void updatePlayerMatchResult(MatchConfig match, List<int> playerScoreArray, List<int> opponentScoreArray, StoreManager storeManager)
	{
		DrawNode playerNode = null;
		DrawNode opponentNode = null;
		if ((int)currentRound >= rounds.Count)
		{
			return;
		}
		List<DrawNode> list = rounds[(int)currentRound];
		for (int i = 0; i < list.Count; i += 2)
		{
			if (!list[i].played)
			{
				// Matches the pair by player and opponent ids in either order, so the player's
				// node may be at i or i + 1.
				if (list[i].player.playerId == match.player.id && list[i + 1].player.playerId == match.opponent.id)
				{
					playerNode = list[i];
					opponentNode = list[i + 1];
				}
				else if (list[i + 1].player.playerId == match.player.id && list[i].player.playerId == match.opponent.id)
				{
					playerNode = list[i + 1];
					opponentNode = list[i];
				}
				if (playerNode != null)
				{
					if (opponentNode != null)
					{
						playerNode.score.score = playerScoreArray;
						opponentNode.score.score = opponentScoreArray;
						// Here a tie goes to the opponent, unlike playAiMatch. Example: the pair
						// at 6 and 7 sends its winner to index 3 of the next round.
						if (playerNode.score.compare(opponentNode.score) > 0)
						{
							playerNode.won = true;
							opponentNode.player.lost = true;
							if ((int)currentRound < 5)
							{
								rounds[(int)currentRound + 1][i / 2].player = playerNode.player;
							}
							storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, opponentNode.player.player.id, (int)currentRound, opponentNode.player.seed);
							if (currentRound == TourProgress.Round.R6)
							{
								storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, playerNode.player.player.id, 6, playerNode.player.seed);
							}
						}
						else
						{
							opponentNode.won = true;
							playerNode.player.lost = true;
							if ((int)currentRound < 5)
							{
								rounds[(int)currentRound + 1][i / 2].player = opponentNode.player;
							}
							storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, playerNode.player.player.id, (int)currentRound, playerNode.player.seed);
							if (currentRound == TourProgress.Round.R6)
							{
								storeManager.progressStore.updatePlayerTournamentRound(match.seasonId, match.id, opponentNode.player.player.id, 6, opponentNode.player.seed);
							}
						}
						playerNode.played = true;
						opponentNode.played = true;
						break;
					}
				}
			}
		}
		// Runs even if no pair matched, so an already complete round still advances.
		checkIfRoundComplete();
	}
}
