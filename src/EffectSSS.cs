/*
 * Serializable settings for one effect: its pool, prefab, cache count, parenting flag, delay, and
 * upward and forward offsets.
 */
using UnityEngine;

[System.Serializable]
public class EffectSSS {
	
	public GameObjectPool effectPool;
	public GameObject effectprefab;
	public int cache=0;
	public bool parents;
	
	public float dtime;
	public float offsetup;
	public float offsetforward;

	
	public EffectSSS () {
		
	}
}
