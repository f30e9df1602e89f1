// Stand-in for the game's server: the players and what they sent, kept in memory and, with --data, in <data>/server-state.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace StandInServer
{
	/// <summary>
	/// One player: the sign-in keys that lead to it and everything its requests stored. Results are
	/// kept as the JSON the game posted (plus an "updated" time), so fetches give it back as sent.
	/// </summary>
	public class PlayerData
	{
		public string playerId;
		public string displayName;
		public string deviceId;
		public string login;
		public string email;
		public string passwordHash;
		public string facebookId;
		public string googleId;
		public string gameCenterId;
		public string tourId;
		public int tokens;
		public int wildcards;
		public JsonObject avatar;
		public Dictionary<string, JsonObject> avatars = new Dictionary<string, JsonObject>();
		public JsonObject progress;
		public Dictionary<string, long> following = new Dictionary<string, long>();
		public Dictionary<string, string> friends = new Dictionary<string, string>();
		public List<JsonObject> trophies = new List<JsonObject>();
		public Dictionary<string, JsonObject> training = new Dictionary<string, JsonObject>();
		public Dictionary<string, JsonObject> live = new Dictionary<string, JsonObject>();
		public Dictionary<string, JsonObject> tour = new Dictionary<string, JsonObject>();
	}

	public class State
	{
		public int nextId = 1001;
		public Dictionary<string, PlayerData> players = new Dictionary<string, PlayerData>();
		public List<JsonObject> pushRegistrations = new List<JsonObject>();
	}

	public static class Store
	{
		public static readonly object sync = new object();
		public static State state = new State();
		static string file;
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

		public static void load(string dataFolder)
		{
			if (dataFolder == null) return;
			file = Path.Combine(dataFolder, "server-state.json");
			if (File.Exists(file)) state = JsonSerializer.Deserialize<State>(File.ReadAllText(file), options) ?? new State();
		}

		/// <summary>
		/// Writes the whole state after each request that changed it (callers hold sync).
		/// </summary>
		public static void save()
		{
			if (file == null) return;
			string temp = file + ".tmp";
			File.WriteAllText(temp, JsonSerializer.Serialize(state, options));
			File.Move(temp, file, true);
		}

		public static PlayerData find(string playerId)
		{
			PlayerData player;
			return playerId != null && state.players.TryGetValue(playerId, out player) ? player : null;
		}

		public static PlayerData findBy(Func<PlayerData, bool> match)
		{
			foreach (PlayerData player in state.players.Values)
				if (match(player)) return player;
			return null;
		}

		/// <summary>
		/// Ids are numbers in text (1001, 1002...), since the rank tables parse them with int.Parse.
		/// </summary>
		public static PlayerData create()
		{
			PlayerData player = new PlayerData();
			player.playerId = (state.nextId++).ToString(CultureInfo.InvariantCulture);
			player.displayName = "Player" + player.playerId;
			state.players[player.playerId] = player;
			return player;
		}

		public static string hash(string password)
		{
			return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? string.Empty)));
		}

		public static long now()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
		}

		/// <summary>
		/// A member as text whatever its JSON type: "6,4", 2 -> "2", true -> "true"; null when
		/// absent or not a plain value.
		/// </summary>
		public static string text(JsonObject json, string key)
		{
			JsonNode node;
			if (json == null || !json.TryGetPropertyValue(key, out node) || node == null) return null;
			JsonValue value = node as JsonValue;
			if (value == null) return null;
			switch (value.GetValueKind())
			{
				case JsonValueKind.String: return value.GetValue<string>();
				case JsonValueKind.True: return "true";
				case JsonValueKind.False: return "false";
				case JsonValueKind.Number: return value.ToJsonString();
				default: return null;
			}
		}

		/// <summary>
		/// A member as a whole number: 5, 5.0 and "5" give 5; anything else gives the fallback.
		/// </summary>
		public static long number(JsonObject json, string key, long fallback)
		{
			double value;
			string s = text(json, key);
			return s != null && double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? (long)value : fallback;
		}
	}
}
