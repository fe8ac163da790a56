/*
 * Sets the shared SpawnPrefab1.point2 flag when a Player-tagged collider enters this trigger.
 */
using UnityEngine;

[System.Serializable]
public class canPoint2Cube : MonoBehaviour
{
	public canPoint2Cube()
	{
	}
	public virtual void Update ()
	{
	}
	public virtual void OnTriggerEnter ( Collider other  )
	{
		if (other.tag == "Player")
			SpawnPrefab1.point2 = true;
	}
}
