using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Microsoft.Data.Sqlite;
using Xunit;

// Checks the bundled data the build puts under StreamingAssets/db/db/ (where DBScript copies from off Android) and
// StreamingAssets/db/ (its Android list): the tables and columns the stores read, and the rows the jobs need.
public class BundledDataTests
{
	private static string folder(string sub)
	{
		return Path.Combine(AppContext.BaseDirectory, "StreamingAssets", sub);
	}

	private static List<string> columns(SqliteConnection connection, string table)
	{
		List<string> result = new List<string>();
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = "SELECT name FROM pragma_table_info($table)";
			command.Parameters.AddWithValue("$table", table);
			using (SqliteDataReader reader = command.ExecuteReader())
			{
				while (reader.Read())
				{
					result.Add(reader.GetString(0));
				}
			}
		}
		return result;
	}

	private static object scalar(SqliteConnection connection, string sql, string id)
	{
		using (SqliteCommand command = connection.CreateCommand())
		{
			command.CommandText = sql;
			command.Parameters.AddWithValue("$id", id);
			return command.ExecuteScalar();
		}
	}

	private static SqliteConnection open(string file)
	{
		string path = Path.Combine(folder("db/db"), file);
		Assert.True(File.Exists(path), path);
		Assert.True(File.Exists(Path.Combine(folder("db"), file)), file);
		SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Mode = SqliteOpenMode.ReadOnly, Pooling = false }.ToString());
		connection.Open();
		return connection;
	}

	[Fact]
	public void PlayersDbHoldsDrillsTutorialsAndBosses()
	{
		using (SqliteConnection connection = open("players.db"))
		{
			Assert.Contains("timingAccuracy", columns(connection, "players"));
			Assert.Contains("numberOfSets", columns(connection, "matches"));
			foreach (string id in new[] { "tutorial1", "tutorial2", "practiceM1", "practiceF1", "club1", "club2" })
			{
				object opponent = scalar(connection, "SELECT opponentId FROM matches WHERE id=$id", id);
				Assert.NotNull(opponent);
				Assert.Equal(1L, scalar(connection, "SELECT COUNT(*) FROM players WHERE id=$id", (string)opponent));
			}
			Assert.Equal(1L, scalar(connection, "SELECT COUNT(*) FROM players WHERE id=$id", "youMale"));
			Assert.Equal(1L, scalar(connection, "SELECT COUNT(*) FROM players WHERE id=$id", "youFemale"));
		}
	}

	[Fact]
	public void ConfigDbHoldsTheDefaultGear()
	{
		using (SqliteConnection connection = open("config.db"))
		{
			Assert.Contains("displayAccuracy", columns(connection, "racquets"));
			Assert.Contains("displayRunningSpeedFemale", columns(connection, "shoes"));
			Assert.Contains("position", columns(connection, "clothes"));
			Assert.Contains("value", columns(connection, "config"));
			Assert.Equal(1.0, scalar(connection, "SELECT powerFactor FROM racquets WHERE id=$id", "standard"));
			Assert.Equal(19.0, scalar(connection, "SELECT runningSpeedMale FROM shoes WHERE id=$id", "stickBasic"));
			Assert.Equal(16777215L, scalar(connection, "SELECT kitColour FROM clothes WHERE id=$id", "M_F_standard"));
		}
	}

	[Fact]
	public void LanguageDbsHoldTheSameKeys()
	{
		List<HashSet<string>> keys = new List<HashSet<string>>();
		foreach (string language in new[] { "en", "es", "fr" })
		{
			using (SqliteConnection connection = open(language + ".db"))
			using (SqliteCommand command = connection.CreateCommand())
			{
				command.CommandText = "SELECT id FROM strings";
				HashSet<string> set = new HashSet<string>();
				using (SqliteDataReader reader = command.ExecuteReader())
				{
					while (reader.Read())
					{
						set.Add(reader.GetString(0));
					}
				}
				keys.Add(set);
				Assert.Contains("value", columns(connection, "stringsNew"));
			}
		}
		Assert.Contains("overlayDeuce", keys[0]);
		Assert.True(keys[0].SetEquals(keys[1]));
		Assert.True(keys[0].SetEquals(keys[2]));
		using (SqliteConnection connection = open("en.db"))
		{
			Assert.Equal("Deuce", scalar(connection, "SELECT value FROM strings WHERE id=$id", "overlayDeuce"));
		}
	}

	[Theory]
	[InlineData("mensTour.json", "male")]
	[InlineData("womensTour.json", "female")]
	public void TourFilesHoldAFullFieldAndTournaments(string file, string sex)
	{
		Assert.True(File.Exists(Path.Combine(folder("db"), file)), file);
		using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(Path.Combine(folder("db/db"), file))))
		{
			JsonElement root = json.RootElement;
			// TourStore pads the field to 63 opponents by cloning and reseeds by rank up to 64.
			Assert.Equal(63, root.GetProperty("players").GetArrayLength());
			Assert.Equal(64, root.GetProperty("seedAttributes").GetArrayLength());
			Assert.Equal(sex, root.GetProperty("players")[0].GetProperty("sex").GetString());
			JsonElement tour = root.GetProperty("tournaments")[0];
			Assert.Equal("1", tour.GetProperty("matchId").GetString());
			Assert.Equal("", tour.GetProperty("venue").GetProperty("assets").GetString());
		}
	}

	[Fact]
	public void UnibillInventoryIsShipped()
	{
		Assert.True(File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", "unibillInventory.json")));
	}
}
