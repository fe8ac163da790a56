/*
 * Drives the LAN lobby (LanControl) through hosting, listing, picking and joining games. It then
 * checks a networked level: DisServer's connection-loss notice, where players spawn, which copy
 * owns the camera and the AI, and what happens to a dropped client's objects. Most tests build
 * their scene inside Host.Build and call Host.Step once, so that Start methods have run before
 * anything is asserted. Lobby games are registered and looked up under the one game type name held
 * in Lan.
 */
using UnityEngine;
using Xunit;

/// <summary>The LAN lobby and the network start of a level.</summary>
public class LobbyTests
{
	/// <summary>
	/// Game type name that hosting registers under and that a refresh looks up. Hosts added with
	/// Host.AddHost use it too, so they show in the same list.
	/// </summary>
	const string Lan = "PlatformerLan";

	/// <summary>
	/// xUnit creates a new instance for each test, so Levels.Reset runs before every test and
	/// static state set by one test does not carry into the next.
	/// </summary>
	public LobbyTests() { Levels.Reset(); }

	// Within a frame's fall: a body spawned in a Start already takes that frame's physics step.
	static void Near(Vector3 expected, Vector3 actual) { Assert.True((expected - actual).magnitude < 0.05f, expected + " != " + actual); }

	/// <summary>The lobby as its scene wires it, entered with BuildServer's server still running.</summary>
	static LanControl Lobby()
	{
		// The server is started first, so the lobby opens with a session already running. That is
		// where the 32 maxConnections seen before hosting come from.
		Levels.Server();
		LanControl lc = null;
		Host.Build(() =>
		{
			lc = new GameObject("LanControl").AddComponent<LanControl>();
			lc.statusText = new GameObject("status").AddComponent<SpriteText>();
			lc.HostName = new GameObject("HostName").AddComponent<SpriteText>();
			lc.mima = new GameObject("mima").AddComponent<SpriteText>();
			lc.shurumima = new GameObject("shurumima").AddComponent<SpriteText>();
			lc.HostYes = new GameObject("HostYes");
			// The host panel starts hidden. GetHost shows it and GetRefresh hides it again, as the
			// tests check.
			lc.HostYes.active = false;
			// LevelStr is the level that hosting loads. useLevelStr is appended to the advertised
			// name: "bob" becomes "bob  level 1", with two spaces between.
			lc.LevelStr = "water_a";
			lc.useLevelStr = "level 1";
			// Five UseLists, each with its preList set. A refresh fills rows by the game's index
			// in the host list.
			lc.UseLists = new UseList[5];
			for (int i = 0; i < 5; i++) lc.UseLists[i] = new UseList { preList = new PrefabListItem() };
			// Each list row is built from this prefab: a NetWorkSelectObj whose SSS label is the
			// row's own SpriteText, where the game name shows.
			lc.UseNSobj = Host.Prefab(() =>
			{
				GameObject o = new GameObject("NSobj");
				o.AddComponent<NetWorkSelectObj>().SSS = o.AddComponent<SpriteText>();
				return o;
			});
			lc.GamerList = Host.Prefab(() => new GameObject("GamerList", typeof(UIScrollList)));
			lc.ListPos = new GameObject("ListPos").transform;
			lc.ConnectController = new GameObject("ConnectController").AddComponent<ConnectGuiMasterServer>();
			lc.LevelLoader = new GameObject("LevelLoader", typeof(NetworkView)).AddComponent<NetworkLevelLoad>();
		});
		// One step runs Start on everything built above before the tests call into the lobby.
		Host.Step();
		return lc;
	}

