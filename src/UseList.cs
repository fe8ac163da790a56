/*
 * Holds a scroll-list item prefab, and xx defaults to 5.
 */
using System;

[Serializable]
public class UseList
{
	public PrefabListItem preList;
	public int xx;
	public UseList()
	{
		xx = 5;
	}
}
