/*
 * A networked walking enemy runs a timed state machine in Update. For guaiId 0, each time
 * Time.time passes ptime, Aid steps 1 → 2 → 3 (walk, jump, throw), and the active state sets the
 * next deadline, the movement factor Ms and the clip to play. Every frame, horizontal speed is
 * rebuilt from moveSpeed, Direction and Ms. The server decides turns, shots and deaths and
 * broadcasts them through the xuanzhuan, fahuoqiu, netDie and des RPCs. A stomp or hit goes
 * through BeCai or BeHit, which flip die once and start netDie, and netDie ends in des destroying
 * the object on every peer.
 */
using UnityEngine;
using System.Collections;

public class AIlongguai : MonoBehaviour {
	
	/// <summary>
	/// Only the sign is meant to steer; the starting 0.04 scales the speed down until the first
	/// turn sets it to 1 or -1.
	/// </summary>
	public float Direction = 0.04f;
	public Transform fanzhuan;
	public Transform donghua;
	public float moveSpeed;
	public bool die;
	/// <summary>
	/// Current state: 1 walk, 2 jump, 3 throw; 0 means no state has run yet.
	/// </summary>
	public int Aid = 0;
	/// <summary>
	/// Time.time at which the next state begins.
	/// </summary>
	public float ptime;
	/// <summary>
	/// 1 while walking or jumping, 0 after a throw, so horizontal speed drops to zero until the
	/// next walk.
	/// </summary>
	public int Ms;
	public PrivateStatus PS;
	
	public int guaiId = 0;
	public Transform zidanpre;
	public Transform zidan;
	public Transform FirePoint;
	
	EffectGamepool effectPool;
	public int myScore;
	//追踪时间
	private float stime;
	
	public AudioClip zidanAudio;
	public AudioClip dieAudio;
	
	
	// Use this for initialization
	public void Start () {
		
		effectPool =(EffectGamepool)GameObject.FindObjectOfType(typeof(EffectGamepool));
		
		// Starting at 0 makes the first tick advance to 1, so the cycle opens with a walk.
		Aid = 0;
		donghua.animation.wrapMode = WrapMode.Loop;
		//动画状态
		if(guaiId == 0){
		// Only guaiId 0 gets these clips set up, and it is also the only id whose Aid advances in
		// Update.
		donghua.animation["walk"].layer = 1;
		donghua.animation["walk"].wrapMode = WrapMode.Loop;
		donghua.animation["HuoQiu"].layer = 4;
		donghua.animation["HuoQiu"].wrapMode = WrapMode.Once;
		donghua.animation["jump1"].layer = 3;
		donghua.animation["jump1"].wrapMode = WrapMode.Once;
		}
		
		// Die sits on the highest layer here, so it overrides walk, throw and jump.
		donghua.animation["die"].layer = 5;
		donghua.animation["die"].wrapMode = WrapMode.ClampForever;
	}
	
	// Update is called once per frame
	public void Update () {
		
		if(Time.time>ptime){
			if(guaiId == 0){
				// The wrap keeps the cycle in 1..3; for example, 3 becomes 4 and is reset to 1.
				Aid ++;
				if(Aid>3)
					Aid = 1;
			}
			
			
			//AI状态机
			if(!die){
				if(Aid == 1){
					// Walk holds for 1.5 s before the next state.
					ptime = Time.time+1.5f;
					Ms = 1;
					playAni("walk");
						
					}//行走
					
					//跳跃
				if(Aid == 2){
					ptime = Time.time+3;
					Ms = 1;
						
						// Only y is replaced, so the jump keeps its current horizontal speed.
						Vector3 jumpVelocity = rigidbody.velocity;
						jumpVelocity.y = 11.5f;
						rigidbody.velocity = jumpVelocity;
						playAni("jump1");
						
						
					}
					
					//扔东西
					if(Aid == 3){
						ptime = Time.time+1.5f;
						// The throw holds for 1.5 s with Ms at 0, so the monster stands still once
						// the throw clip ends.
						Ms = 0;
						playAni("HuoQiu");
						// Only the server sends the shot RPC, and it runs on all peers, so each
						// spawns its own projectile.
						if(Network.isServer)
							networkView.RPC("fahuoqiu", RPCMode.All, "");
						
					}
				}
			}
		
		
		if(!die){
				//不是在扔东西
				if(!donghua.animation.IsPlaying("HuoQiu")){
				// For example, moveSpeed 3, Direction -1 and Ms 1 give x = -3. This is skipped
				// during the throw clip, so the old x speed carries on.
				Vector3 moveVelocity = rigidbody.velocity;
				moveVelocity.x = moveSpeed*Direction*Ms;
				rigidbody.velocity = moveVelocity;
				}
				
				//上升时减速
				if(rigidbody.velocity.y>0){
					// Rising speed loses 1 unit per second on top of gravity, which gives a
					// floatier arc.
					Vector3 riseVelocity = rigidbody.velocity;
					riseVelocity.y = rigidbody.velocity.y-1*Time.deltaTime;
					rigidbody.velocity = riseVelocity;
				}
		}
	}
	
