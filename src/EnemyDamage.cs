/*
 * A hit zone on a monster. When the player enters the trigger or collides with it, the zone sends
 * caiguai with myscore to the player and BeCai to par, then ignores contacts for 3 s.
 */
using UnityEngine;
using System.Collections;

public class EnemyDamage : MonoBehaviour {
	
	public XiaoBingAI XBai;
	public GameObject par;
	public bool canCai = false;
	public int myscore;
	

	// Update is called once per frame
	public void Update () {
		
	}
	
	//被踩
	public IEnumerator OnTriggerEnter(Collider other) {
		// True means the cooldown is running, not that a stomp is allowed.
		if(!canCai){
			if(other.tag=="Player"){
				
				other.SendMessage("caiguai",myscore, SendMessageOptions.DontRequireReceiver);
				par.SendMessage("BeCai",SendMessageOptions.DontRequireReceiver);
				canCai = true;
				// Unity runs these handlers as coroutines, so this wait ends the cooldown after 3
				// s.
				yield return new WaitForSeconds(3);
				canCai = false;
			}
		}
		
	}
	//被撞
	public IEnumerator OnCollisionEnter(Collision collision){
		if(!canCai){
			if(collision.gameObject.tag=="Player"){
				
				collision.gameObject.SendMessage("caiguai", myscore, SendMessageOptions.DontRequireReceiver);
				par.SendMessage("BeCai",SendMessageOptions.DontRequireReceiver);
				canCai = true;
				yield return new WaitForSeconds(3);
				canCai = false;
			}
		}
	}
	
	public void Main () {}
}