	[Fact]
	public void HostStartsAndListsTheGameAndLoadsItsLevel()
	{
		Host.RegisterLevel(5, "water_a", () => new GameObject("level"));
		LanControl lc = Lobby();
		// Before GetHost has shown the panel, GoHost changes nothing: the limit stays at 32, no
		// game is listed and the level stays unloaded.
		lc.GoHost();
		Host.Step();
		Assert.Equal(32, Network.maxConnections);
		MasterServer.RequestHostList(Lan);
		Assert.Empty(MasterServer.PollHostList());
		Assert.NotEqual(5, Application.loadedLevel);

		lc.GetHost();
		Assert.True(lc.HostYes.active);
		lc.HostName.Text = "bob";
		lc.mima.Text = "pw";
		// With the panel shown, hosting uses the typed name and password. It caps the server at 4
		// connections, registers a password-protected game and loads water_a on the following
		// step.
		lc.GoHost();
		Assert.True(Network.isServer);
		Assert.Equal(4, Network.maxConnections);
		MasterServer.RequestHostList(Lan);
		HostData game = Assert.Single(MasterServer.PollHostList());
		Assert.Equal("bob  level 1", game.gameName);
		Assert.True(game.passwordProtected);
		Host.Step();
		Assert.Equal("water_a", Application.loadedLevelName);
	}

	[Fact]
	public void RefreshListsOnlyWaGamesAtTheirIndex()
	{
		LanControl lc = Lobby();
		// Two games: the one at index 0 gets no row, while "water 2" at index 1 gets its row in
		// slot 1, and slot 0 stays null.
		Host.AddHost(Lan, "other game", "");
		Host.AddHost(Lan, "water 2", "");
		lc.GetHost();
		lc.GetRefresh();
		Assert.False(lc.HostYes.active);
		Host.Step();
		UIScrollList list = lc.ListObj.GetComponent<UIScrollList>();
		Assert.Same(lc.ListPos, lc.ListObj.transform.parent);
		Assert.Null(list.prefabItems[0]);
		GameObject item = list.prefabItems[1].item;
		Assert.Same(list.transform, item.transform.parent);
		Assert.Equal("water 2", item.GetComponent<SpriteText>().Text);
		// A single NetWorkSelectObj exists, so no row was made for "other game".
		Assert.Single(Object.FindObjectsOfType(typeof(NetWorkSelectObj)));

		// After three more games and a join, the second refresh destroys the old list and its row
		// and resets selectedIndex to 0. Unity's overloaded == makes destroyed objects equal null,
		// hence == null rather than Assert.Null.
		for (int i = 0; i < 3; i++) Host.AddHost(Lan, "water " + i, "");
		lc.jiaru(1);
		lc.GetRefresh();
		Host.Step();
		Assert.True(lc.ListObj == null && item == null);
		Assert.Equal(0, lc.selectedIndex);
		lc.GoJoin();
		Assert.Equal("", lc.statusText.Text);
	}

	[Fact]
	public void ClickedItemPicksItsGameAndGoJoinConnectsWithThePassword()
	{
		LanControl lc = Lobby();
		Host.AddHost(Lan, "other game", "");
		Host.AddHost(Lan, "water 2", "pw");
		// Joining before any refresh writes nothing to the status text.
		lc.GoJoin();
		Assert.Equal("", lc.statusText.Text);
		lc.GetRefresh();
		Host.Step();
		// UseNSobjpre and UseNSobjpre1 both hold an object at index 1. Only the UseNSobjpre1 one
		// survives the step, carrying num 1 and a reference back to the lobby; clicking it sets
		// selectedIndex.
		GameObject twin = lc.UseNSobjpre[1];
		NetWorkSelectObj shown = lc.UseNSobjpre1[1].GetComponent<NetWorkSelectObj>();
		Assert.Equal(1, shown.num);
		Assert.Same(lc, shown.LC);
		Assert.True(twin == null);
		Host.Click(shown.gameObject);
		Host.Step();
		Assert.Equal(1, lc.selectedIndex);

		// Joining compares shurumima with the game's password: "bad" leaves no client connection,
		// while "pw" connects as player 1.
		lc.shurumima.Text = "bad";
		lc.GoJoin();
		Assert.False(Network.isClient);
		lc.shurumima.Text = "pw";
		lc.GoJoin();
		Assert.True(Network.isClient);
		Assert.Contains("Connected to water 2 as player 1", Host.Log);

		// ReturnToMenu loads level index 4 on the next step.
		lc.ReturnToMenu();
		Host.Step();
		Assert.Equal(4, Application.loadedLevel);
	}

