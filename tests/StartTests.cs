/*
 * Loads a level holding BuildServer and checks the session it starts: a server on port 25002 for
 * 32 players with network group 1, then the movie and the menu level. It also covers BuildServer
 * removing itself when canBuildServer is false, and level 4 replacing a session that is already
 * running without errors.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>BuildServer starts the session.</summary>
public class StartTests
{
	public StartTests()
	{
		Levels.Reset();
		// Levels 0 and 4 both hold a BuildServer; level 1 is the menu that level 0 moves on to.
		Host.RegisterLevel(0, "start", () => new GameObject("BuildServer", typeof(NetworkView), typeof(BuildServer)));
		Host.RegisterLevel(1, "water_mune", () => new GameObject("menu"));
		Host.RegisterLevel(4, "lobby", () => new GameObject("BuildServer", typeof(NetworkView), typeof(BuildServer)));
	}

	[Fact]
	public void Level0StartsTheServerPlaysTheMovieAndLoadsTheMenu()
	{
		Host.LoadLevel(0);
		Assert.True(Network.isServer);
		Assert.Equal(25002, Network.listenPort);
		Assert.Equal(32, Network.maxConnections);
		Assert.Equal(1, ((BuildServer)Object.FindObjectOfType(typeof(BuildServer))).networkView.group);
		Host.Step();
		Assert.Contains("PlayMovie XWaterMan.mp4", Host.Log);
		Assert.Equal("water_mune", Application.loadedLevelName);
	}

	[Fact]
	public void WithoutCanBuildServerItRemovesItself()
	{
		BuildServer.canBuildServer = false;
		Host.LoadLevel(0);
		Host.Step();
		Assert.False(Network.isServer);
		Assert.Null(Object.FindObjectOfType(typeof(BuildServer)));
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void Level4DisconnectsTheOldSessionFirst()
	{
		Levels.Server();
		Host.LoadLevel(4);
		Assert.True(Network.isServer);
		Assert.Empty(Host.Errors);
		Assert.Contains("Server initialized on port 25002 for 32 players", Host.Log);
		Host.Step();
		Assert.Equal(4, Application.loadedLevel);
	}
}
