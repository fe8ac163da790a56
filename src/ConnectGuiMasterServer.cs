using UnityEngine;

/// <summary>
/// LAN games through the master server: lists this game type's hosts, hosts a game and joins one.
/// </summary>
[System.Serializable]
public class ConnectGuiMasterServer : MonoBehaviour
{
	public string gameType = "PlatformerLan";
	public int port = 25002;
	public ConnectGuiMasterServer()
	{
	}
	/// <summary>
	/// Asks the master server for the hosts of this game type.
	/// </summary>
	public virtual void StartLan ()
	{
		MasterServer.ClearHostList();
		MasterServer.RequestHostList(gameType);
	}
	/// <summary>
	/// Starts a server for connections players behind password and lists it as gameName.
	/// </summary>
	public virtual void GoLan (int connections, string gameName, string password)
	{
		// A server may already run in this scene (BuildServer); it cannot be started twice.
		if (Network.isServer || Network.isClient)
			Network.Disconnect();
		Network.incomingPassword = password;
		Network.InitializeServer(connections, port, false);
		MasterServer.RegisterHost(gameType, gameName);
	}
	/// <summary>
	/// The refreshed host list; old is the caller's cleared list, replaced by it.
	/// </summary>
	public virtual HostData[] shuaxin (HostData[] old)
	{
		return MasterServer.PollHostList();
	}
	public virtual void JoinLevel (HostData host, string password)
	{
		// The lobby's own server (BuildServer) must go before this peer can connect as a client.
		if (Network.isServer || Network.isClient)
			Network.Disconnect();
		Network.Connect(host, password);
	}
}
