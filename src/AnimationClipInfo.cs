/*
 * Maps a logical name to a clip name and optional follow-up.
 */
using System;

[Serializable]
public class AnimationClipInfo
{
	public string name = "Ani Name";
	public string clipname;
	public string play_after = string.Empty;
}
