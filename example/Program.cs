using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in, doing the engine's part: level 0 (BuildServer) starts the server,
/// plays the intro movie and loads the menu; then one level built in code is loaded and played with fed input.
/// </summary>
public static class Program
{
	public static void Main()
	{
		Host.RegisterLevel(0, "start", () => new GameObject("BuildServer", typeof(NetworkView), typeof(BuildServer)));
		Host.RegisterLevel(1, "water_mune", () => new GameObject("menu"));
		Host.LoadLevel(0);
		Host.Step(2);
		Console.WriteLine("== level " + Application.loadedLevel + " (" + Application.loadedLevelName + ")");

		PrivateStatus player = Levels.Play(new Vector3(0, 1.1f, 0));
		PlayerMovement move = player.Pmove;
		Host.SetAxis("Horizontal", 1);
		for (int i = 0; i < 60; i++)
		{
			Host.Step();
			if (i % 10 == 0) Console.WriteLine(player.transform.position + " " + move.current_mode + " speed " + move.current_speed);
		}
		Host.SetAxis("Horizontal", 0);
		Host.Click(player.Pjump.JoyJump.gameObject);
		for (int i = 0; i < 90; i++)
		{
			Host.Step();
			if (i % 10 == 0) Console.WriteLine(player.transform.position + " " + move.current_mode + " jumped " + player.Pjump.jumped);
		}
		foreach (string e in Host.Errors) Console.WriteLine(e);
	}
}
