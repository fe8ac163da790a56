/*
 * Clickable host entry in the LAN list. On start it copies the controller, host data and index
 * from its Des object and destroys that object. When clicked, it passes its index to
 * LanControl.jiaru.
 */
using System;
using UnityEngine;

[Serializable]
public class NetWorkSelectObj : MonoBehaviour
{
	public NetWork NetWorkObj;
	public NetWork nnn;
	public LanControl LC;
	public SpriteText SSS;
	public GameObject Des;
	public NetWorkSelectObj NWS;
	public bool canDes;
	public int num;
	public NetWorkSelectObj()
	{
	}
	public virtual void Start()
	{
		if (Des != null)
		{
			NWS = (NetWorkSelectObj)Des.GetComponent(typeof(NetWorkSelectObj));
			LC = NWS.LC;
			NetWorkObj = NWS.NetWorkObj;
			nnn = NWS.NetWorkObj;
			num = NWS.num;
			Destroy(Des);
		}
		if (canDes)
		{
			// When canDes is set, the object removes itself after three seconds.
			Destroy(gameObject, 3);
		}
	}
	public virtual void Update()
	{
	}
	public virtual void OnMouseDown()
	{
		if (LC != null && NetWorkObj != null)
		{
			LC.joinNetWorkObj = nnn;
			LC.jiaru(num);
		}
	}
	public virtual void SetText(string str)
	{
		SSS.Text = ("Name : " + str);
	}
}
