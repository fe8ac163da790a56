using UnityEngine;

/// <summary>
/// Builds in code what the game's scenes and prefabs hold (no scene files exist): the player prefab wired as
/// its prefab would be, the HUD, the pools and the level parts. The example and the tests share it. Art is
/// blank placeholders: clips with a length, empty audio clips.
/// </summary>
public static class Levels
{
	public static readonly string[] PlayerClips = { "Idle", "Walk", "Run", "Slide", "Jump", "Fall", "Fall1", "daJump", "daFall",
		"MultiJump", "StartGliding", "StopGliding", "Walljump", "WallSlide", "XiaDun", "ZhanQi", "Fire", "yun", "die", "flag", "guoguan" };

	/// <summary>A fresh start: the engine's state and the scripts' static flags as a new run has them.</summary>
	public static void Reset()
	{
		Host.Reset();
		BuildServer.canBuildServer = true;
		MenuUIControl.isSound = true;
		MenuUIControl.isOnline = false;
		PrivateStatus.isDead = false;
		PrivateStatus.flagfall = false;
		PrivateStatus.BossYibianDie = false;
		PrivateStatus.playerStatusId = 1;
		GUIControl.bossDie = false;
		SpawnPrefab1.point2 = false;
		PlayerAttack.isbinghua = false;
		ThirdPersonNetworkInit.isLocalPlayer = false;
		helpGUI.canHelp = false;
		helpGUI.xianshi = false;
		audios.myCanPlay = true;
	}

	public static AudioClip Sound(string name) { return new AudioClip { name = name, length = 0.5f }; }

