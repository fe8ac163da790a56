/*
 * Drives a character's legacy Animation component by logical names, which the animations table
 * maps to clip names, and plays a sound effect chosen from the same name. Start sets fixed layers
 * and wrap modes on named clips. play_animation builds on that setup, moving Fall1 between a high
 * ClampForever layer and a low Once layer. Each call records current_animation, and Update chains
 * to that entry's play_after once its clip stops. With fading on, the clip name is also sent to
 * animationReceiver; with fading off, the clip is played on every peer through the Tingzhi RPC.
 */
using System;
using UnityEngine;

[Serializable]
public class Animation3D : MonoBehaviour
{
	public GameObject animationReceiver;
	public string start_animation = string.Empty;
	public AnimationClipInfo[] animations;
	public Transform character_pointer;
	private float current_frame;
	/// <summary>
	/// -1 means no entry is current, so Update does nothing until play_animation succeeds.
	/// </summary>
	public int current_animation = -1;
	public bool use_fade_animation = true;
	public PlayerJumping PlayJump;
	public AudioClip audioWalk;
	public AudioClip audioRun;
	public AudioClip audioJump;
	public AudioClip audioTing;
	public AudioClip audioMoCa;
	public AudioClip audioErJiTiao;
	public AudioClip audioDie;
	public AudioClip audioFire;
	public float atime;
	private AudioClip myAudio;
	/// <summary>
	/// Linear search by logical name: the first match wins if names repeat, and -1 means none.
	/// </summary>
	public virtual int return_ani_ID(string name)
	{
		int i = 0;
		while (i < animations.Length)
		{
			if (animations[i].name == name)
			{
				return i;
			}
			i++;
		}
		return -1;
	}

	public virtual void play_animation(string name)
	{
		if (name == "Jump" || name == "Walljump")
		{
			PlayJump.myCanJump = false;
			PlayJump.jumpControl = false;
		}
		// The sound runs before the lookup, so a name missing from animations still changes the
		// audio and then returns.
		PlayerSound(name);
		int index = return_ani_ID(name);
		if (index == -1)
		{
			return;
		}
		// yun and flag sit on layers 6 and 8, where they would override the new clip, so
		// everything is stopped first.
		if (character_pointer.animation.IsPlaying("yun") || character_pointer.animation.IsPlaying("flag"))
		{
			character_pointer.animation.Stop();
		}
		// Fall1 at layer 3 with ClampForever holds its last pose while falling; for any other name
		// it drops to layer -5 with Once, so it can't mask the new clip.
		if (name == "Fall1")
		{
			if (character_pointer.animation["Fall1"].wrapMode != WrapMode.ClampForever)
			{
				character_pointer.animation["Fall1"].wrapMode = WrapMode.ClampForever;
			}
			character_pointer.animation["Fall1"].layer = 3;
		}
		else
		{
			if (character_pointer.animation["Fall1"].wrapMode != WrapMode.Once)
			{
				character_pointer.animation["Fall1"].wrapMode = WrapMode.Once;
			}
			character_pointer.animation["Fall1"].layer = -5;
		}
		current_frame = 0f;
		current_animation = index;
		if (use_fade_animation)
		{
			if (animations[index].clipname == "Idle")
			{
				character_pointer.animation.CrossFade(animations[index].clipname, 0.3f);
				CallAnimation(animations[index].clipname);
			}
			else
			{
				character_pointer.animation.CrossFade(animations[index].clipname, 0.3f);
				CallAnimation(animations[index].clipname);
			}
		}
		else
		{
			// RPCMode.All includes this peer, and Tingzhi plays with StopAll rather than fading.
			networkView.RPC("Tingzhi", RPCMode.All, animations[index].clipname);
		}
	}

