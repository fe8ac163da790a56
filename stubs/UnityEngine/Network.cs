// Stand-in for Unity's legacy networking (Network, NetworkView, RPCs, MasterServer), one peer per process and
// no sockets: RPCs run on this peer's objects, other peers enter through the host-side entry (Host).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// RPCs run at once on this peer's objects, and hosting, connecting and host-list requests
	/// finish inside the call. Network and MasterServer keep the shared state in static fields,
	/// which Reset puts back to a disconnected peer.
	/// </summary>
	public enum RPCMode { Server, Others, OthersBuffered, All, AllBuffered }
	public enum NetworkDisconnection { LostConnection, Disconnected }
	public enum NetworkPeerType { Disconnected, Server, Client, Connecting }
	public enum NetworkConnectionError { NoError, InvalidPassword, AlreadyConnectedToAnotherServer, ConnectionFailed }

	public struct NetworkPlayer
	{
		internal int index;
		public NetworkPlayer(int index) { this.index = index; }
		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.index == b.index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a.index != b.index; }
		public override bool Equals(object o) { return o is NetworkPlayer && ((NetworkPlayer)o).index == index; }
		public override int GetHashCode() { return index; }
		public override string ToString() { return index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal int id;
	}

	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
		public NetworkView networkView;
	}

	public class HostData
	{
		public string gameType;
		public string gameName;
		public string[] ip;
		public int port;
		public bool passwordProtected;
		public int connectedPlayers;
		public int playerLimit;
		internal string password;
	}

	public class NetworkView : Behaviour
	{
		internal NetworkPlayer ownerPlayer;
		public int group;
		public NetworkViewID viewID;
		public NetworkPlayer owner { get { return ownerPlayer; } }
		public bool isMine { get { return ownerPlayer == Network.player; } }

		/// <summary>Calls the [RPC] methods of that name on this object's scripts (All, AllBuffered; Server on the server).</summary>
		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if (Network.peerType == NetworkPeerType.Disconnected)
			{
				Debug.LogError("Can't send RPC function since no connection was started.");
				return;
			}
			bool here = mode == RPCMode.All || mode == RPCMode.AllBuffered || mode == RPCMode.Server && Network.isServer;
			// Only the view and its group are recorded, not the call, so nothing is replayed to a
			// player who joins later, unlike Unity, which resends buffered RPCs to new players.
			if (mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered) Network.buffered.Add(new KeyValuePair<NetworkView, int>(this, group));
			if (here && !Engine.Send(gameObject, name, args ?? new object[0], true))
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to'" + gameObject.name + "'");
		}

		/// <summary>The network view with that id on this peer, or null.</summary>
		public static NetworkView Find(NetworkViewID viewID)
		{
			foreach (GameObject go in Engine.objects)
				foreach (Component c in go.GetComponents(typeof(NetworkView)))
					if (((NetworkView)c).viewID.id == viewID.id) return (NetworkView)c;
			return null;
		}

		internal override void CopyFrom(Component source, Dictionary<Object, Object> map)
		{
			NetworkView v = (NetworkView)source;
			group = v.group;
			viewID = new NetworkViewID { id = ++Network.lastViewID };
		}
	}

	public static class Network
	{
		public static NetworkPeerType peerType;
		public static NetworkPlayer player;
		public static string incomingPassword = "";
		public static int maxConnections;
		/// <summary>Host-side record: the port this peer listens on as a server.</summary>
		public static int listenPort;
		internal static int lastViewID;
		static int lastPlayer;
		static readonly List<NetworkPlayer> clients = new List<NetworkPlayer>();
		internal static readonly List<KeyValuePair<NetworkView, int>> buffered = new List<KeyValuePair<NetworkView, int>>();

		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static bool isClient { get { return peerType == NetworkPeerType.Client; } }

		internal static void Reset()
		{
			peerType = NetworkPeerType.Disconnected;
			player = new NetworkPlayer(0);
			incomingPassword = "";
			maxConnections = 0;
			listenPort = 0;
			lastPlayer = 0;
			clients.Clear();
			buffered.Clear();
		}

		/// <summary>
		/// useNat is ignored here, unlike Unity, which uses NAT punchthrough when it is true.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed to initialize network interface. Is the listen port already in use?");
				return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			}
			peerType = NetworkPeerType.Server;
			player = new NetworkPlayer(0);
			maxConnections = connections;
			Network.listenPort = listenPort;
			Debug.Log("Server initialized on port " + listenPort + " for " + connections + " players");
			Engine.SendToAll("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		/// <summary>Joins a listed game when the password matches the one its host set.</summary>
		public static NetworkConnectionError Connect(HostData host, string password)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if ((host.password ?? "") != (password ?? ""))
			{
				Debug.Log("Failed to connect to " + host.gameName + ": invalid password");
				Engine.SendToAll("OnFailedToConnect", NetworkConnectionError.InvalidPassword);
				return NetworkConnectionError.NoError;
			}
			// The peer becomes a client within this call, unlike Unity, where peerType stays
			// Connecting until OnConnectedToServer arrives in a later frame.
			peerType = NetworkPeerType.Client;
			player = new NetworkPlayer(++lastPlayer);
			Debug.Log("Connected to " + host.gameName + " as player " + player);
			Engine.SendToAll("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect() { Drop(NetworkDisconnection.Disconnected); }

		internal static void Drop(NetworkDisconnection how)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			Engine.SendToAll("OnDisconnectedFromServer", how);
			peerType = NetworkPeerType.Disconnected;
			player = new NetworkPlayer(0);
			clients.Clear();
			buffered.Clear();
			MasterServer.UnregisterHost();
		}

		internal static NetworkPlayer AddClient()
		{
			NetworkPlayer p = new NetworkPlayer(++lastPlayer);
			clients.Add(p);
			Engine.SendToAll("OnPlayerConnected", p);
			return p;
		}

		/// <summary>
		/// sendDisconnectionNotification is ignored and only the local OnPlayerDisconnected message
		/// goes out, unlike Unity, where true first notifies the client being dropped.
		/// </summary>
		public static void CloseConnection(NetworkPlayer target, bool sendDisconnectionNotification)
		{
			if (!isServer || !clients.Remove(target)) return;
			Engine.SendToAll("OnPlayerDisconnected", target);
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if (peerType == NetworkPeerType.Disconnected)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			return Spawn(prefab, position, rotation, group, player);
		}

		internal static Object Spawn(Object prefab, Vector3 position, Quaternion rotation, int group, NetworkPlayer owner)
		{
			Object copy = Object.Instantiate(prefab, position, rotation);
			GameObject root = copy is GameObject ? (GameObject)copy : ((Component)copy).gameObject;
			List<Transform> all = root.transform.Hierarchy();
			foreach (Transform t in all)
				foreach (Component c in t.gameObject.GetComponents(typeof(NetworkView)))
				{
					((NetworkView)c).ownerPlayer = owner;
					((NetworkView)c).group = group;
				}
			NetworkMessageInfo info = new NetworkMessageInfo { sender = owner, networkView = root.networkView };
			foreach (Transform t in all) Engine.Send(t.gameObject, "OnNetworkInstantiate", new object[] { info }, false);
			return copy;
		}

		public static void Destroy(GameObject gameObject) { Object.Destroy(gameObject); }

		public static void RemoveRPCs(NetworkPlayer playerToRemove, int group)
		{
			buffered.RemoveAll(b => b.Key == null || b.Key.owner == playerToRemove && b.Value == group);
		}

		/// <summary>Destroys every object that player owns.</summary>
		public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy)
		{
			foreach (GameObject go in Engine.objects.ToArray())
			{
				NetworkView v = go ? go.networkView : null;
				if (v && v.owner == playerToDestroy && go.transform.parent == null) Object.Destroy(go);
			}
		}
	}

	/// <summary>The master server as an in-process list of hosted games.</summary>
	public static class MasterServer
	{
		static readonly List<HostData> hosts = new List<HostData>();
		static readonly List<HostData> polled = new List<HostData>();
		static HostData own;

		internal static void Reset() { hosts.Clear(); polled.Clear(); own = null; }

		internal static HostData Add(string gameType, string gameName, string password, string ip, int port)
		{
			HostData h = new HostData
			{
				gameType = gameType, gameName = gameName, ip = new string[] { ip }, port = port,
				password = password ?? "", passwordProtected = !string.IsNullOrEmpty(password), connectedPlayers = 1, playerLimit = 32
			};
			hosts.Add(h);
			return h;
		}

		public static void RegisterHost(string gameTypeName, string gameName) { RegisterHost(gameTypeName, gameName, ""); }
		/// <summary>
		/// The comment is never stored, unlike Unity, which passes it on in HostData.comment.
		/// </summary>
		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			if (!Network.isServer) { Debug.LogError("It's not possible to register a host until it is running."); return; }
			UnregisterHost();
			own = Add(gameTypeName, gameName, Network.incomingPassword, "127.0.0.1", Network.listenPort);
			own.playerLimit = Network.maxConnections;
			Debug.Log("Registered game " + gameName);
		}
		public static void UnregisterHost()
		{
			if (own != null) hosts.Remove(own);
			own = null;
		}
		/// <summary>
		/// The list is filled within this call, unlike Unity, which fills it later when the master
		/// server answers.
		/// </summary>
		public static void RequestHostList(string gameTypeName)
		{
			polled.Clear();
			polled.AddRange(hosts.FindAll(h => h.gameType == gameTypeName));
		}
		public static HostData[] PollHostList() { return polled.ToArray(); }
		public static void ClearHostList() { polled.Clear(); }
	}
}
