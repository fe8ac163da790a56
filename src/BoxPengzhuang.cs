/*
 * Runs a box that reacts when a collider tagged "ding" enters its trigger, and only the server
 * handles the hit. Each accepted hit plays a sound and raycasts upward to strike an "Enemy"
 * standing on top. Type 8 breaks after two seconds. Type 9 pays coins five times and then breaks.
 * Any other type rolls a prize id with getId and stops taking hits. Animation and effects reach
 * every peer through the PlayAnia and InsEffects RPCs, which need Start to have found the effect
 * pool.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class BoxPengzhuang : MonoBehaviour {
	
	
	private EffectGamepool Effect;
	public Transform AniTrans;
	/// <summary>
	/// The values 8 and 9 select the special branches; any other value is overwritten by the rolled
	/// prize on the first hit.
	/// </summary>
	public int ID=0;//类型
	public int num;
	public Transform aniTrans;//动画transform
	/// <summary>
	/// Earliest Time.time at which the next hit is accepted.
	/// </summary>
	private float ptime=0;
	public string MessageName;
	public GameObject TargetObject;
	public float offset;
	public bool canDing=true;
	
	
	public int PrizeId1;
	public int PrizeId2;
	public int PrizeId3;
	public int PrizeId4;
	public int PrizeId5;
	public int PrizeId6;
	public int PrizeId7;
	
	/// <summary>
	/// A roll r picks PrizeIdN when RollBoundN &lt;= r &lt; RollBound(N+1), so eight bounds frame
	/// seven prizes.
	/// </summary>
	public int RollBound1;
	public int RollBound2;
	public int RollBound3;
	public int RollBound4;
	public int RollBound5;
	public int RollBound6;
	public int RollBound7;
	public int RollBound8;
	
	private int useran=0;
	
	public bool yincang;
	
	/// <summary>
	/// Payouts left for a type 9 box before it breaks.
	/// </summary>
	int jinbiTimes=5;
	
	public RaycastHit hit;
	public AudioClip myAudio;
	
	//debug
	public string gizmoName;
	
	void Start () {
		if(yincang)
			aniTrans.gameObject.active=false;
		gameObject.tag="xiangzi";
		Effect=FindObjectOfType(typeof(EffectGamepool)) as EffectGamepool;
	}
	
	void Update () {
	
	}
	
	IEnumerator OnTriggerEnter(Collider other) {
		
		if(Network.isServer){
			if(!canDing)
				yield break;
		if(other.tag=="ding"&&Time.time>ptime){
			
			sendRay();
			
			// Example: a hit at time 10.0 makes any entry up to time 10.3 ignored.
			ptime=Time.time+0.3f;//添加延时，防止多次进入
			
			if(ID==8){
				aniTrans.animation.wrapMode=WrapMode.ClampForever;
				networkView.RPC("PlayAnia",RPCMode.All,"idle");
				// Turning the collider into a trigger stops it blocking bodies, and canDing false
				// ends further hits during the two-second wait.
				collider.isTrigger=true;
				canDing=false;
				yield return new WaitForSeconds(2);
				Destroy(aniTrans.gameObject);
				yield break;
			}else if(ID==9){
				
				if(jinbiTimes>0)
				{
					jinbiTimes--;
					
					networkView.RPC("PlayAnia",RPCMode.All,"MuKuai_DingKai");
					networkView.RPC("InsEffects",RPCMode.All,0);
					
					// RequireReceiver makes Unity log an error if the other object has no method
					// with this name.
					if(MessageName!=string.Empty)
						other.SendMessage(MessageName,num,SendMessageOptions.RequireReceiver);
					
					yield break;
				}
				else
				{
					aniTrans.animation.wrapMode=WrapMode.Once;
					networkView.RPC("PlayAnia",RPCMode.All,"idle");
					collider.isTrigger=true;
					canDing=false;
					yield return new WaitForSeconds(2);
					Destroy(aniTrans.gameObject);
					yield break;
				}
			}
			
			//顶开时才随机
			ID=getId(ID);
			
			if(aniTrans!=null && !aniTrans.gameObject.active)
				aniTrans.gameObject.active=true;
			
			networkView.RPC("PlayAnia",RPCMode.All,"ShuiJing_DingKai");
			networkView.RPC("InsEffects",RPCMode.All,ID);
			
			if(MessageName!=string.Empty)
				other.SendMessage(MessageName,num,SendMessageOptions.RequireReceiver);
			
			// Set after a prize roll too, so a box of any other type gives one prize.
			canDing=false;
		}
		}
	}
	[RPC]
	IEnumerator PlayAnia(string str)
	{
		// Uses AniTrans, which is a separate field from aniTrans; after 0.4 s it shifts
		// TargetObject's texture along x, which needs TargetObject assigned on every peer.
		AniTrans.animation.CrossFade(str,0.3f);
		
		yield return new WaitForSeconds(0.4f);
		
		//修改线条
		if(TargetObject.renderer!=null)
			TargetObject.renderer.material.mainTextureOffset=new Vector2(offset,0);
	}
	
	[RPC]
	void InsEffects(int i)
	{
		Effect.StartCoroutine(Effect.SpawnEffect(i,transform));
	}
	
	public void sendRay(){
		
		if(MenuUIControl.isSound)
					audio.PlayOneShot(myAudio);
	
		// Looks at most one unit straight up from the box's position.
		if(Physics.Raycast(transform.position,Vector3.up, out hit,1)) {
            
			if(hit.transform.gameObject.tag=="Enemy"){
				
				hit.transform.gameObject.SendMessage("BeHit",SendMessageOptions.RequireReceiver);
			}
			
        }
	}
	
	//取随机数 可继承 修改
	public virtual int getId(int id)
	{
		// The integer form of Random.Range excludes the maximum, so the roll is 0 to 99. With
		// bounds 0, 50, 80 and a roll of 63, the result is PrizeId2. A roll that falls in no range
		// returns the id that was passed in.
		useran=Random.Range(0,100);
		
		if(useran>=RollBound1&&useran<RollBound2)
			id=PrizeId1;
		else if(useran>=RollBound2&&useran<RollBound3)
			id=PrizeId2;
		else if(useran>=RollBound3&&useran<RollBound4)
			id=PrizeId3;
		else if(useran>=RollBound4&&useran<RollBound5)
			id=PrizeId4;
		else if(useran>=RollBound5&&useran<RollBound6)
			id=PrizeId5;
		else if(useran>=RollBound6&&useran<RollBound7)
			id=PrizeId6;
		else if(useran>=RollBound7&&useran<RollBound8)
			id=PrizeId7;
		
		return id;
	}
	
	//debug
	
	public virtual void OnDrawGizmos()
	{
		// The icon file name is gizmoName followed by ".psd".
		Gizmos.DrawIcon(transform.position, gizmoName + ".psd");
	}
}
