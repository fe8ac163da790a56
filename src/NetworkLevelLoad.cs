using UnityEngine;

/// <summary>
/// Has every peer, later joiners too (the RPC is buffered), load the chosen level.
/// </summary>
[System.Serializable]
public class NetworkLevelLoad : MonoBehaviour
{
	public int lastLevelPrefix;
	public NetworkLevelLoad()
	{
	}
	public virtual void GoLan (string level, int prefix)
	{
		networkView.RPC("LoadLevel", RPCMode.AllBuffered, level, prefix);
	}
	[RPC]
	public virtual void LoadLevel (string level, int prefix)
	{
		lastLevelPrefix = prefix;
		Application.LoadLevel(level);
	}
}
