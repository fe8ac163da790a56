using UnityEngine;

/// <summary>
/// myCanPlay is cleared when the level-exit flag is reached, to stop the level music.
/// </summary>
[System.Serializable]
public class audios : MonoBehaviour
{
	public static bool myCanPlay = true;
	public audios()
	{
	}
}
