/*
 * Runs a pickup on the server. A Player entering it gets ReceiverMessage, and sound and effect
 * effectId are broadcast. After 0.2 s, the item is network-destroyed or returned to the effect
 * pool on every peer. With AutoDestory, the server also returns it to the pool 20 s after Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class itemControl : MonoBehaviour {
	
	
	public string ReceiverMessage;
	public int id;
	public GameObject SpawnedParent;
	public int effectId;
	
	public bool canDes;
	
	private EffectGamepool Effect;
	
	public bool AutoDestory;
	
	public AudioClip myAudio;
	
	/// <summary>
	/// Start is a coroutine, so the 20 s wait delays only the removal and not the pool lookup.
	/// </summary>
	IEnumerator Start () {
		
		Effect=FindObjectOfType(typeof(EffectGamepool)) as EffectGamepool;
		
		//桥上的东西消失时间
		if(AutoDestory){
			yield return new WaitForSeconds(20);
			
			if(Network.isServer)
				networkView.RPC("DesEffects",RPCMode.All,id);
		}
		
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag=="Player"){
			
			if(Network.isServer){
			
				// The server's own sound setting decides whether every peer plays the sound.
				if(MenuUIControl.isSound)
					networkView.RPC("PlayAudio",RPCMode.All);
					
				other.SendMessage(ReceiverMessage,SendMessageOptions.RequireReceiver);
	
				networkView.RPC("InsEffects",RPCMode.All,effectId);
				
				StartCoroutine(shanchu());
			}
		}
	}
	
	IEnumerator shanchu()
	{
		yield return new WaitForSeconds(0.2f);
		
		// canDes chooses between a network destroy of SpawnedParent and returning it to the pool
		// with the item's id.
		if(canDes)
			Network.Destroy(SpawnedParent.gameObject);
		else
			networkView.RPC("DesEffects",RPCMode.All,id);
		
	}
	
	[RPC]
	void InsEffects(int i)
	{
		Effect.StartCoroutine(Effect.SpawnEffect(i,transform));
	}
	
	[RPC]
	void DesEffects(int i)
	{
		Effect.UnspawnEffect(id,SpawnedParent);
	}
	
	[RPC]
	void PlayAudio()
	{
		audio.PlayOneShot(myAudio);
	}
}
