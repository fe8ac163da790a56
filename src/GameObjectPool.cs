using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools copies of one prefab. cache copies are made ahead, inactive. Spawn reactivates a free
/// copy at the given place (or instantiates a new one when none is free); Unspawn deactivates a
/// copy and keeps it for reuse, so the copy's scripts get OnDisable and, on reuse, OnEnable.
/// Not serialized: the effect pools build it at runtime from their EffectSSS settings.
/// </summary>
public class GameObjectPool
{
	private GameObject prefab;
	private Stack<GameObject> available = new Stack<GameObject>();

	public GameObjectPool(GameObject prefab, int cache)
	{
		this.prefab = prefab;
		for (int i = 0; prefab != null && i < cache; i++)
		{
			GameObject obj = (GameObject)Object.Instantiate(prefab);
			obj.SetActiveRecursively(false);
			available.Push(obj);
		}
	}

	public GameObject Spawn(Vector3 position, Quaternion rotation)
	{
		// Copies destroyed while waiting here (e.g. with an object they still hung under) are
		// dropped.
		while (available.Count > 0)
		{
			GameObject obj = available.Pop();
			if (obj != null)
			{
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.SetActiveRecursively(true);
				return obj;
			}
		}
		return (GameObject)Object.Instantiate(prefab, position, rotation);
	}

	public void Unspawn(GameObject obj)
	{
		// A copy already in the pool is not kept twice.
		if (obj == null || available.Contains(obj))
			return;
		obj.SetActiveRecursively(false);
		available.Push(obj);
	}
}
