using UnityEngine;

/// <summary>
/// The lobby chat; LanControl only holds a reference to it.
/// </summary>
[System.Serializable]
public class Chat : MonoBehaviour
{
	public Chat()
	{
	}
}
