/*
 * Keeps the back object hidden until this client loses its connection, then shows it after one
 * second. A server, or a client that disconnects cleanly, leaves it hidden.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[Serializable]
public class DisServer : MonoBehaviour
{
	public GameObject back;
	public DisServer()
	{
	}
	public virtual void Start()
	{
		if (back != null)
		{
			back.SetActiveRecursively(false);
		}
	}
	public virtual IEnumerator OnDisconnectedFromServer(NetworkDisconnection info)
	{
		if (Network.isServer)
		{
		}
		else
		{
			if (info == NetworkDisconnection.LostConnection)
			{
				yield return new WaitForSeconds(1);
				back.SetActiveRecursively(true);
			}
		}
	}
}
