/*
 * Represents one slot in a draw: a seeded player, that player's score, and whether the match was
 * played and won. toJson writes the slot as a JSON object.
 */
using System;
using LitJson;
using UnityEngine;
[Serializable]
public class DrawNode
{
	public SeedConfig player;

	public TennisScore score;

	public bool played;

	public bool won;

	public DrawNode()
	{
		played = false;
		won = false;
		score = new TennisScore();
	}

	public DrawNode(SeedConfig player)
	{
		this.player = player;
		played = false;
		won = false;
		score = new TennisScore();
	}

	/// <summary>
	/// Writes only the player's id, and leaves out the "player" key when no player is set; the JSON
	/// mapper serialises the score.
	/// </summary>
	public static void toJson(DrawNode obj, JsonWriter writer)
	{
		writer.WriteObjectStart();
		if (obj.player != null)
		{
			writer.WriteKeyValue("player", obj.player.playerId);
		}
		writer.WriteKeyValue("played", obj.played);
		writer.WriteKeyValue("won", obj.won);
		writer.WritePropertyName("score");
		JsonMapper.ToJson(obj.score, writer);
		writer.WriteObjectEnd();
	}
}
