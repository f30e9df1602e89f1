using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Engine state is static: tests that run the game share one collection, so they run one at a time.
/// </summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection
{
}

public static class GameTest
{
	/// <summary>
	/// A fresh engine with no network and a new, empty persistent data folder.
	/// </summary>
	public static string NewDataFolder()
	{
		string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Restart(data);
		return data;
	}

	/// <summary>
	/// Like quitting the app and launching it again on the same data folder.
	/// </summary>
	public static void Restart(string data)
	{
		Host.Reset();
		Host.ServerUrl = null;
		Host.PersistentDataPath = data;
		Server.clearUrls();
		EncryptionHelper.SetPlayerId(string.Empty);
	}
}