	/// <summary>
	/// Builds a scene holding only a DisServer whose back object is the notice under test, and
	/// returns that object.
	/// </summary>
	static GameObject DisServerScene()
	{
		GameObject back = null;
		Host.Build(() => new GameObject("DisServer").AddComponent<DisServer>().back = back = new GameObject("back"));
		return back;
	}

	[Fact]
	public void ClientThatLosesTheConnectionShowsTheNoticeAfterASecond()
	{
		GameObject back = DisServerScene();
		Network.Connect(Host.AddHost(Lan, "water", ""), "");
		Host.Step();
		Assert.False(back.active);
		Host.LoseConnection();
		// The notice waits about a second after the loss: it is still hidden at 0.95 s and shown
		// by 1.05 s.
		Host.Run(0.95f);
		Assert.False(back.active);
		Host.Run(0.1f);
		Assert.True(back.active);
	}

	[Fact]
	public void CleanDisconnectOrTheServerShowsNoNotice()
	{
		GameObject back = DisServerScene();
		Network.Connect(Host.AddHost(Lan, "water", ""), "");
		Host.Step();
		// Both exits stay silent: the client disconnects itself, and Levels.Server then makes this
		// side the server, so a later lost connection shows nothing even after 2 s.
		Network.Disconnect();
		Levels.Server();
		Host.LoseConnection();
		Host.Run(2);
		Assert.False(back.active);
	}

	[Fact]
	public void ServerSpawnsAtTheSpawnerAndRemovesADroppedClientsObjects()
	{
		// Levels.Play spawns the owned player at the given spawner point, within the one-frame
		// fall that Near allows.
		PrivateStatus mine = Levels.Play(new Vector3(3, 1, 0));
		Near(new Vector3(3, 1, 0), mine.transform.position);
		Assert.True(mine.networkView.isMine);
		NetworkPlayer client = Host.AddClient();
		Transform prefab = ((SpawnPrefab1)Object.FindObjectOfType(typeof(SpawnPrefab1))).playerPrefab1;
		// A player instantiated on behalf of client. Dropping that client destroys it on the next
		// step and leaves the server's own player.
		GameObject other = ((Transform)Host.Remote(prefab, Vector3.zero, Quaternion.identity, client)).gameObject;
		Host.DropClient(client);
		Host.Step();
		Assert.True(other == null);
		Assert.True(mine != null);
	}

	[Fact]
	public void OnlineClientSpawnsAboveTheServersPlayer()
	{
		// As an online client, the spawner at (9, 1, 0) is not used. The own player appears 2
		// units above the server's player: (4, 5, 0) for a server player at (4, 3, 0).
		MenuUIControl.isOnline = true;
		Network.Connect(Host.AddHost(Lan, "water", ""), "");
		GameObject prefab = Levels.PlayerPrefab();
		GUIControl gui = null;
		Host.Build(() => { gui = Levels.Scene(); Levels.Spawner(new Vector3(9, 1, 0), prefab); });
		PrivateStatus server = ((Transform)Host.Remote(prefab.transform, new Vector3(4, 3, 0), Quaternion.identity, new NetworkPlayer(0))).GetComponent<PrivateStatus>();
		Assert.Null(server.Pmove.Remote);
		// usePS is cleared first, so the last assert shows that the step itself sets it to the
		// server's status.
		gui.usePS = null;
		Host.Step();
		Transform mine = server.Pmove.Remote;
		Assert.True(mine.networkView.isMine);
		Near(new Vector3(4, 5, 0), mine.position);
		Assert.Same(server, gui.usePS);
	}

	[Fact]
	public void AfterAPipeTheSpawnerAndCameraMoveToPoint2()
	{
		// With point2 set before the scene starts, the spawner moves to point2Trans, the camera
		// follows at z -10 and the player spawns there.
		SpawnPrefab1.point2 = true;
		Levels.Server();
		SpawnPrefab1 spawn = null;
		Host.Build(() =>
		{
			Levels.Scene();
			spawn = Levels.Spawner(new Vector3(0, 1, 0), Levels.PlayerPrefab());
			spawn.point2Trans.position = new Vector3(12, 3, 0);
		});
		Host.Step();
		Near(new Vector3(12, 3, 0), spawn.transform.position);
		Near(new Vector3(12, 3, -10), Camera.main.transform.position);
		Near(new Vector3(12, 3, 0), ((PrivateStatus)Object.FindObjectOfType(typeof(PrivateStatus))).transform.position);
	}

