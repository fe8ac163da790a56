/*
 * A component whose Update is empty, so it does nothing.
 */
using UnityEngine;

[System.Serializable]
public class xiashuiguan : MonoBehaviour
{
	public xiashuiguan()
	{
	}
	public virtual void Update ()
	{
	}
}
