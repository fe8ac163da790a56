/*
 * Drives a second boss that walks along x, reverses on touching a qiang-tagged object, turns to
 * face the player and throws projectiles on a timed cycle. Update refreshes the player reference
 * once a second, steps id through one wait and three server-sent throws, and stops x movement
 * while HuoQiu plays. Collisions and BeHit share hp and a 0.5 s ctime window. The server's netDie
 * sets PrivateStatus.BossYibianDie and removes the boss from every peer 1.5 s later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class AIbossYB : MonoBehaviour{
	
	public GameObject Player;
	
	public Transform ani;
	
	public PrivateStatus ps;
	
	public float moveSpeed;
	//发射物原型
	public Transform zidanpre;
	public Transform zidan;
	public Transform FirePoint;
	public int myScore;
	
	/// <summary>
	/// Both timers start at 0, so the player search and the throw cycle each fire on the first
	/// frame.
	/// </summary>
	private float ftime=0;
	private float mtime=0;
	/// <summary>
	/// Step in the throw cycle, from 0 to 3.
	/// </summary>
	private int id=0;
	
	//死亡状态
	public bool die;
	
	public Renderer bossTextureObj;
	public Renderer bossTextureObjShen;
	//收攻击变颜色
	public Color col1;
	public Color col2;
	
	public int hp=6;
	
	private float ctime;
	
	// Use this for initialization
	public virtual void Start () {
		
		ani.animation.wrapMode=WrapMode.Loop;
		
		//播放层次
		ani.animation["walk"].layer=1;
		ani.animation["walk"].wrapMode=WrapMode.Loop;
		
		ani.animation["idle"].layer=1;
		ani.animation["idle"].wrapMode=WrapMode.Loop;
		
		ani.animation["jump"].layer=3;
		ani.animation["jump"].wrapMode=WrapMode.Once;
		
		ani.animation["HuoQiu"].layer=4;
		ani.animation["HuoQiu"].wrapMode=WrapMode.Once;
		
		ani.animation["die"].layer=5;
		ani.animation["die"].wrapMode=WrapMode.ClampForever;
		
		FindPlayer();
	}
	// Update is called once per frame
	public virtual void Update () {
		//BOSS在场景中死亡状态
		if(!die){
			//FindPlayer　BOSS 一直OK
			if(Time.time>ftime){
				ftime=Time.time+1;
			FindPlayer();
			}
			//MC 冷却  相当于一次小技能
			if(Time.time>mtime){
				// Trace from t=0: id 0 waits until t=3, then throws come at 3, 6 and 9. The last
				// throw sets a 4 s gap and id 0 adds 3 more, so the next throws are at 16, 19 and
				// 22, and the cycle repeats every 13 s.
				if(id==0){
					id++;
				mtime=Time.time+3;
				}
				else if(id==1){
					// Only the server sends each throw; every peer then crossfades HuoQiu and
					// spawns its own projectile.
					if(Network.isServer){
						//去服务端执行
						networkView.RPC("fahuoqiu",RPCMode.All,"HuoQiu");
					}
					
					id++;
				mtime=Time.time+3;
				}else if(id==2){
					if(Network.isServer){
						//去服务端执行
						networkView.RPC("fahuoqiu",RPCMode.All,"HuoQiu");
					}
					
					id++;
				mtime=Time.time+3;
				}else if(id==3){
					if(Network.isServer){
						//去服务端执行
						networkView.RPC("fahuoqiu",RPCMode.All,"HuoQiu");
					}
					
					id=0;
				mtime=Time.time+4;
				}
				
			}
			//如果不是播放扔动画，试图改面MC移动
			if(!ani.animation.IsPlaying("HuoQiu")){
				// The speed keeps its sign, which OnCollisionEnter flips on qiang contacts.
				Vector3 moveVelocity=rigidbody.velocity;
				moveVelocity.x=moveSpeed;
				rigidbody.velocity=moveVelocity;
			}else{
				Vector3 stopVelocity=rigidbody.velocity;
				stopVelocity.x=0;
				rigidbody.velocity=stopVelocity;
			}
			//如果自己的玩家对象不为空，且玩家X方向大于自己的X方向
			if(Player!=null){
				if(Player.transform.position.x>transform.position.x){
					//MC 看向我 全局同步
					if(ani.transform.localEulerAngles.y!=180){
						networkView.RPC("xuanzhuan",RPCMode.All,180);
					}
				}else{
					//转向左边
					if(ani.transform.localEulerAngles.y!=0){
						networkView.RPC("xuanzhuan",RPCMode.All,0);
					}
				}
				
			}
		}
		//死亡状态　MC站住
		if(die){
			// A dead boss keeps its y velocity but is held at zero x until it is destroyed.
			if(rigidbody.velocity.x!=0){
				Vector3 stopVelocity=rigidbody.velocity;
				stopVelocity.x=0;
				rigidbody.velocity=stopVelocity;
			}
		}
		
	}
	
	[RPC]
	public virtual IEnumerator fahuoqiu(string str){
			ani.animation.CrossFade(str,0.3f);
			// The projectile appears 0.9 s after the throw clip starts on each peer.
			yield return new WaitForSeconds(0.9f);
			zidan=Instantiate(zidanpre,FirePoint.transform.position,FirePoint.transform.rotation) as Transform;
	}
	
	
	
	public virtual void FindPlayer(){
		// The search runs only while Player is null, so the first Player-tagged object found is
		// kept until it is destroyed.
		if(Player==null)
		//由于初始化时BOSS GAMEOBJECT 受其存在子类，故要用这种找方法。
		Player=GameObject.FindWithTag("Player");
		
	}
	
	public virtual void OnCollisionEnter(Collision collision) {
		// The direction flip runs on every peer, even after death.
		if(collision.gameObject.tag=="qiang"){
			moveSpeed=moveSpeed*(-1);
		}
		if(!die){
			//只要客戶她不死
			if(collision.gameObject.tag=="Player"&&!die){
				ps=(PrivateStatus)collision.gameObject.GetComponent(typeof(PrivateStatus));
				// Unlike AIboss, this runs on every peer that gets the collision, not only on the
				// server.
				if(!ps.isWudi){
					//炸死玩家后  播放动画  跟BOSS 拉开距离
					collision.gameObject.SendMessage("beHit",transform.position.x,SendMessageOptions.RequireReceiver);
				}else{
					//获得玩家分数
					hp=0;
					collision.gameObject.SendMessage("addScore",myScore,SendMessageOptions.RequireReceiver);
					//BOSS 被碰 运行烟花等特效
					BeHit();
				}
			}
		}
	}
	
	//BOSS被打局部变红
	[RPC]
	public virtual IEnumerator bianliang(){
		//休免儿 变红和变白
		print("bai");
			// Lerp's t of deltaTime*500 is clamped to 1 at normal frame times, so col1 and then
			// col2 are applied at once, 0.25 s apart.
			bossTextureObj.material.color=Color.Lerp(bossTextureObj.material.color,col1,Time.deltaTime*500);
			bossTextureObjShen.material.color=Color.Lerp(bossTextureObjShen.material.color,col1,Time.deltaTime*500);
		//白色停一下  在变红色
		yield return new WaitForSeconds(0.25f);
			bossTextureObj.material.color=Color.Lerp(bossTextureObj.material.color,col2,Time.deltaTime*500);
			bossTextureObjShen.material.color=Color.Lerp(bossTextureObjShen.material.color,col2,Time.deltaTime*500);
	}
	
	
	//这个是控制碰撞到玩家的时候的
	public virtual void BeHit(){
		print("da le");
		// While ctime blocks or the boss is dead, nothing happens, not even the colour flash.
		if(Time.time>ctime&&!die){
			
		
		networkView.RPC("bianliang",RPCMode.All);
		
				ctime=Time.time+0.5f;
				// hp starts at 6, so the seventh accepted hit sets die on this peer, and only the
				// server then sends netDie.
				if(!die&&hp>0){
					hp--;
				}else{
					//只要die一次就不执行死亡方式  反复处理
					//boss死亡  网络同步  只有服务其在判定
					die=true;
					if(Network.isServer){
						//boss网络同步
						networkView.RPC("netDie",RPCMode.All,"die");
					}
				}
		}
	}
	
	[RPC]
	//死亡
	public virtual IEnumerator netDie(string str){
		// Clients ignore netDie. The server sets the static flag, plays str and 1.5 s later tells
		// all peers to destroy the boss.
		if(Network.isServer){
			//BOSS死亡为ＯＫ标志　可以放进门
			PrivateStatus.BossYibianDie=true;
			//防止反复变量  bossyi 和 boss1 重复  
			die=true;
			//播放动画
			ani.animation.CrossFade(str,0.3f);
			
			yield return new WaitForSeconds(1.5f);
			networkView.RPC("des",RPCMode.All);
		}
	}
	
	
	//死亡后
	[RPC]
	public virtual void des(){
		// Each peer destroys its own copy.
		Destroy(this.gameObject);
	}
	
	
	[RPC]
	public virtual void xuanzhuan(int i){
		
		Vector3 angles=ani.eulerAngles;
		angles.y=i;
		ani.eulerAngles=angles;
	}
}