	public virtual void PlayerSound(string str)
	{
		if (MenuUIControl.isSound && MenuUIControl.isSound)
		{
			// Walk loops, Run leaves the current audio alone, and Jump, daJump, Slide, die and
			// Fire play once; any other name only clears looping.
			if (str == "Walk")
			{
				// loop is set before myPlayAudio so its check sees a looping Walk that is already
				// playing and skips the restart.
				audio.loop = true;
				myPlayAudio(audioWalk);
			}
			else
			{
				if (str == "Run")
				{
					return;
				}
				if (str == "Jump" || str == "daJump")
				{
					audio.loop = false;
					myPlayAudio(audioJump);
				}
				else if (str == "Slide")
				{
					audio.loop = false;
					myPlayAudio(audioTing);
				}
				else if (str == "die")
				{
					audio.loop = false;
					myPlayAudio(audioDie);
				}
				else if (str == "Fire")
				{
					audio.loop = false;
					myPlayAudio(audioFire);
				}
				else
				{
					if (str == "Walk")
					{
						return;
					}
					audio.loop = false;
				}
			}
		}
	}

	public virtual void myPlayAudio(AudioClip audi)
	{
		// A looping clip that is already current and still playing is not restarted, so repeated
		// Walk calls don't stutter.
		if (MenuUIControl.isSound && !(myAudio == audi && audio.loop && audio.isPlaying))
		{
			myAudio = audi;
			audio.clip = myAudio;
			audio.Play();
		}
	}

	[RPC]
	public virtual void Tingzhi(string str)
	{
		character_pointer.animation.Play(str, PlayMode.StopAll);
	}

	public virtual void Start()
	{
		if (!character_pointer)
		{
			if (transform)
			{
				character_pointer = transform;
			}
			else
			{
				Debug.LogError("No renderer found. Please fill the 'renderer_pointer' variable");
			}
		}
		// Loop is the default for every clip; the lines below override it, and a clip on a higher
		// layer outweighs lower ones while it plays.
		character_pointer.animation.wrapMode = WrapMode.Loop;
		character_pointer.animation["Jump"].layer = 2;
		character_pointer.animation["Jump"].wrapMode = WrapMode.Once;
		character_pointer.animation["daJump"].layer = 4;
		character_pointer.animation["daJump"].wrapMode = WrapMode.Once;
		character_pointer.animation["Fall1"].layer = 4;
		character_pointer.animation["Fall1"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["ZhanQi"].layer = 4;
		character_pointer.animation["ZhanQi"].wrapMode = WrapMode.Once;
		character_pointer.animation["XiaDun"].layer = 4;
		character_pointer.animation["XiaDun"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["Fire"].layer = 5;
		character_pointer.animation["Fire"].wrapMode = WrapMode.Once;
		character_pointer.animation["Fall"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["daFall"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["Slide"].layer = 3;
		character_pointer.animation["Slide"].wrapMode = WrapMode.Once;
		character_pointer.animation["yun"].layer = 6;
		character_pointer.animation["yun"].wrapMode = WrapMode.Loop;
		character_pointer.animation["die"].layer = 7;
		character_pointer.animation["die"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["flag"].layer = 8;
		character_pointer.animation["flag"].wrapMode = WrapMode.ClampForever;
		character_pointer.animation["guoguan"].layer = 9;
		character_pointer.animation["guoguan"].wrapMode = WrapMode.Once;
		if (start_animation.Length > 0)
		{
			play_animation(start_animation);
		}
		// Whatever start_animation began, Idle is the only clip left running when Start ends.
		character_pointer.animation.Stop();
		character_pointer.animation.Play("Idle");
	}

	public virtual void Update()
	{
		// For example, if the Jump entry has play_after "Fall1", Fall1 starts on the first frame
		// the Jump clip is no longer playing; a looping clip never stops, so it never chains.
		if (current_animation != -1 && !character_pointer.animation.IsPlaying(animations[current_animation].clipname) && animations[current_animation].play_after.Length > 0)
		{
			play_animation(animations[current_animation].play_after);
		}
	}

	public virtual void CallAnimation(string aname)
	{
		// DontRequireReceiver keeps this silent if the receiver has no SyncAnimation method.
		animationReceiver.SendMessage("SyncAnimation", aname, SendMessageOptions.DontRequireReceiver);
	}
}
