using System;
using UnityEngine;

[Serializable]
public class InsCube : MonoBehaviour
{
	private bool isIns;
	public GameObject cubePre;
	public GameObject cubeObj;
	public Transform cubePos;
	public BoxPengzhuang bpz;
	public Transform AniTrans;
	public Transform aniTrans;
	public GameObject rr;
	public InsCube()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void OnTriggerEnter(Collider other)
	{
		// Only the server spawns the cube. AllBuffered also runs ins on the server, which sets
		// isIns and stops repeat spawns.
		if (!isIns && other.tag == "Player" && Network.isServer)
		{
			cubeObj = (GameObject)Network.Instantiate(cubePre, transform.position, transform.rotation, 0);
			networkView.RPC("ins", RPCMode.AllBuffered, cubeObj.networkView.viewID);
		}
	}
	[RPC]
	public virtual void ins(NetworkViewID cubeID)
	{
		// Hands the spawned cube this object's animation targets and target object, then parents it
		// here. The cube is found by its network view, as only the server holds cubeObj.
		cubeObj = NetworkView.Find(cubeID).gameObject;
		bpz = (BoxPengzhuang)cubeObj.GetComponent(typeof(BoxPengzhuang));
		bpz.AniTrans = AniTrans;
		bpz.aniTrans = aniTrans;
		bpz.TargetObject = rr;
		bpz.transform.parent = transform;
		isIns = true;
	}
}