	[Fact]
	public void OwnerTakesTheCameraAndARemoteCopyOnlyMirrors()
	{
		PrivateStatus host = Levels.Play(Vector3.zero);
		ThirdPersonNetworkInit init = host.GetComponent<ThirdPersonNetworkInit>();
		// The owner's ThirdPersonNetworkInit takes the main camera, and the owner's own
		// interpolation stays off.
		Assert.Same(Camera.main.transform, init.playerCamera.camera_pointer);
		Assert.False(host.GetComponent<NetworkInterpolatedTransform>().enabled);

		Transform prefab = ((SpawnPrefab1)Object.FindObjectOfType(typeof(SpawnPrefab1))).playerPrefab1;
		// A copy owned by peer 1. After a step it is renamed with a Remote suffix and linked as
		// host.Pmove.Remote. It gets no joystick, its movement, jumping and status scripts are
		// off, it only interpolates, and its status becomes the HUD's usePS.
		Transform remote = (Transform)Host.Remote(prefab, new Vector3(2, 1, 0), Quaternion.identity, new NetworkPlayer(1));
		Host.Step();
		Assert.True(ThirdPersonNetworkInit.isLocalPlayer);
		Assert.Equal("Player(Clone)Remote", remote.name);
		Assert.Same(remote, host.Pmove.Remote);
		Assert.True(remote.GetComponent<ThirdPersonNetworkInit>().joystick == null);
		Assert.False(remote.GetComponent<PlayerMovement>().enabled);
		Assert.False(remote.GetComponent<PlayerJumping>().enabled);
		Assert.False(remote.GetComponent<PrivateStatus>().enabled);
		Assert.Same(remote.GetComponent<PrivateStatus>(), host.GUIC.usePS);
		Assert.True(remote.GetComponent<NetworkInterpolatedTransform>().enabled);
		// Thirty more frames with both copies running must log no errors.
		Host.Step(30);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void OwnerRunsTheMonsterAiOtherCopiesInterpolate()
	{
		Levels.Play(Vector3.zero);
		GameObject soldier = Levels.SoldierPrefab();
		// The server's own soldier runs XiaoBingAI with interpolation off; a copy owned by peer 1
		// does the reverse.
		GameObject own = (GameObject)Network.Instantiate(soldier, new Vector3(5, 0.5f, 0), Quaternion.identity, 0);
		GameObject other = (GameObject)Host.Remote(soldier, new Vector3(8, 0.5f, 0), Quaternion.identity, new NetworkPlayer(1));
		Assert.True(own.GetComponent<XiaoBingAI>().enabled);
		Assert.False(own.GetComponent<NetworkInterpolatedTransform>().enabled);
		Assert.False(other.GetComponent<XiaoBingAI>().enabled);
		Assert.True(other.GetComponent<NetworkInterpolatedTransform>().enabled);

		// A plant monster prefab wired for NetworkMonsterInit, with its par child at the origin
		// and three clips.
		GameObject plant = Host.Prefab(() =>
		{
			GameObject s = new GameObject("shirenhua", typeof(NetworkView), typeof(NetworkInterpolatedTransform));
			AIshirenhua ai = s.AddComponent<AIshirenhua>();
			ai.xx = 4;
			ai.par = Levels.Child(s, "par", Vector3.zero).transform;
			Levels.Clips(ai.par.gameObject, "idle", "attack", "die");
			s.AddComponent<NetworkMonsterInit>().aiShirenhua = ai;
			return s;
		});
		AIshirenhua copy = ((GameObject)Host.Remote(plant, new Vector3(10, 0, 0), Quaternion.identity, new NetworkPlayer(1))).GetComponent<AIshirenhua>();
		Host.Run(1);
		// On a remote copy the AI script ends up disabled, yet within a second par rises to at
		// least y 2.
		Assert.False(copy.enabled);
		Assert.True(copy.par.localPosition.y >= 2);
	}
}
