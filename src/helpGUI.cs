using UnityEngine;

/// <summary>
/// Help flags: while canHelp is set, picking up the ice power-up sets xianshi to show its help.
/// </summary>
[System.Serializable]
public class helpGUI : MonoBehaviour
{
	public static bool canHelp;
	public static bool xianshi;
	public helpGUI()
	{
	}
}
