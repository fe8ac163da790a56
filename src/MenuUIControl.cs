using UnityEngine;

/// <summary>
/// Menu settings read everywhere: isSound lets the scripts play their sounds, isOnline marks a
/// LAN game (offline play reloads levels and allows pipes).
/// </summary>
[System.Serializable]
public class MenuUIControl : MonoBehaviour
{
	public static bool isSound = true;
	public static bool isOnline;
	public MenuUIControl()
	{
	}
}
