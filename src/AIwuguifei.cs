using UnityEngine;
using System.Collections;

/// <summary>
/// A flying enemy bobs along a sine curve on the server and dies when stomped, hit, or touched by
/// an invincible player. Start sets canSin only on the server, so only the server moves the body.
/// Death goes through the netDie RPC, which on the server plays the effect, drops the body under
/// gravity as a trigger, and calls des on all peers after 1.8 s.
/// </summary>
public class AIwuguifei : MonoBehaviour {
	
	public Transform donghua;
	public bool die;
	public PrivateStatus PS;
	
	EffectGamepool effectPool;
	public int myScore;
	bool canSin;
	
	public AudioClip dieAudio;
	
	
	
	private float siny;
	//振幅 A： 
	//频率 X：
	//偏移 K：
	public float sA;
	public float sX;
	public float sK;
	//时间
	public float sW;
	/// <summary>
	/// Phase offset in seconds added to Time.time in inSin.
	/// </summary>
	private float sWf;
	
	public float[] sArray ;
	
	
	
	
	// Use this for initialization
	public void Start () {
		effectPool =(EffectGamepool)GameObject.FindObjectOfType(typeof(EffectGamepool));
		
		//动画状态
		donghua.animation["fly"].layer = 1;
		donghua.animation["fly"].wrapMode = WrapMode.Loop;
		
		
		donghua.animation["die"].layer = 3;
		donghua.animation["die"].wrapMode = WrapMode.Once;
		
		die = false;
		if(Network.isServer)
		canSin = true;
		
		
		
	}
	
	// Update is called once per frame
	public void Update () {
		
		//可动
		if(!die && canSin){
			
			// Only y follows the curve; x and z are kept.
			transform.position = new Vector3(transform.position.x,inSin(),transform.position.z);
			
			
			
			
		}
				
	}
	
	//被踩
	public void BeCai(){
		if(!die){
			die = true;
			
			if(Network.isServer)
			networkView.RPC("netDie", RPCMode.All, "die");
			
			
			
		}
	}
	//被打
	public void BeHit(){
		if(!die){
			die = true;
			if(Network.isServer)
			networkView.RPC("netDie", RPCMode.All, "die");
			
		}
	}
	
	
	//死亡
	[RPC]
	public IEnumerator netDie(string str){
		if(Network.isServer){
			//播放死亡声音
			if(MenuUIControl.isSound)
			audio.PlayOneShot(dieAudio);
			effectPool.StartCoroutine(effectPool.SpawnEffect(2, transform));
			
			die = true;
			donghua.animation.Stop();
			donghua.animation.CrossFade(str,0.3f);
			// With gravity on and the collider a trigger, the body falls through the floor during
			// the death delay.
			collider.attachedRigidbody.useGravity = true;
			collider.isTrigger = true;
			
			yield return new WaitForSeconds(1.8f);
			networkView.RPC("des", RPCMode.All);
		}
	}
	
	[RPC]
	public void des(){
		//销毁
		Destroy (gameObject);
		
	}
	
	//与玩家碰撞
	public void OnCollisionEnter(Collision collisionInfo) {
		// Only the server checks for the player here; the result reaches other peers through
		// netDie.
		if(Network.isServer){
			if(collisionInfo.gameObject.tag == "Player" && !die){
				PS = (PrivateStatus)collisionInfo.gameObject.GetComponent(typeof(PrivateStatus));
				if(!PS.isWudi){
									
					collisionInfo.gameObject.SendMessage("beHit", transform.position.x,SendMessageOptions.RequireReceiver);
				}else{
					collisionInfo.gameObject.SendMessage("addScore", myScore,SendMessageOptions.RequireReceiver);
					BeHit();
				}
			}
		}
	}
	
	//正弦曲线移动
	public float inSin(){
		
		sW = Time.time+sWf;
		// For example, sA 2, sX 1, sK 3 and sW = π/2 give 2·1 + 3 = 5.
		siny = sA*Mathf.Sin(sW*sX)+sK;
		
		
		
		return siny;
		
		
	}
	public void Main () {}
}
