using UnityEngine;

/// <summary>
/// Keeps the camera (camera_pointer, set by ThirdPersonNetworkInit for the local player) on this
/// player's x and y every frame; the camera keeps its own z.
/// </summary>
[System.Serializable]
public class PlayerCamera : MonoBehaviour
{
	public Transform camera_pointer;
	public virtual void Update ()
	{
		if (camera_pointer == null)
			return;
		Vector3 position = camera_pointer.position;
		position.x = transform.position.x;
		position.y = transform.position.y;
		camera_pointer.position = position;
	}
}
