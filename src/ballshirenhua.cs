/*
 * A projectile that hits once: on contact, it tells a Player-tagged target hitBingqiu, spawns
 * effect 13 where it is, and destroys itself, whatever it touched.
 */
using UnityEngine;

public class ballshirenhua : MonoBehaviour {
	EffectGamepool effectPool;
	public void Start () {
		effectPool =(EffectGamepool)GameObject.FindObjectOfType(typeof(EffectGamepool));
	}
	
	// Update is called once per frame
	public void Update () {
		
	}
	public void OnCollisionStay(Collision collisionInfo) {
		
		
		
		if(collisionInfo.gameObject.tag == "Player")
			collisionInfo.gameObject.SendMessage("hitBingqiu");
		//播放击中效果
		effectPool.StartCoroutine(effectPool.SpawnEffect(13,transform));
		
		Destroy (gameObject);
	}
	
	public void Main () {}
}
