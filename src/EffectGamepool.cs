using UnityEngine;
using System.Collections;

/// <summary>
/// The scene's effect pool: one EffectSSS per effect id, each with a GameObjectPool of its
/// effectprefab. EffectFontPool uses the static helpers for its own entries.
/// </summary>
[System.Serializable]
public class EffectGamepool : MonoBehaviour
{
	public EffectSSS[] effects;

	public EffectGamepool()
	{
	}

	/// <summary>
	/// Pools are made here, as other scripts spawn effects from their own Start.
	/// </summary>
	public virtual void Awake ()
	{
		MakePools(effects);
	}

	/// <summary>
	/// Places a copy of effect id at at (raised by offsetup, moved on by offsetforward), under at
	/// when parents, and returns it to the pool after dtime seconds when dtime > 0.
	/// </summary>
	public IEnumerator SpawnEffect (int id, Transform at)
	{
		GameObject obj = Take(effects, id, at);
		if (obj == null)
			yield break;
		if (effects[id].dtime > 0)
		{
			yield return new WaitForSeconds(effects[id].dtime);
			Release(effects[id], obj);
		}
	}

	public void UnspawnEffect (int id, GameObject obj)
	{
		GameObjectPool pool = Pool(effects, id);
		if (pool != null)
			pool.Unspawn(obj);
	}

	public static void MakePools (EffectSSS[] list)
	{
		for (int i = 0; i < list.Length; i++)
		{
			if (list[i] != null && list[i].effectprefab != null)
				list[i].effectPool = new GameObjectPool(list[i].effectprefab, list[i].cache);
		}
	}

	/// <summary>
	/// Entry id's pool, made now if Awake did not (entries set after it); null when id is out of
	/// range.
	/// </summary>
	public static GameObjectPool Pool (EffectSSS[] list, int id)
	{
		if (list == null || id < 0 || id >= list.Length || list[id] == null)
			return null;
		if (list[id].effectPool == null)
			list[id].effectPool = new GameObjectPool(list[id].effectprefab, list[id].cache);
		return list[id].effectPool;
	}

	/// <summary>
	/// A copy of entry id placed at at, or null when id is out of range or has no prefab.
	/// </summary>
	public static GameObject Take (EffectSSS[] list, int id, Transform at)
	{
		GameObjectPool pool = Pool(list, id);
		if (pool == null || list[id].effectprefab == null)
			return null;
		EffectSSS e = list[id];
		Vector3 pos = at.position + at.up * e.offsetup + at.forward * e.offsetforward;
		GameObject obj = pool.Spawn(pos, at.rotation);
		// A reused copy may still hang under the object it was last spawned at.
		obj.transform.parent = e.parents ? at : null;
		return obj;
	}

	/// <summary>
	/// Returns a copy to entry e's pool after its dtime, unparented first.
	/// </summary>
	public static void Release (EffectSSS e, GameObject obj)
	{
		if (obj != null)
			obj.transform.parent = null;
		e.effectPool.Unspawn(obj);
	}
}
