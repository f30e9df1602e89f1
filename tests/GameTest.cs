using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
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
		NetAvailabiltyService.isAvailable = false;
		// A relaunch starts with the game's static signals and events empty: listeners of the objects just destroyed go.
		foreach (Type type in typeof(App).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				SignalBase signal = typeof(SignalBase).IsAssignableFrom(field.FieldType) ? field.GetValue(null) as SignalBase : null;
				if (signal != null) signal.removeAll();
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly) field.SetValue(null, null);
			}
		}
	}

	static string serverUrl;

	/// <summary>
	/// The game's server stand-in, started once in this process on a free port of 127.0.0.1 and serving
	/// the built data as its downloads; the engine's requests go to it from now on.
	/// </summary>
	public static void Online()
	{
		if (serverUrl == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			string downloads = Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "db");
			Thread server = new Thread(() => StandInServer.Program.Main(new[] { "--port", port.ToString(), "--downloads", downloads }));
			server.IsBackground = true;
			server.Start();
			serverUrl = "http://127.0.0.1:" + port;
			for (int i = 0; i < 100; i++)
			{
				try { new WebClient().DownloadString(serverUrl + "/ping"); break; }
				catch (WebException) { Thread.Sleep(50); }
			}
		}
		Host.ServerUrl = serverUrl;
	}
}
