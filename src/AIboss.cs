/*
 * Drives a networked boss or patrol enemy through timed states that set its horizontal speed,
 * jumps, animations and sounds, and handles being hit and dying. Update advances Aid each time
 * Time.time passes ptime and applies that state's velocity and timer. Every frame it then writes x
 * velocity as moveSpeed*Direction*Ms and shapes y velocity by hand. Fireballs, stuns, animation
 * speed, sound and death travel as RPCs, and the server alone decides collisions, stuns and death
 * effects. BeHit and BeCai share hp and a 0.5 s ctime window before netDie runs.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class AIboss : MonoBehaviour{
	
	/// <summary>
	/// The movement states overwrite this with -1 or 1; states 4, 5 and 7 leave the previous value
	/// in place.
	/// </summary>
	public float Direction=0.04f;
	public Transform fanzhuan;
	public Transform donghua;
	
	public float moveSpeed;
	
	public bool die;
	
	//ai随机状态ID
	public int Aid;
	
	public float ptime;
	
	/// <summary>
	/// Multiplier on moveSpeed*Direction for horizontal speed; the stomp jump in state 6 drifts at
	/// 0.7.
	/// </summary>
	public float Ms=0;
	
	public PrivateStatus PS;
	
	//0为正常boss  非0就是巡逻怪
	public int guaiId=0;
	
	//发射物原型
	public Transform zidanpre;
	public Transform zidan;
	public Transform FirePoint;
	//巡逻怪分数
	public int myScore;
	
	private EffectGamepool effectPool;
	
	private float stime;
	
	//玩家数字
	private PrivateStatus[] Pss;
	
	//音频雪球
	public AudioClip audioWalk;
	public AudioClip audioDunDi;
	public AudioClip audioHuoQiu;
	
	//音频死亡
	public AudioClip audioDie;
	
	//当前播放的音频
	private AudioClip myAudio;
	//使用武器次数
	public int hp=5;
	
	public Renderer bossTextureObj;
	public Renderer bossTextureObjShen;
	//收攻击变颜色
	public Color col1;
	public Color col2;
	
	/// <summary>
	/// Earliest time the next hit may cost hp; earlier hits only flash the colours.
	/// </summary>
	private float ctime;
	
	
	// Use this for initialization
	public virtual void Start () {
		// Found once; yunHit and netDie spawn their effects through it.
		effectPool=(EffectGamepool)FindObjectOfType(typeof(EffectGamepool));
		// A patrol enemy keeps the state it was given.
		if(guaiId==0)
			Aid=0;
		hp=5;
	
		
		// Clips on higher layers (jump1, dun1, HuoQiu, die, taopao) override the looping walk and
		// idle on layer 1 while they play.
		donghua.animation.wrapMode=WrapMode.Loop;
		
		//播放层次
		donghua.animation["walk"].layer=1;
		donghua.animation["walk"].wrapMode=WrapMode.Loop;
		
		donghua.animation["idle"].layer=1;
		donghua.animation["idle"].wrapMode=WrapMode.Loop;
		
		donghua.animation["jump1"].layer=3;
		donghua.animation["jump1"].wrapMode=WrapMode.Once;
		
		donghua.animation["dun1"].layer=3;
		donghua.animation["dun1"].wrapMode=WrapMode.Once;
		//设置播放速度
		donghua.animation["dun1"].speed=0.9f;
		
		donghua.animation["HuoQiu"].layer=4;
		donghua.animation["HuoQiu"].wrapMode=WrapMode.Once;
		
		donghua.animation["die"].layer=5;
		// ClampForever holds the last frame of die and taopao rather than falling back to idle.
		donghua.animation["die"].wrapMode=WrapMode.ClampForever;
		
		donghua.animation["taopao"].layer=5;
		donghua.animation["taopao"].wrapMode=WrapMode.ClampForever;
		
	}
	// Update is called once per frame
	public virtual void Update () {
		//设置出招的时间和速度
		float huoqiuMS=2.1f;
		float dunMS=0.7f;
		//是否为巡逻怪
		
		
		
		if(Time.time>ptime){
			//如果是巡逻怪  就不roll怪ID
			if(guaiId==0){
				// For the boss, Aid starts at 0, so states 1, 2 and 3 run once and then 4 through
				// 8 repeat: 1,2,3,4,5,6,7,8,4,5,...
				Aid++;
				if(Aid>8){
					Aid=4;
				}
				
			}
			
			// A dead enemy keeps advancing Aid, but no state runs.
			if(!die){
				if(Aid==1){
					ptime=Time.time+3;
					// The cast truncates 2.1 to 2, so walking moves at 2*moveSpeed in the negative
					// x direction.
					Ms=(int)huoqiuMS;
					Direction=-1;
					audio.loop=true;
					
					networkView.RPC("changeAnimationSpeed",RPCMode.All,"walk",1);
					playAni("walk");
				}
				if(Aid==2){
					ptime=Time.time+0.5f;
					Ms=0;
					Direction=-1;
					
					audio.loop=false;
					// A negative speed plays the idle clip backwards on every peer.
					networkView.RPC("changeAnimationSpeed",RPCMode.All,"idle",-1);
					playAni("idle");
				}
				if(Aid==3){
					ptime=Time.time+1.5f;
					Ms=3;
					Direction=1;
					// Only y is replaced and the current x is kept; this state jumps at 20, state
					// 6 at 14 and state 8 at 16.
					Vector3 jumpVelocity=rigidbody.velocity;
					jumpVelocity.y=20;
					rigidbody.velocity=jumpVelocity;
					audio.loop=false;
					playAni("jump1");
				}
				if(Aid==4){
					ptime=Time.time+1.5f;
					Ms=0;
					audio.loop=false;
					//RPC 发射3个火球
					if(Network.isServer)
						networkView.RPC("fahuoqiu",RPCMode.All,"");
					playAni("HuoQiu");
				}
				if(Aid==5){
					ptime=Time.time+0.8f;
					Ms=0;
					audio.loop=false;
					playAni("idle");
				}
				if(Aid==6){
					ptime=Time.time+1.5f;
					Ms=dunMS;
					Direction=-1;
					Vector3 jumpVelocity=rigidbody.velocity;
					jumpVelocity.y=14;
					rigidbody.velocity=jumpVelocity;
					audio.loop=false;
					playAni("jump1");
				}
				if(Aid==7){
					ptime=Time.time+1.5f;
					Ms=0;
					audio.loop=false;
					playAni("idle");
				}
				if(Aid==8){
					ptime=Time.time+1.7f;
					Ms=1;
					Direction=-1;
					Vector3 jumpVelocity=rigidbody.velocity;
					jumpVelocity.y=16;
					rigidbody.velocity=jumpVelocity;
					audio.loop=false;
					playAni("dun1");
					//RPC 制造暈特效
					if(Network.isServer)
						networkView.RPC("yunHit",RPCMode.All);
					
				}
			}
		}
		if(!die){
			if(guaiId>0){//是巡逻怪
				// A patrol enemy holds its x velocity while a HuoQiu, jump1 or dun1 clip plays;
				// the boss holds it only during its show clip.
				if(!donghua.animation.IsPlaying("HuoQiu")&&!donghua.animation.IsPlaying("jump1")&&!donghua.animation.IsPlaying("dun1")){
					//移动 
					Vector3 moveVelocity=rigidbody.velocity;
					moveVelocity.x=moveSpeed*Direction*Ms;
					rigidbody.velocity=moveVelocity;
				}
				
			}else{
				if(!donghua.animation.IsPlaying("show")){
					//移动 
					Vector3 moveVelocity=rigidbody.velocity;
					moveVelocity.x=moveSpeed*Direction*Ms;
					rigidbody.velocity=moveVelocity;
				}
			}
			 // This gravity acts per frame and is not scaled by deltaTime. A rising body loses 0.3
			 // each frame, so a jump of 20 rises for about 67 frames; once y velocity is zero or
			 // below, it is set straight to -6.
			 if(rigidbody.velocity.y>0){
				Vector3 riseVelocity=rigidbody.velocity;
				riseVelocity.y=rigidbody.velocity.y-0.3f;
				rigidbody.velocity=riseVelocity;
			}else{
				Vector3 fallVelocity=rigidbody.velocity;
				fallVelocity.y=-6;
				rigidbody.velocity=fallVelocity;
			}
			
		}
	}
	
	//after reed HuoQiu
	[RPC]
	public virtual IEnumerator yunHit(){
			// Clients that receive this RPC do nothing. The server waits 1.6 s, spawns effect 18
			// at the boss, then 0.1 s later starts yun on every PrivateStatus in the scene.
			if(Network.isServer){
				yield return new WaitForSeconds(1.6f);
				//RPC  形成晕特效
				effectPool.StartCoroutine(effectPool.SpawnEffect(18,transform));
				yield return new WaitForSeconds(0.1f);
				//控制禁锢状态
				Pss= (PrivateStatus[])FindObjectsOfType(typeof(PrivateStatus));
				foreach(PrivateStatus i in Pss){
					i.StartCoroutine(i.yun());
				}
			}
	}
	
	//change FaHuoQiu
	[RPC]
	public virtual IEnumerator fahuoqiu(string str){
		// Each peer that receives the RPC waits one second, then instantiates a projectile at
		// FirePoint.
		yield return new WaitForSeconds(1);
		zidan=Instantiate(zidanpre,FirePoint.transform.position,FirePoint.transform.rotation) as Transform;
	}
	
	[RPC]
	public virtual void changeAnimationSpeed(string str,int sp){
		donghua.animation[str].speed=sp;
	
	}

	//播放动画method
	public virtual void playAni(string str){
	//动画声音s
    if(MenuUIControl.isSound){
        // The sound RPC goes out only from the server and only while sound is on, so clients hear
        // clips chosen by the server's state changes.
        if(Network.isServer){
            networkView.RPC("aniAudio",RPCMode.All,str);
        }
    }
 	  // The crossfade and the MonsterNetSyncAnimation message run locally; DontRequireReceiver
 	  // avoids an error when nothing on donghua handles the message.
 	  donghua.animation.CrossFade(str,0.3f);
	  donghua.SendMessage("MonsterNetSyncAnimation",str,SendMessageOptions.DontRequireReceiver);
	}

    [RPC]
    public virtual void aniAudio(string str){
  // Only these four names have clips; idle, jump1 and any other name change nothing.
  if(str=="walk"){
       myPlayAudio(audioWalk);
  }else if(str=="dun1"){
       myPlayAudio(audioDunDi);
  }else if(str=="HuoQiu"){
       myPlayAudio(audioHuoQiu);
  }else if(str=="die"){
       myPlayAudio(audioDie);
    }
}
    public virtual void myPlayAudio(AudioClip audi){
  // A looping clip that is already current keeps playing, so repeated walk states don't restart
  // it; every other call restarts the clip from the start.
  if(myAudio == audi && audio.loop){
        return ;
    }
    myAudio=audi;
    audio.clip=myAudio;
    audio.Play();
	}
	
	public virtual void OnCollisionEnter(Collision collisionInfo) {
		//影响到服务器和玩家碰撞信息  必须进行判定
		//服务器没有pss 会报错  所以放到isServer下面
		if(collisionInfo.gameObject.tag=="xiangzi"){
			// Collisions with xiangzi-tagged objects are dropped before any other check.
			return ;
		}
		if(!die){
			//服务器和客户端处理碰撞信息不一致 必须进行判定
			if(Network.isServer){
				//只如果不为客戶端  並且不死
				if(collisionInfo.gameObject.tag=="Player"&&!die){
					// beHit receives the boss's x position.
					PS=(PrivateStatus)collisionInfo.gameObject.GetComponent(typeof(PrivateStatus));
					// A player who is not isWudi gets hit. An isWudi player instead scores myScore
					// and kills the boss: hp is 0 when BeHit runs.
					if(!PS.isWudi){
						//炸死玩家后  播放动画  跟BOSS 拉开距离
						collisionInfo.gameObject.SendMessage("beHit",transform.position.x,SendMessageOptions.RequireReceiver);
					}else{
						// If a hit landed within the last 0.5 s, ctime blocks BeHit and the boss
						// survives despite hp being 0.
						hp=0;
						collisionInfo.gameObject.SendMessage("addScore",myScore,SendMessageOptions.RequireReceiver);
						
						//BOSS 被碰 运行烟花等特效
						BeHit();
					}
				}
			}
		}		
	}
	
	//变颜色
	public virtual IEnumerator bianliang(){
		//休免儿 变红和变白
		print("bai");
			// Color.Lerp clamps t to 1, so at any frame time above 0.002 s the colour jumps
			// straight to col1; deltaTime 0.016 gives t = 8, which is clamped to 1.
			bossTextureObj.material.color=Color.Lerp(bossTextureObj.material.color,col1,Time.deltaTime*500);
			bossTextureObjShen.material.color=Color.Lerp(bossTextureObjShen.material.color,col1,Time.deltaTime*500);
		//白色停一下  在变红色
		yield return new WaitForSeconds(0.2f);
			// After 0.2 s the same clamp sets col2.
			bossTextureObj.material.color=Color.Lerp(bossTextureObj.material.color,col2,Time.deltaTime*500);
		bossTextureObjShen.material.color=Color.Lerp(bossTextureObjShen.material.color,col2,Time.deltaTime*500);
	}
	//这个是控制碰撞到子弹的时候的
	public virtual void BeCai(){
		print("cai le");
	
		// The flash runs on every call, even when ctime blocks damage or the boss is dead.
		StartCoroutine(bianliang());
	
		if(Time.time>ctime){
				ctime=Time.time+0.5f;
				// hp starts at 5, so five accepted hits bring it to 0 and the sixth sets die and
				// sends netDie; die is set first, so later hits change nothing.
				if(!die&&hp>0){
					hp--;
				}else if(!die){
					//只要die一次就不执行死亡方式  反复处理
					die=true;
					//boss网络同步
					networkView.RPC("netDie",RPCMode.All,"die");
				}
		}
	}
	
	//这个是控制碰撞到玩家的时候的
	public virtual void BeHit(){
		print("da le");
		StartCoroutine(bianliang());
		// Same damage rule as BeCai, with hp and ctime shared between the two.
		if(Time.time>ctime){
				ctime=Time.time+0.5f;
				if(!die&&hp>0){
					hp--;
				}else if(!die){
					die=true;
					networkView.RPC("netDie",RPCMode.All,"die");
				}
		}
	}
	
	[RPC]
	public virtual IEnumerator netDie(string str){
		// Only the server acts here: it sets GUIControl.bossDie, spawns effect 2 and crossfades to
		// str.
		if(Network.isServer){
			//将GUI BOSS死亡状态换成TRUE
			GUIControl.bossDie=true;
			//加入死亡特效(Prefab形式)
			effectPool.StartCoroutine(effectPool.SpawnEffect(2,transform));
			//防止反复变量  bossyi 和 boss1 重复  
			die=true;
			//播放动画
			donghua.animation.CrossFade(str,0.3f);
			
			// For the boss, die is crossfaded again; 4 s later both kinds switch to taopao, held
			// by ClampForever.
			if(guaiId==0){
				//播放动画
				donghua.animation.CrossFade("die",0.3f);
			}
			yield return new WaitForSeconds(4);
			//播放动画
			donghua.animation.CrossFade("taopao",0.3f);
		}
	}
	
	[RPC]
	public virtual void des(){
		// Each peer that receives this RPC destroys its own copy.
		Destroy(this.gameObject);
	}
	
	
	public virtual void MoveZ(){
		
		
	}
	
	[RPC]
	public virtual void xuanzhuan(int i){
		
		// Every peer that receives the RPC turns its copy.
		Vector3 angles=donghua.eulerAngles;
		// Only the world y angle of donghua is replaced; x and z stay as they were.
		angles.y=i;
		donghua.eulerAngles=angles;
	}
}
