using UnityEngine;

/// <summary>
/// Marks the on-screen crosshair controls, which PrivateStatus finds and hides at a level exit.
/// </summary>
[System.Serializable]
public class JoyShizi : MonoBehaviour
{
	public JoyShizi()
	{
	}
}
