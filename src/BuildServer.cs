/*
 * Starts a networked server for up to 32 connections on port 25002 when the shared static flag
 * allows, and otherwise destroys its own object. In scene 0 it plays an intro movie and then loads
 * the "water_mune" scene.
 */
using System;
using UnityEngine;

[Serializable]
public class BuildServer : MonoBehaviour
{
	public int serverPort;
	[NonSerialized]
	public static bool canBuildServer = true;
	private bool useNat = false;
	public LensFlare lf;
	public BuildServer()
	{
		serverPort = 25002;
	}
	public virtual void Awake()
	{
		if (canBuildServer)
		{
			if (Application.loadedLevel == 4)
			{
				// In scene 4 any existing connection is closed first, so the server starts from a
				// disconnected state.
				Network.Disconnect();
			}
			Network.InitializeServer(32, serverPort, useNat);
			networkView.group = 1;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	public virtual void Start()
	{
		
		if (Application.loadedLevel == 0)
		{
			iPhoneUtils.PlayMovie("XWaterMan.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch, iPhoneMovieScalingMode.AspectFit);
			Application.LoadLevel("water_mune");
		}
	}
}