	public static Animation Clips(GameObject go, params string[] names)
	{
		Animation a = go.animation ? go.animation : go.AddComponent<Animation>();
		foreach (string n in names) a.AddClip(new AnimationClip { name = n }, n);
		return a;
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	public static GameObject Block(string name, Vector3 position, Vector3 size, string tag = "Untagged", bool trigger = false)
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	/// <summary>The first peer starts a server, as BuildServer does in scene 0 even for play alone.</summary>
	public static void Server() { Network.InitializeServer(32, 25002, false); }

	/// <summary>What every game level holds: camera, HUD, controls' cross, the effect and text pools, ground and walls.</summary>
	public static GUIControl Scene(int effectCount = 20)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 2, -10);
		new GameObject("JoyShizi").AddComponent<JoyShizi>();
		GUIControl gui = new GameObject("GUI").AddComponent<GUIControl>();
		gui.scoreText = new GameObject("score").AddComponent<SpriteText>();
		gui.jinbiText = new GameObject("coins").AddComponent<SpriteText>();
		gui.playerNumText = new GameObject("lives").AddComponent<SpriteText>();
		gui.wuding = new GameObject("wuding");
		gui.wuding.active = false;
		EffectGamepool effects = new GameObject("EffectGamepool").AddComponent<EffectGamepool>();
		effects.effects = new EffectSSS[effectCount];
		for (int i = 0; i < effectCount; i++)
			effects.effects[i] = new EffectSSS { effectprefab = Host.Prefab(() => new GameObject("effect " + i)), cache = 1, dtime = 1 };
		EffectFontPool font = new GameObject("EffectFontPool").AddComponent<EffectFontPool>();
		font.effects = new EffectSSS[] { new EffectSSS { effectprefab = TextPrefab(), cache = 1, dtime = 1, offsetup = 2 } };
		Block("ground", new Vector3(0, -0.5f, 0), new Vector3(100, 1, 4));
		Block("left wall", new Vector3(-20.5f, 5, 0), new Vector3(1, 10, 4));
		Block("right wall", new Vector3(40.5f, 5, 0), new Vector3(1, 10, 4));
		return gui;
	}

	/// <summary>Floating score text: EZScore on the root, FloatingText with its label and panel manager below.</summary>
	public static GameObject TextPrefab()
	{
		return Host.Prefab(() =>
		{
			GameObject root = new GameObject("score text");
			GameObject text = Child(root, "text", new Vector3(0, 0.4f, 0));
			FloatingText floating = text.AddComponent<FloatingText>();
			floating.TextLabel = text.AddComponent<SpriteText>();
			floating.PanelController = text.AddComponent<UIPanelManager>();
			EZScore score = root.AddComponent<EZScore>();
			score.ScoreObject = text;
			score.FloatingTextTarget = floating;
			return root;
		});
	}

	/// <summary>The player prefab: body, controls, graphic with its clips, status and network scripts.</summary>
	public static GameObject PlayerPrefab()
	{
		return Host.Prefab(() =>
		{
			GameObject p = new GameObject("Player");
			p.tag = "Player";
			p.AddComponent<Rigidbody>();
			CapsuleCollider capsule = p.AddComponent<CapsuleCollider>();
			p.AddComponent<AudioSource>();
			p.AddComponent<NetworkView>();
			GameObject graphic = Child(p, "graphic", Vector3.zero);
			graphic.transform.eulerAngles = new Vector3(0, 90, 0);
			Clips(graphic, PlayerClips);
			GameObject body = Child(graphic, "body", Vector3.zero);
			body.AddComponent<Renderer>();
			GameObject hat = Child(graphic, "hat", Vector3.zero);
			hat.AddComponent<Renderer>();
			GameObject ding = Block("ding", Vector3.zero, new Vector3(0.4f, 0.2f, 0.4f), "ding", true);
			ding.transform.parent = p.transform;
			ding.transform.localPosition = new Vector3(0, 1.05f, 0);

			GameObject joy = Child(p, "Joy", Vector3.zero);
			Joystickss stick = Child(joy, "stick", Vector3.zero).AddComponent<Joystickss>();
			Joysticks jump = Child(joy, "JoyJump", Vector3.zero).AddComponent<Joysticks>();
			Joysticks attack = Child(joy, "AttackJoystick", Vector3.zero).AddComponent<Joysticks>();
			Joystick mobileJump = Child(joy, "mobile_jump", Vector3.zero).AddComponent<Joystick>();
			Joystick mobileGlide = Child(joy, "mobile_glide", Vector3.zero).AddComponent<Joystick>();

			PlayerMovement move = p.AddComponent<PlayerMovement>();
			move.player_graphic_pointer = graphic.transform;
			PlayerJumping jumping = p.AddComponent<PlayerJumping>();
			jumping.playerMovement = move;
			jumping.JoyJump = jump;
			jumping.AttackJoystick = attack;
			jumping.mobile_jump = mobileJump;
			jumping.mobile_glide = mobileGlide;
			jumping.Protagonist = graphic.transform;
			jumping.shuihuaPoint = graphic.transform;
			jumping.colider = capsule;
			jumping.shuidiAudio = Sound("shuidi");
			Animation3D anim = p.AddComponent<Animation3D>();
			anim.character_pointer = graphic.transform;
			anim.animationReceiver = p;
			anim.PlayJump = jumping;
			anim.animations = new AnimationClipInfo[PlayerClips.Length];
			for (int i = 0; i < PlayerClips.Length; i++)
				anim.animations[i] = new AnimationClipInfo { name = PlayerClips[i], clipname = PlayerClips[i] };
			anim.audioWalk = Sound("walk");
			anim.audioJump = Sound("jump");
			anim.audioTing = Sound("ting");
			anim.audioDie = Sound("die");
			anim.audioFire = Sound("fire");

			PrivateStatus status = p.AddComponent<PrivateStatus>();
			jumping.PrivateStatusRef = status;
			status.Joy = joy.transform;
			status.Pjump = jumping;
			status.Pmove = move;
			status.ani3D = anim;
			status.rr = body;
			status.rrMaoZi = hat;
			status.Playerdonghua = graphic.transform;
			status.effectObj = new GameObject[4];
			for (int i = 0; i < 4; i++) status.effectObj[i] = Child(p, "form effect " + i, Vector3.zero);
			status.jiarenAudio = Sound("jiaren");
			status.putongAudio = Sound("putong");
			status.xiashuiAudio = Sound("xiashui");
			status.yaoqi = Sound("yaoqi");
			status.audioShengLi = Sound("shengli");

			PlayerCamera camera = p.AddComponent<PlayerCamera>();
			ThirdPersonNetworkInit init = p.AddComponent<ThirdPersonNetworkInit>();
			init.joystick = joy;
			init.playerCamera = camera;
			init.fazhen = Child(p, "fazhen", Vector3.zero);
			init.marker = Child(p, "marker", Vector3.zero);
			init.effects = Child(p, "effects", Vector3.zero);
			p.AddComponent<PlayerDead>();
			p.AddComponent<PlayerHealth>();
			p.AddComponent<PlayerUI>();
			p.AddComponent<PlayerAttack>();
			p.AddComponent<NetworkInterpolatedTransform>();
			return p;
		});
	}

	/// <summary>The level's spawner: SpawnPrefab1 network-instantiates the player prefab at its place.</summary>
	public static SpawnPrefab1 Spawner(Vector3 position, GameObject playerPrefab)
	{
		SpawnPrefab1 spawn = new GameObject("SpawnPrefab1").AddComponent<SpawnPrefab1>();
		spawn.transform.position = position;
		spawn.playerPrefab1 = playerPrefab.transform;
		spawn.point2Trans = new GameObject("point2").transform;
		return spawn;
	}

	/// <summary>
	/// A running level with the player spawned at position (two frames: the spawner's Start, then the player's).
	/// Not at x 0, z 0: PlayerJumping takes a ground hit at the origin for no ground.
	/// </summary>
	public static PrivateStatus Play(Vector3 position)
	{
		if (Network.peerType == NetworkPeerType.Disconnected) Server();
		Host.Build(() =>
		{
			Scene();
			Spawner(position, PlayerPrefab());
		});
		Host.Step(2);
		return (PrivateStatus)Object.FindObjectOfType(typeof(PrivateStatus));
	}

	/// <summary>A soldier (XiaoBingAI) with its graphic's clips, networked, and its EnemyDamage stomp zone on top.</summary>
	public static GameObject SoldierPrefab()
	{
		return Host.Prefab(() =>
		{
			GameObject s = new GameObject("XiaoBing");
			s.tag = "Enemy";
			s.AddComponent<Rigidbody>();
			s.AddComponent<BoxCollider>().size = new Vector3(1, 1, 1);
			s.AddComponent<AudioSource>();
			s.AddComponent<NetworkView>();
			GameObject graphic = Child(s, "donghua", Vector3.zero);
			Clips(graphic, "walk", "run", "jump", "show", "die1", "die2", "GuaiDead");
			XiaoBingAI ai = s.AddComponent<XiaoBingAI>();
			ai.donghua = graphic.transform;
			ai.moveSpeed = -50;
			ai.myScore = 100;
			ai.dieAudio = Sound("die");
			GameObject zone = Block("stomp zone", Vector3.zero, new Vector3(0.8f, 0.6f, 1), "Untagged", true);
			zone.transform.parent = s.transform;
			zone.transform.localPosition = new Vector3(0, 1.1f, 0);
			zone.layer = 2;
			EnemyDamage damage = zone.AddComponent<EnemyDamage>();
			damage.XBai = ai;
			damage.par = s;
			damage.myscore = 100;
			NetworkMonsterInit init = s.AddComponent<NetworkMonsterInit>();
			init.aiXiaobing = ai;
			s.AddComponent<NetworkInterpolatedTransform>();
			return s;
		});
	}

	/// <summary>A coin (itemControlJinBi): a trigger that pays MessageName to the player once and goes.</summary>
	public static itemControlJinBi Coin(Vector3 position, string message)
	{
		GameObject coin = Block("coin", position, new Vector3(0.6f, 0.6f, 1), "Untagged", true);
		coin.AddComponent<NetworkView>();
		coin.AddComponent<AudioSource>();
		itemControlJinBi item = coin.AddComponent<itemControlJinBi>();
		item.MessageName = message;
		item.par = coin;
		item.aniTrans = coin.transform;
		item.canDes = true;
		item.myAudio = Sound("coin");
		Clips(coin, "JinBiScale");
		return item;
	}

	/// <summary>A prize box (BoxPengzhuang) to hit from below; its prize is an effect id rolled by RollBounds.</summary>
	public static BoxPengzhuang Box(Vector3 position)
	{
		GameObject box = Block("box", position, Vector3.one);
		box.AddComponent<NetworkView>();
		box.AddComponent<AudioSource>();
		GameObject graphic = Child(box, "box graphic", Vector3.zero);
		Clips(graphic, "idle", "ShuiJing_DingKai", "MuKuai_DingKai");
		GameObject lines = Child(box, "lines", Vector3.zero);
		lines.AddComponent<Renderer>();
		BoxPengzhuang b = box.AddComponent<BoxPengzhuang>();
		b.AniTrans = graphic.transform;
		b.aniTrans = graphic.transform;
		b.TargetObject = lines;
		b.offset = 0.5f;
		b.myAudio = Sound("ding");
		return b;
	}
}
