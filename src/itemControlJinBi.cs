/*
 * Runs a coin pickup on the server. The first Player to touch it blocks later touches. Sound, the
 * JinBiScale animation and effect effectId are then broadcast, and the player gets MessageName.
 * The coin is network-destroyed after 1 s, or returned to the pool after 0.5 s.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class itemControlJinBi : MonoBehaviour {
	
		public Transform aniTrans;
		public string MessageName;
		public int id;
		public GameObject par;
		public int effectId;
		
		public bool canDes;
		
		private EffectGamepool Effect;
		
		public AudioClip myAudio;

		/// <summary>
		/// Set only on the server at the first pickup, so a coin pays out once until it goes back to its pool.
		/// </summary>
		private bool can;

	void Start () {

			Effect=FindObjectOfType(typeof(EffectGamepool)) as EffectGamepool;

	}
	
		
		IEnumerator OnTriggerEnter(Collider other) {
		// Further entries are ignored until DesEffects clears can.
		if(other.tag=="Player" && !can){
			
			if(Network.isServer){
				
				can=true;
			
				if(MenuUIControl.isSound)
					networkView.RPC("PlayAudio",RPCMode.All);
				
				networkView.RPC("PlayAnia",RPCMode.All,"JinBiScale");
				
				other.SendMessage(MessageName,SendMessageOptions.RequireReceiver);
	
				networkView.RPC("InsEffects",RPCMode.All,effectId);
				
				// A destroyed coin waits 1 s and a pooled one waits 0.5 s, which gives the scale
				// animation time to play.
				if(canDes){
					yield return new WaitForSeconds(1);
					Network.Destroy(par.gameObject);
				}else{
					yield return new WaitForSeconds(0.5f);
					networkView.RPC("DesEffects",RPCMode.All,id);
				}
			}
		}
	}
	
	[RPC]
	void PlayAnia(string str)
	{
		// Once keeps the scale animation from looping.
		aniTrans.animation.wrapMode=WrapMode.Once;
		aniTrans.animation.CrossFade(str,0.3f);
	}
	
	[RPC]
	void InsEffects(int i)
	{
		Effect.StartCoroutine(Effect.SpawnEffect(i,transform));
	}
	
	[RPC]
	void DesEffects(int i)
	{
		// Clearing can on every peer lets a reused coin be collected again.
		can=false;
		Effect.UnspawnEffect(id,par);
	}
	
	[RPC]
	void PlayAudio()
	{
		audio.PlayOneShot(myAudio);
	}
}
