// Stand-in for the EZ GUI asset's controls that the scripts use (SpriteText, UIButton, PrefabListItem,
// UIScrollList, UIPanelManager): no drawing, only the state the scripts read and set.
using System;
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	string text = "";
	public string Text { get { return text; } set { text = value ?? ""; } }
}

public class UIButton : MonoBehaviour
{
}

[Serializable]
public class PrefabListItem
{
	public GameObject item;
	public string itemText;
}

/// <summary>At Start each entry's item becomes a list item under the list, its SpriteText showing itemText.</summary>
public class UIScrollList : MonoBehaviour
{
	public PrefabListItem[] prefabItems;

	public virtual void Start()
	{
		foreach (PrefabListItem entry in prefabItems)
		{
			if (entry == null || !entry.item) continue;
			entry.item.transform.parent = transform;
			SpriteText label = (SpriteText)entry.item.GetComponentInChildren(typeof(SpriteText));
			if (label) label.Text = entry.itemText;
		}
	}
}

/// <summary>MoveForward brings its next panel forward and sends the others back.</summary>
public class UIPanelManager : MonoBehaviour
{
	public GameObject[] panels;
	public int currentPanel = -1;

	public void MoveForward()
	{
		if (currentPanel + 1 >= panels.Length) return;
		currentPanel++;
		for (int i = 0; i < panels.Length; i++)
			if (panels[i]) panels[i].SetActiveRecursively(i == currentPanel);
	}
}
