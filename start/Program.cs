using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game on the stand-in engine: dotnet run --project start -- [--data DIR] [--server URL] [--frames N]
/// --data is the persistent data folder (a new temp folder if left out), --server the game server's
/// address on this machine (no network if left out), --frames the frames to run after the first view.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = null;
		int frames = 300;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--data") data = args[i + 1];
			else if (args[i] == "--server") Host.ServerUrl = args[i + 1];
			else if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
		}
		Host.PersistentDataPath = data ?? Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
		Console.WriteLine("data folder: " + Host.PersistentDataPath);
		Scene0.Create();
		string first = Scene0.RunUntilFirstView(3000, view => Console.WriteLine("view: " + view));
		if (first == null)
		{
			Console.WriteLine("no view was shown");
			return 1;
		}
		Scene0.Run(frames, view => Console.WriteLine("view: " + view));
		return 0;
	}
}
