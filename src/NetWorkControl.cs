/*
 * Component with host, join and refresh entry points whose bodies are empty.
 */
using System;
using UnityEngine;

[Serializable]
public class NetWorkControl : MonoBehaviour
{
	public NetWorkControl()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void host()
	{
	}
	public virtual void join()
	{
	}
	public virtual void refresh()
	{
	}
}
