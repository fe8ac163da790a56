/*
 * Holds one chat line: its sender, its text, and whether it is the local player's.
 */
using System;
using UnityEngine;

[Serializable]
public class ChatEntry
{
	public string sender;
	public string text;
	public bool mine;
	public ChatEntry()
	{
		sender = string.Empty;
		text = string.Empty;
		mine = true;
	}
}
