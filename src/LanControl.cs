/*
 * Runs the LAN lobby: it hosts a game under a typed name and password, lists the hosts it finds,
 * and joins the one picked. GetRefresh fetches hosts through ConnectController.shuaxin, builds a
 * selectable item for each host whose name shares its first two letters with MapStr, and rebuilds
 * the scroll list. A clicked NetWorkSelectObj reports its index through jiaru, and GoJoin then
 * joins NNwork[selectedIndex]. NNwork, the item arrays and ListObj are replaced on each refresh.
 */
using System;
using System.Text;
using UnityEngine;

[Serializable]
public class LanControl : MonoBehaviour
{
	public string MapStr;
	public ConnectGuiMasterServer ConnectController;
	public GameObject HostYes;
	public string LevelStr;
	public NetworkLevelLoad LevelLoader;
	public int hum;
	public NetWork[] NetWorkObj;
	public GameObject ButtonPre;
	public Transform[] buttonPos;
	public GameObject[] buttonObj;
	public UIButton UIbutton;
	public NetWork joinNetWorkObj;
	public NetWorkSelectObj NWSObj;
	public SpriteText HostName;
	public Chat CT;
	public GameObject GamerList;
	public GameObject ListObj;
	public UIScrollList UISL;
	public Transform ListPos;
	public PrefabListItem UseList;
	public UseList[] UFlist;
	public GameObject UseNSobj;
	public GameObject[] UseNSobjpre;
	public GameObject[] UseNSobjpre1;
	public NetWorkSelectObj UseNSo;
	public SpriteText mima;
	public SpriteText shurumima;
	public GameObject HostGO;
	public GameObject JoinGO;
	public HostData[] NNwork;
	public GameObject[] biaoti;
	public SpriteText statusText;
	public string strname;
	public string useLevelStr;
	public NetWorkSelectObj selectedItem;
	public NetWork[] newNWSO;
	public UseList[] UseLists;
	public int selectedIndex;
	public LanControl()
	{
	}
	public virtual void Start()
	{
		// Map choice saved under "LanName". Only "VSmap" and "HZmap" set LevelStr, which GoHost
		// later passes to the level loader.
		MapStr = PlayerPrefs.GetString("LanName");
		if (MapStr == "VSmap")
		{
			print("dui zhan");
			LevelStr = "VSmap";
			hum = 1;
		}
		else
		{
			if (MapStr == "HZmap")
			{
				LevelStr = "HZmap";
				print("he zuo");
				hum = 7;
			}
		}
		hum = 4;
		MapStr = "water_a";
		ConnectController.StartLan();
	}
	public virtual void Update()
	{
	}
	public virtual void ReturnToMenu()
	{
		Application.LoadLevel(4);
	}
	public virtual void GetHost()
	{
		statusText.Text = "If you want not to be disturbed, set a password please.";
		ConnectController.StartLan();
		HostYes.SetActiveRecursively(true);
	}
	public virtual void GoHost()
	{
		statusText.Text = " now loading ....";
		print("---" + HostName.Text + "+++");
		// An empty host name does nothing. Otherwise the advertised name is the host name, two
		// spaces, then useLevelStr, and it is sent with the typed password.
		if (HostName.Text != string.Empty)
		{
			strname = HostName.Text + "  " + useLevelStr;
			ConnectController.GoLan(hum, strname, mima.Text);
			print(LevelStr + " ===");
			LevelLoader.GoLan(LevelStr, 1);
		}
	}
	public virtual void GetRefresh()
	{
		print("yun xing");
		statusText.Text = string.Empty;
		HostYes.SetActiveRecursively(false);
		// A pick from the old list doesn't carry over to the new hosts.
		selectedIndex = 0;
		ConnectController.StartLan();
		if (NNwork != null)
		{
			// Old host entries are cleared before the array is handed to shuaxin, whose result
			// becomes the new list.
			for (int index = 0; index < NNwork.Length; index++)
			{
				if (NNwork[index] != null)
				{
					NNwork[index] = null;
				}
			}
		}
		NNwork = ConnectController.shuaxin(NNwork);
		if (NNwork != null)
		{
			print(NNwork.Length);
			// A list is built only when hosts exist and there are fewer of them than UseLists
			// slots. For example, 5 slots allow at most 4 hosts. Otherwise the previous list goes,
			// as its items index the old hosts.
			if (NNwork != null && NNwork.Length != 0 && NNwork.Length < UseLists.Length)
			{
				buttonObj = new GameObject[NNwork.Length];
				newNWSO = new NetWork[NNwork.Length];
				// Items from the previous refresh are destroyed before the arrays are replaced, so
				// they don't build up over repeated refreshes.
				for (int i = 0; i < UseNSobjpre1.Length; i++)
				{
					if (UseNSobjpre1[i] != null)
					{
						UnityEngine.Object.Destroy(UseNSobjpre1[i]);
					}
				}
				UseNSobjpre = new GameObject[NNwork.Length];
				UseNSobjpre1 = new GameObject[NNwork.Length];
				UFlist = new UseList[NNwork.Length];
				for (int m = 0; m < NNwork.Length; m++)
				{
					if (NNwork[m].gameName != string.Empty)
					{
						print(NNwork[m].gameName);
						// Only hosts whose name starts with the same two letters as MapStr get
						// items. With MapStr "water_a" from Start, a name such as "wa…" matches,
						// and the other slots stay null.
						if (NNwork[m].gameName.Substring(0, 2) == MapStr.Substring(0, 2))
						{
							// Two copies are made. The first gets this controller and the host
							// index, and the second becomes the list item.
							UseNSobjpre[m] = (GameObject)UnityEngine.Object.Instantiate(UseNSobj);
							UseNSobjpre1[m] = (GameObject)UnityEngine.Object.Instantiate(UseNSobj);
							UseNSo = (NetWorkSelectObj)UseNSobjpre[m].GetComponent(typeof(NetWorkSelectObj));
							UseNSo.num = m;
							UseNSo.LC = this;
							UFlist[m] = UseLists[m];
							print(UFlist[m].xx + "0");
							print(UFlist[m].preList + "1");
							print(UseNSobjpre1[m] + "2");
							print(UFlist[m].preList.item + "3");
							UFlist[m].preList.item = UseNSobjpre1[m];
							UFlist[m].preList.itemText = NNwork[m].gameName;
							print(m + "--" + NNwork[m].gameName);
						}
						else
						{
							print(NNwork[m].gameName);
						}
						// The item copy points Des at the configured copy. NetWorkSelectObj.Start
						// then copies LC and num from Des and destroys it.
						if (UseNSobjpre1[m] != null)
						{
							selectedItem = (NetWorkSelectObj)UseNSobjpre1[m].GetComponent(typeof(NetWorkSelectObj));
						}
						if (UseNSobjpre[m] != null)
						{
							selectedItem.Des = UseNSobjpre[m];
						}
					}
				}
				if (ListObj != null)
				{
					UnityEngine.Object.Destroy(ListObj);
				}
				// A fresh scroll list replaces the old one under ListPos, with zero local position
				// and rotation.
				ListObj = (GameObject)UnityEngine.Object.Instantiate(GamerList);
				ListObj.transform.parent = ListPos;
				ListObj.transform.localPosition = new Vector3(0, 0, 0);
				ListObj.transform.localEulerAngles = Vector3.zero;
				UISL = (UIScrollList)ListObj.GetComponent(typeof(UIScrollList));
				UISL.prefabItems = new PrefabListItem[NNwork.Length];
				for (int p = 0; p < NNwork.Length; p++)
				{
					// Skipped hosts leave null prefab entries, so each item's position matches its
					// host index.
					if (UseNSobjpre1[p] != null)
					{
						print(p + " -- " + NNwork[p].gameName + " --");
						UISL.prefabItems[p] = UFlist[p].preList;
						UISL.prefabItems[p].item = UseNSobjpre1[p];
						UISL.prefabItems[p].itemText = NNwork[p].gameName;
					}
				}
			}
			else if (ListObj != null)
			{
				UnityEngine.Object.Destroy(ListObj);
				ListObj = null;
			}
		}
	}
	/// <summary>
	/// Called by a clicked NetWorkSelectObj with its host index.
	/// </summary>
	public virtual void jiaru(int i)
	{
		selectedIndex = i;
	}
	public virtual void GoJoin()
	{
		// Joining needs a built list. selectedIndex stays 0 unless an item was clicked, so the
		// first host is the default.
		if (ListObj != null)
		{
			statusText.Text = "Connecting ...";
			ConnectController.JoinLevel(NNwork[selectedIndex], shurumima.Text);
		}
	}
}
