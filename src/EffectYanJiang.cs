/*
 * Runs an enemy that hurts players it touches and dies when BeCai is called on the server. A touch
 * sends beHit with this object's x position. Every trigger entry spawns EffectPrefab locally on
 * each peer. Death plays the sound and spawns pooled effect 2 on the server, then broadcasts des
 * after 0.6 s to destroy the object everywhere.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EffectYanJiang : MonoBehaviour {
	
	public Transform EffectPrefab;
	public bool die;
	
	private EffectGamepool effectPool;
	public Transform donghua;
	
	public AudioClip dieAudio;
	
	public EffectYanJiang () {
		
	}
	
	void Start () {
		
		effectPool=FindObjectOfType(typeof(EffectGamepool)) as EffectGamepool;
	}
	
	public virtual void OnTriggerEnter(Collider other){
		
			if(other.tag=="Player"&&!die&&Network.isServer){
				other.SendMessage("beHit",transform.position.x,SendMessageOptions.RequireReceiver);
			}
		
			// Runs for any entering collider, on every peer, and whether or not die is set.
			Instantiate(EffectPrefab,transform.position,transform.rotation);
			
	}
	
	public virtual void BeCai(){
		
		if(Network.isServer)
			networkView.RPC("netDie",RPCMode.All,"die1");
		
	}
	
	[RPC]
	IEnumerator netDie(string str){
		
		// The RPC reaches every peer, but only the server plays the sound, spawns the effect and
		// sets die.
		if(Network.isServer){
			
			if(MenuUIControl.isSound)
				audio.PlayOneShot(dieAudio);
			
			effectPool.StartCoroutine(effectPool.SpawnEffect(02,transform));
			// Setting die stops contact damage during the 0.6 s before removal.
			die=true;
			
			donghua.animation.CrossFade("GuaiDead",0.3f);
			
			yield return new WaitForSeconds(0.6f);
			
			networkView.RPC("des",RPCMode.All);
		}
		
	}
			
	
	[RPC]
	void des(){
		
		Destroy(gameObject);
		
	}
	
}
