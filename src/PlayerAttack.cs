using UnityEngine;

/// <summary>
/// Holds the ice-shot power-up flag (binghua) that PrivateStatus sets and clears.
/// </summary>
[System.Serializable]
public class PlayerAttack : MonoBehaviour
{
	public static bool isbinghua;
}
