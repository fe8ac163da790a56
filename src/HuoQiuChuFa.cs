using UnityEngine;

/// <summary>
/// The fireball trigger on a monster; NetworkMonsterInit only disables it on remote copies.
/// </summary>
[System.Serializable]
public class HuoQiuChuFa : MonoBehaviour
{
	public HuoQiuChuFa()
	{
	}
}
