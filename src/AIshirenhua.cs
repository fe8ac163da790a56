/*
 * A plant-like shooter rises into place, then fires at the player every 3 s. Start sets up the
 * clips, finds the Player by tag and starts MoveUp, which raises par at xx units per second until
 * its local y reaches 2. Only then is canAttack set. Update keeps idle playing, has the server
 * broadcast fazidan when ptime passes, and turns par to face the player through xuanzhuan. BeHit
 * plays the death clip and destroys the object locally after 0.8 s.
 */
using UnityEngine;
using System.Collections;

public class AIshirenhua : MonoBehaviour {
	public GameObject Player;
	public float xx;
	public Transform par;
	public Transform FirePoint;
	/// <summary>
	/// Prefab body cloned for each shot.
	/// </summary>
	public Rigidbody FirePre;
	public Rigidbody instantiatedProjectile;
	public float FireSpeed;
	bool die;
	bool canAttack;
	/// <summary>
	/// Time.time at which the next shot is allowed.
	/// </summary>
	public float ptime;
	private int zhuanY;
	public AudioClip zidanAudio;
	public AudioClip dieAudio;
	// Use this for initialization
	public void Start () {
		die = false;
		//动画状态
		par.animation["idle"].layer = 1;
		par.animation["idle"].wrapMode = WrapMode.Loop;
		par.animation["attack"].layer = 2;
		par.animation["attack"].wrapMode = WrapMode.Once;
		par.animation["die"].layer = 3;
		par.animation["die"].wrapMode = WrapMode.ClampForever;
		
		//找玩家
		Player=GameObject.FindWithTag("Player");
		//上升协程
		StartCoroutine (MoveUp());
	}
	
	// Update is called once per frame
	public void Update () {
		//待机
		if(!par.animation.IsPlaying("idle")){
			//播放动画
			par.animation.CrossFade("idle",0.3f);
			par.SendMessage("MonsterNetSyncAnimation","idle",SendMessageOptions.DontRequireReceiver);
			
		}
		//攻击
		if(canAttack){
			// The first shot fires as soon as canAttack turns true, because ptime starts in the
			// past.
			if(Time.time>ptime){
				ptime = Time.time+3;
				if(Network.isServer)
					networkView.RPC("fazidan", RPCMode.All);
				//播放动画
				par.animation.CrossFade("attack",0.3f);
				par.SendMessage("MonsterNetSyncAnimation","attack",SendMessageOptions.DontRequireReceiver);
			}
		}
		
		//找到玩家
		if(Player!=null){
			//面朝向玩家
			if(transform.position.x>Player.transform.position.x){
				
				// The RPC is sent only when the angle differs, so it goes out once per turn rather
				// than every frame.
				if(par.localEulerAngles.y !=0){					
					
				networkView.RPC("xuanzhuan", RPCMode.All, 0);					
				}
				
			}else{
				
				if(par.localEulerAngles.y !=180){					
					
				networkView.RPC("xuanzhuan", RPCMode.All, 180);					
				}
			}
		}
	}
	
	//发射子弹
	[RPC]
	public IEnumerator fazidan(){
		yield return new WaitForSeconds(0.6f);
		//播放音效
		if(MenuUIControl.isSound)
		audio.PlayOneShot(zidanAudio);
		instantiatedProjectile = (Rigidbody)Instantiate(FirePre,FirePoint.position,FirePoint.rotation);
		// Speed grows with distance. For example, an offset of (4,1,0) with FireSpeed 2 gives
		// (8,2,0) before the rotation into world space.
		instantiatedProjectile.velocity = transform.TransformDirection((Player.transform.position - FirePoint.position)*FireSpeed);
		// Zeroing z keeps the shot in the play plane.
		instantiatedProjectile.velocity = new Vector3(instantiatedProjectile.velocity.x, instantiatedProjectile.velocity.y, 0);
		
		
		
	}
	
	//上升
	public IEnumerator MoveUp(){
		// With xx at 1 and a start at y 0, the rise takes about 2 s.
		while(par.localPosition.y<2){
			par.localPosition = new Vector3(par.localPosition.x,par.localPosition.y+xx*Time.deltaTime,par.localPosition.z);
			
			if(par.localPosition.y>=2){
				
				// Set in the same frame that y crosses 2, just before the loop exits.
				canAttack = true;	
				
			}
			yield return null;
		}
	}
	
	//被消灭
	public IEnumerator BeHit(){
		// The guard makes later hits no-ops while the death delay runs.
		if(!die){
		//播放音效
		if(MenuUIControl.isSound)
		audio.PlayOneShot(dieAudio);
		die = true;
		canAttack = false;
		//播放动画
		par.animation.CrossFade("die",0.3f);
		par.SendMessage("MonsterNetSyncAnimation","die",SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(0.8f);
		//消灭这个物体
		Destroy(gameObject);
		}
	}
	
	//转身
	[RPC]
	public void xuanzhuan(int i){
		//转向
		zhuanY = i;
		par.eulerAngles = new Vector3(par.eulerAngles.x, i, par.eulerAngles.z );
	}
	
	
	public void Main () {}
}
