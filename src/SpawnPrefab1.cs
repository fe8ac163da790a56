/*
 * Spawns the local player's networked instance from this spawn point. When point2 is set, the
 * spawner is first reparented under point2Trans, and the main camera takes its x and y. An online
 * client then looks for a PrivateStatus object and places itself two units above it. Finally the
 * player is instantiated, and that object's Pmove.Remote is linked to it.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnPrefab1 : MonoBehaviour
{
	public Transform playerPrefab1;
	private Transform player;
	private Transform playerPrefab;
	[NonSerialized]
    public static bool point2;
	public Transform point2Trans;
	public Transform otherPlay;
	public PrivateStatus privateStatus;
	public float ptime;
	public GUIControl uicl;
	public virtual System.Collections.IEnumerator Start()
	{
		uicl = (GUIControl)FindObjectOfType(typeof(GUIControl));
		if(point2) {
			gameObject.transform.parent = point2Trans;
			gameObject.transform.localPosition = new Vector3(0,0,0);
			Vector3 cameraPosition = Camera.main.transform.position;
			cameraPosition.x = gameObject.transform.position.x;
			Camera.main.transform.position = cameraPosition;
			cameraPosition = Camera.main.transform.position;
			cameraPosition.y = gameObject.transform.position.y;
			Camera.main.transform.position = cameraPosition;
		}
		playerPrefab = playerPrefab1;
		// ptime is a deadline three seconds after Start. The loop tries once per frame and stops
		// early on the first PrivateStatus found.
		ptime = Time.time + 3;
		if((MenuUIControl.isOnline && Network.isClient)) {
			while(ptime > Time.time)
			{
				privateStatus = (PrivateStatus)FindObjectOfType(typeof(PrivateStatus));
				if(privateStatus != null)
				{
					break;
				}
				yield return null;
			}
			if(privateStatus != null)
			{
				uicl.usePS = privateStatus;
				otherPlay = privateStatus.gameObject.transform;
				gameObject.transform.position = new Vector3(otherPlay.position.x, otherPlay.position.y + 2, otherPlay.position.z);
			}
			else
			{
				print("yi jing diao xian");
			}
		}
		OnNetworkLoadedLevel();
	}
	
	public virtual void OnNetworkLoadedLevel()
	{
		// Group 0 matches the group cleared in OnPlayerDisconnected.
		player = (Transform)Network.Instantiate(playerPrefab, gameObject.transform.position, gameObject.transform.rotation, 0);
		if(privateStatus != null)
		{
			privateStatus.Pmove.Remote = player.transform;
		}
	}
	
	public virtual void OnPlayerDisconnected(NetworkPlayer player)
	{
		Debug.Log("Server destroying player");
		// The departed player's buffered RPCs are removed first, so late joiners don't replay
		// them; then its objects are destroyed.
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
}
