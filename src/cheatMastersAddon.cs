/*
 * An empty component with no behaviour of its own.
 */
using UnityEngine;

[System.Serializable]
public class cheatMastersAddon : MonoBehaviour
{
	public cheatMastersAddon()
	{
	}
}
