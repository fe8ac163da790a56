using UnityEngine;

/// <summary>
/// Player component that ThirdPersonNetworkInit disables on remote copies.
/// </summary>
[System.Serializable]
public class PlayerDead : MonoBehaviour
{
}
