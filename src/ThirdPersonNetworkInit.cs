using System;
using UnityEngine;

[Serializable]
public class ThirdPersonNetworkInit : MonoBehaviour
{
	public GameObject joystick;
	public PlayerCamera playerCamera;
	[NonSerialized]
    public static bool isLocalPlayer;
	public GameObject fazhen;
	public GameObject marker;
	public GameObject effects;
	public PrivateStatus privateStatus;
	public PlayerMovement usePM;
	public GameObject HostPlayer;
	public virtual void Start()
	{
		// Static, so it is shared by every instance: only the owning copy sets it, and a remote copy
		// that starts later leaves it.
		if (networkView.isMine)
			isLocalPlayer = true;
	}

	public virtual void OnNetworkInstantiate(NetworkMessageInfo msg)
	{
		// The owning copy moves locally, so interpolation from network updates is turned off.
		if (networkView.isMine)
		{
			isLocalPlayer = true;
			playerCamera.camera_pointer = Camera.main.transform;
			NetworkInterpolatedTransform networkInterpolatedTransform = (NetworkInterpolatedTransform)GetComponent("NetworkInterpolatedTransform");
			networkInterpolatedTransform.enabled = false;
			if (FindObjectOfType(typeof(BuildServer)) != null)
			{
				marker.SetActiveRecursively(false);
			}
		}
		else
		{
			// The host is found by the default clone name; renaming that prefab breaks this link. This
			// copy is renamed first, so the search can't find itself.
			name += "Remote";
			HostPlayer = GameObject.Find("Player(Clone)");
			if (HostPlayer != null)
			{
				usePM = (PlayerMovement)HostPlayer.GetComponent("PlayerMovement");
				if (usePM != null)
				{
					usePM.Remote = transform;
				}
			}
			effects.SetActiveRecursively(false);
			fazhen.SetActiveRecursively(false);
			// A remote copy must only mirror network state, so local input, camera and gameplay
			// scripts are removed or disabled.
			Destroy(joystick);
			((PlayerMovement)GetComponent(typeof(PlayerMovement))).enabled = false;
			((PlayerJumping)GetComponent(typeof(PlayerJumping))).enabled = false;
			((PlayerCamera)GetComponent(typeof(PlayerCamera))).enabled = false;
			((PlayerDead)GetComponent(typeof(PlayerDead))).enabled = false;
			((Animation3D)GetComponent(typeof(Animation3D))).enabled = false;
			((PlayerHealth)GetComponent(typeof(PlayerHealth))).enabled = false;
			((PlayerUI)GetComponent(typeof(PlayerUI))).enabled = false;
			((PlayerAttack)GetComponent(typeof(PlayerAttack))).enabled = false;
			privateStatus = (PrivateStatus)GetComponent(typeof(PrivateStatus));
			// Called before disabling, so the status is sent once from this copy.
			privateStatus.doSendMe();
			privateStatus.enabled = false;
			NetworkInterpolatedTransform networkInterpolatedTransform = (NetworkInterpolatedTransform)GetComponent("NetworkInterpolatedTransform");
			networkInterpolatedTransform.enabled = true;
		}
	}
}
