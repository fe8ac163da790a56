/*
 * kaimen plays the "Take 001" clip forward, waits 3 seconds and plays it backward, with a sound
 * each time. It then calls GUIC.isGuoGuanMen, and after 3 more seconds GUIC.xiayiguan.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cubeMen : MonoBehaviour
{
	public GUIControl GUIC;
	public AudioClip myAudio;
	public cubeMen()
	{
	}
	public virtual void Start ()
	{
		// GUIC is looked up in Start, so kaimen must run after Start.
		GUIC = (GUIControl)FindObjectOfType(typeof(GUIControl));
	}
	public virtual void Update ()
	{
	}
	public virtual IEnumerator kaimen ()
	{
		print("yun xing le");
		animation.Play("Take 001");
		GuanMenSheng();
		yield return new WaitForSeconds(3);
		// Speed -1 from normalizedTime 1 plays the same clip in reverse from its end.
		animation["Take 001"].speed = -1;
		animation["Take 001"].normalizedTime = 1;
		animation.Play("Take 001");
		GuanMenSheng();
		GUIC.isGuoGuanMen();
		yield return new WaitForSeconds(3);
		GUIC.xiayiguan();
	}
	public virtual void GuanMenSheng ()
	{
		if (MenuUIControl.isSound)
			audio.PlayOneShot(myAudio);
	}
}
