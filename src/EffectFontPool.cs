using UnityEngine;
using System.Collections;

/// <summary>
/// The floating-text pool: like EffectGamepool (and sharing its static helpers), but each copy
/// is handed its text through the EZScore on the copy's root. Not derived from EffectGamepool,
/// so FindObjectOfType(typeof(EffectGamepool)) does not find it.
/// </summary>
[System.Serializable]
public class EffectFontPool : MonoBehaviour
{
	public EffectSSS[] effects;

	public EffectFontPool()
	{
	}

	public virtual void Awake ()
	{
		EffectGamepool.MakePools(effects);
	}

	public IEnumerator SpawnEffect (int id, Transform at, string text)
	{
		GameObject obj = EffectGamepool.Take(effects, id, at);
		if (obj == null)
			yield break;
		EZScore score = (EZScore)obj.GetComponent(typeof(EZScore));
		if (score != null)
			score.SetScoreText(text);
		if (effects[id].dtime > 0)
		{
			yield return new WaitForSeconds(effects[id].dtime);
			EffectGamepool.Release(effects[id], obj);
		}
	}

	public void UnspawnEffect (int id, GameObject obj)
	{
		GameObjectPool pool = EffectGamepool.Pool(effects, id);
		if (pool != null)
			pool.Unspawn(obj);
	}
}
