// Build step, not game code: runs each given .sql script into a fresh SQLite file <outDir>/<name>.db,
// skipping a file whose .db is already newer than its .sql.
using System;
using System.IO;
using Microsoft.Data.Sqlite;

public static class DbBuild
{
	public static int Main(string[] args)
	{
		if (args.Length < 2)
		{
			Console.Error.WriteLine("usage: DbBuild <outDir> <file.sql>...");
			return 2;
		}
		string outDir = args[0];
		Directory.CreateDirectory(outDir);
		for (int i = 1; i < args.Length; i++)
		{
			string sqlPath = args[i];
			string dbPath = Path.Combine(outDir, Path.GetFileNameWithoutExtension(sqlPath) + ".db");
			if (File.Exists(dbPath) && File.GetLastWriteTimeUtc(dbPath) >= File.GetLastWriteTimeUtc(sqlPath))
			{
				continue;
			}
			string tempPath = dbPath + ".tmp";
			if (File.Exists(tempPath))
			{
				File.Delete(tempPath);
			}
			try
			{
				using (SqliteConnection connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = tempPath, Pooling = false }.ToString()))
				{
					connection.Open();
					using (SqliteTransaction transaction = connection.BeginTransaction())
					using (SqliteCommand command = connection.CreateCommand())
					{
						command.Transaction = transaction;
						command.CommandText = File.ReadAllText(sqlPath);
						command.ExecuteNonQuery();
						transaction.Commit();
					}
				}
			}
			catch (SqliteException e)
			{
				Console.Error.WriteLine(sqlPath + ": error: " + e.Message);
				File.Delete(tempPath);
				return 1;
			}
			File.Move(tempPath, dbPath, true);
			Console.WriteLine("DbBuild: " + sqlPath + " -> " + dbPath);
		}
		return 0;
	}
}
