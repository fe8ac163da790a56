using UnityEngine;

/// <summary>
/// 2D animation player; only looked up by PlayerJumping (Animation3D wins when both exist).
/// </summary>
[System.Serializable]
public class Animation2D : MonoBehaviour
{
}
