/*
 * Pairs a name and host data with an index number.
 */
using System;
using UnityEngine;

[Serializable]
public class NetWork
{
	public string name;
	public HostData cont;
	public int num;
	public NetWork()
	{
	}
}