	//播放动画
	public void playAni(string str){
		donghua.animation.CrossFade(str,0.3f);
		// A sibling component may forward the clip name to other peers; no receiver is needed.
		donghua.SendMessage("MonsterNetSyncAnimation",str,SendMessageOptions.DontRequireReceiver);
	}
	
	
	[RPC]
	//发射
	public IEnumerator fahuoqiu(string str){
		yield return new WaitForSeconds(1);
		if(MenuUIControl.isSound)
		audio.PlayOneShot(zidanAudio);
		// Spawned locally after a 1 s wait, so the projectile appears partway through the throw
		// clip.
		zidan = Instantiate(zidanpre, FirePoint.transform.position, FirePoint.transform.rotation) as Transform;
		
	}
	
	
	
	//碰撞 移动方向改变
	public void OnCollisionEnter(Collision collisionInfo) {
		// Touching an object tagged xiangzi neither turns the monster nor checks for the player.
		if(collisionInfo.gameObject.tag == "xiangzi")
			return;
		//主机判断
		if(!die && Network.isServer){
			foreach (ContactPoint contact in collisionInfo.contacts) {
				
				// A contact more than 0.9 to the right of centre sends the monster left and sets
				// rotation 0.
				if( transform.position.x - contact.point.x < -0.9f ){
					Direction = -1;
					

					if(guaiId==0)
					networkView.RPC("xuanzhuan", RPCMode.All, 0);
					else
					networkView.RPC("xuanzhuan", RPCMode.All, 0);
					
					
				}
				
				// A contact more than 1.3 to the left sends it right and sets rotation 180.
				// Contacts between the two limits, such as the ground, change nothing.
				if( transform.position.x - contact.point.x > 1.3f ){
					Direction = 1;
					
					
					if(guaiId==0)
					networkView.RPC("xuanzhuan", RPCMode.All, 180);
					else
					networkView.RPC("xuanzhuan", RPCMode.All, 180);
				}
			}
			
			//与玩家碰撞
			if(collisionInfo.gameObject.tag == "Player" && !die){
					// If the player is not isWudi, the player takes a hit from this x position.
					// Otherwise the player scores myScore and the monster dies. RequireReceiver
					// logs an error if no handler exists.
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
	//陷阱 移动方向改变

	public void OnTriggerEnter(Collider other) {
		
			
		if(other.tag == "dangban"){
			// This assumes Direction is ±1. Starting from 0.04, the flip gives -0.04, which falls
			// into the else branch and becomes -1.
			Direction *= -1;
			if(Direction == 1){
				Direction = 1;
					
					if(Network.isServer)
					if(guaiId==0)
					networkView.RPC("xuanzhuan", RPCMode.All, 180);
					else
					networkView.RPC("xuanzhuan", RPCMode.All, 180);
					

				
				}else{
					
					
					Direction = -1;
					
					
					if(Network.isServer)
					if(guaiId==0)
					networkView.RPC("xuanzhuan", RPCMode.All, 0);
					else
					networkView.RPC("xuanzhuan", RPCMode.All, 0);
					

				
			}
		}
		
	}
	//被踩
	public void BeCai(){
		// The die guard makes repeated stomps send only one death RPC.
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
		
		//主机判断
		if(Network.isServer){
			//播放死亡声音
			if(MenuUIControl.isSound)
			audio.PlayOneShot(dieAudio);
			// Everything in this body runs only on the server, even though the RPC reaches every
			// peer.
			effectPool.StartCoroutine(effectPool.SpawnEffect(2, transform));
			
			die = true;
			donghua.animation.CrossFade(str,0.3f);
			
			// A wait of 0.75 s lets the death clip play before des removes the object everywhere.
			yield return new WaitForSeconds(0.75f);
			networkView.RPC("des", RPCMode.All);
		}
	}
	
	[RPC]
	public void des(){
		//销毁
		Destroy (gameObject);
		
	}
	
	public void MoveZ(){}
	
	//转身
	[RPC]
	public void xuanzhuan(int i){
		
		//转向
		donghua.eulerAngles = new Vector3(donghua.eulerAngles.x, i, donghua.eulerAngles.z );
	}
	
	public void Main () {}
}
