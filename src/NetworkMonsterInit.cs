/*
 * On network instantiation, splits monster behaviour by ownership. The owner keeps its AI and
 * turns NetworkInterpolatedTransform off. Other peers disable every assigned AI component and turn
 * interpolation on, so their copy follows the owner's motion.
 */
using UnityEngine;

public class NetworkMonsterInit : MonoBehaviour {
	/// <summary>
	/// Static, so every instance shares it: any owned instance sets it true, and each Start resets
	/// it to false.
	/// </summary>
	[System.NonSerialized]
	public static bool isMy  = false;
	
	public AIboss aiB;
	public XiaoBingAI aiXiaobing;
	public HuoQiuChuFa aiHuoqiu;
	public AIlongguai aiLongguai;
	public AIshirenhua aiShirenhua;
	public EffectYanJiang aiYanjiang;
	public AIbossYB aiBossYB;
	public AIwuguifei aiFei;
	
	public void Start () {
		
		isMy = false;
	}
	
	public void OnNetworkInstantiate(NetworkMessageInfo msg )
	{
		if (networkView.isMine){
			isMy = true;
			
			
			//判断必须是拥有者才能开启此脚本
			NetworkInterpolatedTransform interpolation = (NetworkInterpolatedTransform) GetComponent("NetworkInterpolatedTransform");
			interpolation.enabled = false;
			
			
		}
		else{
			
			
			// Null checks are needed because only the AI matching this prefab is assigned.
			if(aiB != null){
				aiB.enabled = false;
			}
			
			if(aiXiaobing != null){
				aiXiaobing.enabled = false;
			}
			
			if(aiHuoqiu != null){
				aiHuoqiu.enabled = false;
			}
			
			if(aiLongguai != null){
				aiLongguai.enabled = false;
			}
			
			
			if(aiShirenhua != null){
				aiShirenhua.Player=GameObject.FindWithTag("Player");
				// The rise starts before the component is disabled, and disabling a MonoBehaviour
				// does not stop its coroutines, so non-owners still see it rise.
				aiShirenhua.StartCoroutine (aiShirenhua.MoveUp());
				aiShirenhua.enabled = false;
			}
			if(aiYanjiang != null){
				aiYanjiang.enabled = false;
			}
			
			if(aiBossYB != null){
				aiBossYB.enabled = false;
			}
			
			if(aiFei != null){
				aiFei.enabled = false;
			}
			
			NetworkInterpolatedTransform interpolation = (NetworkInterpolatedTransform) GetComponent("NetworkInterpolatedTransform");
			interpolation.enabled = true;
			
			
			
		}
	}
	public void Main () {}
}
