using System;
using UnityEngine;

/// <summary>
/// Starts the game on the engine stand-in, doing the engine's part: level 0 (BuildServer) starts the server,
/// plays the intro movie and loads the menu; then one level built in code is loaded and played with fed
/// input: walk right, jump into the box, pick up the coin, jump on the soldier.
/// </summary>
public static class Program
{
	static PrivateStatus player;
	static string lastMode = "";
	static BoxPengzhuang box;

	public static void Main()
	{
		Host.RegisterLevel(0, "start", () => new GameObject("BuildServer", typeof(NetworkView), typeof(BuildServer)));
		Host.RegisterLevel(1, "water_mune", () => PlayerPrefs.SetInt("PlayerNum", 3));
		Host.RegisterLevel(3, "water_a1", () =>
		{
			Levels.Scene();
			Levels.Spawner(new Vector3(1, 1.1f, 0), Levels.PlayerPrefab());
			box = Levels.Box(new Vector3(4, 3.6f, 0));
			box.RollBound2 = 100;
			box.PrizeId1 = 7;
			Levels.Coin(new Vector3(8, 1, 0), "dajinbi");
			Network.Instantiate(Levels.SoldierPrefab(), new Vector3(20, 0.5f, 0), Quaternion.identity, 0);
		});
		Host.LoadLevel(0);
		Host.Step(2);
		Console.WriteLine("== the menu is up (" + Application.loadedLevelName + "); loading the level");
		Application.LoadLevel("water_a1");
		Host.Step(3);
		player = (PrivateStatus)UnityEngine.Object.FindObjectOfType(typeof(PrivateStatus));
		GameObject soldier = GameObject.FindWithTag("Enemy");
		GameObject jump = player.Pjump.JoyJump.gameObject;

		Console.WriteLine("== walk right");
		Host.SetAxis("Horizontal", 0.4f);
		Play(() => player.transform.position.x >= 3.4f);
		Console.WriteLine("== jump into the box");
		Host.Click(jump);
		Play(() => player.Pmove.current_mode == playerStates.Falling);
		Host.Release(jump);
		Play(() => player.Pmove.current_mode != playerStates.Falling);
		Console.WriteLine("== walk on to the coin");
		Play(() => player.jinbi > 0 || player.transform.position.x > 11);
		Console.WriteLine("== coins " + player.jinbi + ", score " + player.score);
		Console.WriteLine("== the box gave prize " + box.ID + (GameObject.Find("effect " + box.ID + "(Clone)") ? ", shown above it" : ""));
		Console.WriteLine("== wait for the soldier and jump on it");
		Host.SetAxis("Horizontal", 0);
		Play(() => !soldier || soldier.transform.position.x - player.transform.position.x < 2);
		Host.Click(jump);
		// In the air the stick steers onto the soldier, as a player would.
		Play(() =>
		{
			float gap = soldier ? soldier.transform.position.x - player.transform.position.x
				+ (soldier.rigidbody.velocity.x - player.rigidbody.velocity.x) * 0.4f : 0;
			Host.SetAxis("Horizontal", gap > 0.2f ? 1 : gap < -0.2f ? -1 : 0);
			return !soldier || player.Pjump.jumped == 0;
		}, 240);
		Host.Release(jump);
		Host.SetAxis("Horizontal", 0);
		Play(() => false, 60);
		Console.WriteLine(soldier ? "== the soldier lives" : "== the soldier is dead and gone");
		foreach (string e in Host.Errors) Console.WriteLine(e);
		Console.WriteLine("== score " + player.score + ", coins " + player.jinbi + ", lives " + player.playerNum);
	}

	// Steps frames until done (or the limit), printing the player's mode changes; the game's own log prints itself.
	static void Play(Func<bool> done, int limit = 600)
	{
		for (int i = 0; i < limit && (i == 0 || !done()); i++)
		{
			Host.Step();
			if (!player) return;
			string mode = player.Pmove.current_mode.ToString();
			if (mode != lastMode) Console.WriteLine(string.Format("t={0:F2} x={1:F1} y={2:F1} mode {3}", Time.time, player.transform.position.x, player.transform.position.y, mode));
			lastMode = mode;
		}
	}
}
