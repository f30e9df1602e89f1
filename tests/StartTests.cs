using System;
using System.IO;
using UnityEngine;
using Xunit;
using static GameTest;

/// <summary>
/// The start program's scene 0 on the stand-in engine, through the game's own boot and routing.
/// </summary>
[Collection("Engine")]
public class StartTests
{
	[Fact]
	public void NewInstallShowsTourSelectionAndTheNextRunRoutesByTheStoredPlayer()
	{
		string data = GameTest.NewDataFolder();
		Scene0.Create();
		Assert.Equal("TourSelectionMenu", Scene0.RunUntilFirstView(3000, view => { }));
		Click("MenButton");
		string shown = null;
		Scene0.Run(300, view => shown = view);
		Assert.Equal("TutorialView", shown);

		GameTest.Restart(data);
		Scene0.Create();
		Assert.Equal("TutorialView", Scene0.RunUntilFirstView(3000, view => { }));
	}
}
