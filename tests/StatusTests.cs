/*
 * Checks PrivateStatus and what surrounds it: power-ups, coins and score in the HUD and
 * PlayerPrefs, hits and death, stun, level exits and pipes. It also covers status shared with
 * remote copies, and pooled floating text and effects. Game events go in through SendMessage by
 * name, and level changes are followed through Application.loadedLevel. Table-driven tests call
 * Levels.Reset for each case, because the constructor runs only once per test.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Power-ups, coins, hit and death, stun, level exits, pipe, remote status, floating text.</summary>
public class StatusTests
{
	public StatusTests() { Levels.Reset(); }

	static readonly Vector3 Spot = new Vector3(0, 1, 0);

	static PrivateStatus Find() { return (PrivateStatus)Object.FindObjectOfType(typeof(PrivateStatus)); }

	/// <summary>Level index level built as Levels.Scene with the spawner (its point2 at x 10), loaded and playing.</summary>
	static PrivateStatus PlayIn(int level, System.Action extra = null)
	{
		// Registers level index level to build a scene and a spawner at Spot with point2 at (10,
		// 1, 0), running extra inside the build. It then starts a server, loads the level and
		// steps twice, so the player exists before Find.
		Host.RegisterLevel(level, "level " + level, () =>
		{
			Levels.Scene();
			Levels.Spawner(Spot, Levels.PlayerPrefab()).point2Trans.position = new Vector3(10, 1, 0);
			if (extra != null) extra();
		});
		Levels.Server();
		Host.LoadLevel(level);
		Host.Step(2);
		return Find();
	}

	/// <summary>A copy of the player that peer 5 owns.</summary>
	static PrivateStatus Remote()
	{
		return ((GameObject)Host.Remote(Levels.PlayerPrefab(), new Vector3(5, 1, 0), Quaternion.identity, new NetworkPlayer(5))).GetComponent<PrivateStatus>();
	}

	static bool Form(PrivateStatus p, float mass, float run, float offset, int effect)
	{
		// True when mass, max running speed and both texture offsets match, and effectObj[0] and
		// [1] match effect. An effect of -1 means neither is active; 0 or 1 means only that one is
		// active.
		return p.rigidbody.mass == mass && p.Pmove.max_running_speed == run && p.rr.renderer.material.mainTextureOffset.x == offset
			&& p.rrMaoZi.renderer.material.mainTextureOffset.x == offset && p.effectObj[0].active == (effect == 0) && p.effectObj[1].active == (effect == 1);
	}

	/// <summary>
	/// Texts of every FloatingText found.
	/// </summary>
	static string[] Floating() { return Object.FindObjectsOfType(typeof(FloatingText)).Select(t => ((FloatingText)t).TextLabel.Text).ToArray(); }

	[Fact]
	public void PowerUpsSetTheFormOnEveryCopyAndGiveTheOwnerScoreAndSlowMotion()
	{
		// Each row gives the message, the owner's expected score and a check of the resulting
		// form. For example, "lv" gives mass 1.5, run 8, offset 0.333, effect 0 and Walk at speed
		// 0.6.
		var cases = new (string msg, int score, System.Func<PrivateStatus, bool> form)[]
		{
			("binghua", 600, p => PlayerAttack.isbinghua),
			("lan", 0, p => p.playerNum == 1),
			("baiping", 600, p => Form(p, 1, 11, 0, -1)),
			("lv", 600, p => Form(p, 1.5f, 8, 0.333f, 0) && p.Playerdonghua.animation["Walk"].speed == 0.6f),
			("hitBingqiu", 600, p => Form(p, 1.5f, 8, 0.333f, 0)),
			("hong", 600, p => Form(p, 0.5f, 6.5f, 0.666f, 1)),
			("hitHuoqiu", 0, p => Form(p, 0.5f, 6.5f, 0.666f, 1)),
			("xingxing", 600, p => p.isWudi && p.effectObj[3].active && p.Pmove.max_running_speed == 13),
		};
		foreach (var c in cases)
		{
			Levels.Reset();
			PrivateStatus p = Levels.Play(Spot), other = Remote();
			// A remote copy takes the form too, but gets no slow motion and no score.
			other.gameObject.SendMessage(c.msg);
			Assert.True(c.form(other), c.msg);
			Assert.Equal(1f, Time.timeScale);
			p.gameObject.SendMessage(c.msg);
			Assert.True(c.form(p), c.msg);
			// On the owner, time runs at 0.1 at step 20 and is back to 1 one step later.
			Host.Step(20);
			Assert.Equal(0.1f, Time.timeScale);
			Host.Step(1);
			Assert.Equal(1f, Time.timeScale);
			Assert.True(c.form(p), c.msg);
			// After 31 s every form still holds except xingxing, which wears off.
			Host.Run(31);
			Assert.Equal(c.msg != "xingxing", c.form(p));
			Assert.Equal(c.score, p.score);
			Assert.Equal(0, other.score);
		}
	}

	[Fact]
	public void CoinsAndScoreShowInTheHudAsFloatingTextAndPersist()
	{
		// Stored coins 95 and lives 2 show in the HUD as "0 95 2". dajinbi turns the 95 coins into
		// 5 and lives 2 into 3, and adds 1000 score, shown as floating text.
		PlayerPrefs.SetInt("jinbi", 95);
		PlayerPrefs.SetInt("PlayerNum", 2);
		PrivateStatus p = Levels.Play(Spot);
		Assert.Equal("0 95 2", p.GUIC.scoreText.Text + " " + p.GUIC.jinbiText.Text + " " + p.GUIC.playerNumText.Text);
		p.gameObject.SendMessage("dajinbi");
		Assert.Equal(5, p.jinbi);
		Assert.Equal("3", p.GUIC.playerNumText.Text);
		Assert.Equal("1000", p.GUIC.scoreText.Text);
		Assert.Contains("1000", Floating());
		Assert.Contains(p.jiarenAudio, p.audio.played);
		// The coin count reaches PlayerPrefs within 0.6 s.
		Host.Run(0.6f);
		Assert.Equal(5, PlayerPrefs.GetInt("jinbi"));
		// xiaojinbi adds 100 score and one coin, and GetJinbi 4 adds four: 5 + 1 + 4 = 10. This is
		// saved along with score 1100 and lives 3.
		p.gameObject.SendMessage("xiaojinbi");
		Assert.Equal("1100", p.GUIC.scoreText.Text);
		Assert.Contains("100", Floating());
		p.gameObject.SendMessage("GetJinbi", 4);
		Assert.Equal("10", p.GUIC.jinbiText.Text);
		Assert.Equal(10, PlayerPrefs.GetInt("jinbi"));
		Assert.Equal(1100, PlayerPrefs.GetInt("score"));
		Assert.Equal(3, PlayerPrefs.GetInt("PlayerNum"));
	}

	[Fact]
	public void AHitKnocksBackAwayUnlessInvincibleAndInTheIceFormOnlyEndsIt()
	{
		PrivateStatus p = Levels.Play(Spot);
		p.gameObject.SendMessage("binghua");
		Host.Run(1);
		// A hit of 5 knocks the player back at (-3, 3, 0), enters Hit, ends binghua and plays
		// putongAudio.
		p.gameObject.SendMessage("beHit", 5f);
		Assert.Equal(new Vector3(-3, 3, 0), p.rigidbody.velocity);
		Assert.Equal(playerStates.Hit, p.Pmove.current_mode);
		Assert.False(PlayerAttack.isbinghua);
		Assert.Contains(p.putongAudio, p.audio.played);
		Host.Run(2);
		p.gameObject.SendMessage("binghua");
		// With xingxing on top of binghua, a hit ends binghua only: there is no Hit mode and no
		// death.
		p.gameObject.SendMessage("xingxing");
		Host.Run(1);
		p.gameObject.SendMessage("beHit", -5f);
		Assert.NotEqual(playerStates.Hit, p.Pmove.current_mode);
		Assert.False(PlayerAttack.isbinghua);
		Assert.False(PrivateStatus.isDead);
	}

	[Fact]
	public void DeathInLevel11PlaysDieResetsTheFormAndGoesToLevel6WithOneLifeLess()
	{
		Host.RegisterLevel(6, "level 6", () => Levels.Scene());
		PlayerPrefs.SetInt("PlayerNum", 2);
		// In level 11 a hit in the hong form kills: die plays and the form resets to the base
		// values. Just after 2 s level 6 loads, with lives down from 2 to 1.
		PrivateStatus p = PlayIn(11);
		p.gameObject.SendMessage("hong");
		Host.Run(1);
		p.gameObject.SendMessage("beHit", 5f);
		Assert.True(p.Playerdonghua.animation.IsPlaying("die"));
		Assert.True(Form(p, 1, 11, 0, -1));
		Host.Run(1.9f);
		Assert.Equal(11, Application.loadedLevel);
		Host.Run(0.2f);
		Assert.Equal(6, Application.loadedLevel);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayerNum"));
	}

	[Fact]
	public void DeathReloadsTheLevelOrGoesToLevel2WithoutLivesOrOnline()
	{
		// Each row gives the level, stored lives, the online flag and the level expected 2.1 s
		// after die. Level 16 goes to 15, level 5 reloads itself while a life is left, and no
		// lives or online play sends the player to level 2. Lives drop by one but not below 0.
		foreach (var c in new (int level, int lives, bool online, int next)[] { (16, 1, false, 15), (5, 1, false, 5), (5, 0, false, 2), (5, 1, true, 2) })
		{
			Levels.Reset();
			PlayerPrefs.SetInt("PlayerNum", c.lives);
			MenuUIControl.isOnline = c.online;
			PlayIn(c.level).gameObject.SendMessage("die");
			Host.Run(2.1f);
			Assert.Equal(c.next, Application.loadedLevel);
			Assert.Equal(System.Math.Max(0, c.lives - 1), PlayerPrefs.GetInt("PlayerNum"));
		}
	}

	[Fact]
	public void YunStunsAGroundedPlayerForThreeSecondsButNotOneInTheAir()
	{
		PrivateStatus p = Levels.Play(Spot);
		// yun on the ground shows effectObj[2] and the yun clip, and holds horizontal speed at 0
		// despite full input. It ends between 2.9 s and 3.1 s.
		p.gameObject.SendMessage("yun");
		Assert.True(p.effectObj[2].active);
		Assert.True(p.Playerdonghua.animation.IsPlaying("yun"));
		Host.SetAxis("Horizontal", 1);
		Host.Run(2.9f);
		Assert.True(p.isYun);
		Assert.Equal(0f, p.rigidbody.velocity.x);
		Host.Run(0.2f);
		Assert.False(p.isYun);
		Assert.True(p.rigidbody.velocity.x > 0);
		Assert.False(p.effectObj[2].active);
		// Three frames after a jump the player is in the air, and yun has no effect.
		Host.Click(GameObject.Find("JoyJump"));
		Host.Step(3);
		p.gameObject.SendMessage("yun");
		Assert.False(p.isYun);
	}

	[Fact]
	public void TouchingTheFlagLowersItPlaysFlagAndTheNextContactWalksOnSlowly()
	{
		PrivateStatus p = Levels.Play(Spot);
		// A pole tagged flag at x 3, with a cloth child at height 3 whose qizhi moves at speed 2.
		GameObject pole = Levels.Block("pole", new Vector3(3, 5, 0), new Vector3(0.5f, 10, 1), "flag");
		GameObject cloth = Levels.Child(pole, "cloth", new Vector3(0, 3, 0));
		Levels.Clips(cloth, "wave");
		cloth.AddComponent<qizhi>().speed = 2;
		Host.SetAxis("Horizontal", 1);
		// Running right and jumping until flagfall is set, for at most 60 frames.
		Host.Click(GameObject.Find("JoyJump"));
		for (int i = 0; i < 60 && !PrivateStatus.flagfall; i++) Host.Step();
		Assert.True(p.Playerdonghua.animation.IsPlaying("flag"));
		Host.Step(10);
		Assert.True(cloth.transform.localPosition.y < 3);
		// The pole is deactivated within 120 frames, after which the player walks with max speed
		// 3.
		for (int i = 0; i < 120 && pole.active; i++) Host.Step();
		Assert.False(pole.active);
		Assert.Equal(3f, p.Pmove.max_running_speed);
		Assert.True(p.Playerdonghua.animation.IsPlaying("Walk"));
		Assert.False(p.isYun);
	}

	[Fact]
	public void AGuoguanObjectABossDeathAndNetGuoGuanLoadTheNextLevel()
	{
		// Each row gives what triggers the exit, the seconds until the next level loads and
		// whether wuding shows meanwhile. A guoguan block takes 2 s, bossDie 12.5 s with wuding,
		// BossYibianDie 6.5 s and doNetGuoGuan 2 s.
		var cases = new (System.Action<PrivateStatus> start, float seconds, bool wuding)[]
		{
			(p => Levels.Block("exit", new Vector3(1, 1, 0), Vector3.one, "guoguan"), 2, false),
			(p => GUIControl.bossDie = true, 12.5f, true),
			(p => PrivateStatus.BossYibianDie = true, 6.5f, false),
			(p => p.doNetGuoGuan(), 2, false),
		};
		foreach (var c in cases)
		{
			Levels.Reset();
			PrivateStatus p = Levels.Play(Spot);
			c.start(p);
			// Just before the delay ends, the level is still 0 and isGuoGuan is set; 0.1 s later
			// level 1 is loaded.
			Host.Run(c.seconds - 0.05f);
			Assert.Equal(0, Application.loadedLevel);
			Assert.True(p.GUIC.isGuoGuan);
			Assert.Equal(c.wuding, p.GUIC.wuding.active);
			Host.Run(0.1f);
			Assert.Equal(1, Application.loadedLevel);
		}
	}

	[Fact]
	public void ADoorOpensClosesAndLoadsTheNextLevelAndGuoguanMenHidesTheControls()
	{
		PrivateStatus p = Levels.Play(Spot);
		GameObject door = new GameObject("door", typeof(AudioSource));
		Levels.Clips(door, "Take 001");
		door.AddComponent<cubeMen>().myAudio = Levels.Sound("men");
		// kaimen plays Take 001 and the door sound once. After about 3 s the clip runs backward at
		// speed -1, and isGuoGuan is set.
		door.SendMessage("kaimen");
		Assert.True(door.animation.IsPlaying("Take 001"));
		Assert.Single(door.audio.played);
		Host.Run(3.05f);
		Assert.Equal(-1f, door.animation["Take 001"].speed);
		Assert.True(door.animation.IsPlaying("Take 001"));
		Assert.True(p.GUIC.isGuoGuan);
		// guoguanMen plays guoguan and hides joyShi and the joystick; 3 s later level 1 loads.
		p.gameObject.SendMessage("guoguanMen");
		Assert.True(p.Playerdonghua.animation.IsPlaying("guoguan"));
		Assert.False(p.joyShi.active);
		Assert.False(p.Joy.gameObject.active);
		Host.Run(3);
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void CrouchingInAPipeGoesUndergroundAndBackShuiGuanReturnsToPoint2()
	{
		// Level 7 has a canPoint2Cube block on its spawn point. Level 3 has a pipe trigger at x 3
		// that leads to level 7 through xiashuiguanID.
		Host.RegisterLevel(7, "under", () =>
		{
			Levels.Scene();
			Levels.Spawner(Spot, Levels.PlayerPrefab());
			Levels.Block("mark", Spot, Vector3.one, "Untagged", true).AddComponent<canPoint2Cube>();
		});
		PrivateStatus p = PlayIn(3, () => Levels.Block("pipe", new Vector3(3, 1, 0), Vector3.one, "xiashuiguan", true));
		p.GUIC.xiashuiguanID = 7;
		// A crouch that ended on plain ground doesn't take the pipe.
		Host.SetAxis("Vertical", -1);
		Host.Step(3);
		Host.SetAxis("Vertical", 0);
		Host.Step();
		// Moved onto the pipe while standing, the player hears no sound.
		p.transform.position = new Vector3(3, 1, 0);
		Host.Step(3);
		Assert.Empty(p.audio.played);
		// Crouching on the pipe plays xiashuiAudio, and within a second level 7 loads with point2
		// set.
		Host.SetAxis("Vertical", -1);
		Host.Step(3);
		Assert.Contains(p.xiashuiAudio, p.audio.played);
		Host.Run(1);
		Host.SetAxis("Vertical", 0);
		Assert.Equal(7, Application.loadedLevel);
		Host.Step(3);
		Assert.True(SpawnPrefab1.point2);
		// backShuiGuan returns to level 3 after about a second, and the player spawns at point2,
		// (10, 1, 0).
		Find().gameObject.SendMessage("backShuiGuan");
		Host.Run(1.1f);
		Assert.Equal(3, Application.loadedLevel);
		Assert.Equal(new Vector3(10, 1, 0), Find().transform.position);
	}

	[Fact]
	public void ADeadCubeKillsAndGgAniAndAQizhiTriggerActOnce()
	{
		PrivateStatus p = Levels.Play(Spot);
		// Both triggers sit on the spawn point, so the first step plays guoguan and parents the
		// banner to the player.
		GameObject gg = Levels.Block("gg", Spot, Vector3.one, "ggAni", true), banner = Levels.Block("banner", Spot, Vector3.one, "qizhi", true);
		Host.Step();
		Assert.True(p.Playerdonghua.animation.IsPlaying("guoguan"));
		Assert.Same(p.transform, banner.transform.parent);
		p.Playerdonghua.animation.Stop();
		banner.transform.parent = null;
		// Moved away and back again, neither trigger fires a second time.
		gg.transform.position = banner.transform.position = new Vector3(-10, 1, 0);
		Host.Step();
		gg.transform.position = banner.transform.position = Spot;
		Host.Step();
		Assert.False(p.Playerdonghua.animation.IsPlaying("guoguan"));
		Assert.Null(banner.transform.parent);
		// A DeadCube trigger kills at once: isDead is set and die plays.
		Levels.Block("dead", Spot, Vector3.one, "DeadCube", true);
		Host.Step();
		Assert.True(PrivateStatus.isDead);
		Assert.True(p.Playerdonghua.animation.IsPlaying("die"));
	}

	[Fact]
	public void SendMeFromARemoteCopyBecomesUsePSAndAddRPCnumKeepsTheOwnersTotals()
	{
		PrivateStatus p = Levels.Play(Spot);
		// doSendMe on the owner alone leaves usePS null; a remote copy that appears becomes usePS.
		p.doSendMe();
		Assert.Null(p.GUIC.usePS);
		PrivateStatus other = Remote();
		Assert.Same(other, p.GUIC.usePS);
		// xiaojinbi on the owner raises its usejinbi to 1 and usescore to 100. On a remote copy it
		// leaves jinbi at 0.
		p.gameObject.SendMessage("xiaojinbi");
		Assert.Equal(1, p.usejinbi);
		Assert.Equal(100, p.usescore);
		other.gameObject.SendMessage("xiaojinbi");
		Assert.Equal(0, other.jinbi);
		// AddRPCnum through the copy's network view sets that copy's totals to 7 and 700 and
		// leaves the owner's usescore as it was.
		other.networkView.RPC("AddRPCnum", RPCMode.All, 7, 700);
		Assert.Equal(7, other.usejinbi);
		Assert.Equal(700, other.usescore);
		Assert.Equal(100, p.usescore);
	}

	[Fact]
	public void FloatingTextRisesFacesTheCameraAndResetsWhenPooled()
	{
		PrivateStatus p = Levels.Play(new Vector3(3, 1, 0));
		p.gameObject.SendMessage("xiaojinbi");
		FloatingText t = (FloatingText)Object.FindObjectOfType(typeof(FloatingText));
		float y = t.transform.position.y;
		// The text rises 1 unit over 30 frames and turns to face the horizontal direction away
		// from the camera.
		Host.Step(30);
		Assert.Equal(y + 1, t.transform.position.y, 2);
		Vector3 away = t.transform.position - Camera.main.transform.position;
		away.y = 0;
		Assert.True((t.transform.forward - away.normalized).magnitude < 0.01f);
		// By 0.6 s later it is back in the pool: inactive, with empty text and localPosition reset
		// to (0, 0.4, 0).
		Host.Run(0.6f);
		Assert.False(t.gameObject.active);
		Assert.Equal("", t.TextLabel.Text);
		Assert.Equal(new Vector3(0, 0.4f, 0), t.transform.localPosition);
	}

	[Fact]
	public void DIanjiTexiaoFadesGrowsAndReturnsToTheFontPool()
	{
		PrivateStatus p = Levels.Play(Spot);
		EffectFontPool font = p.EffectFontP;
		GameObject spark = Host.Prefab(() =>
		{
			GameObject go = new GameObject("spark");
			go.AddComponent<DIanjiTexiao>().dianji = Levels.Child(go, "dianji", Vector3.zero).AddComponent<Renderer>().transform;
			return go;
		});
		// Effect 1 becomes a spark prefab with a cache of 1, and the second spawn below
		// reactivates the same object.
		font.effects = new[] { font.effects[0], new EffectSSS { effectprefab = spark, cache = 1 } };
		font.StartCoroutine(font.SpawnEffect(1, p.transform, ""));
		DIanjiTexiao d = (DIanjiTexiao)Object.FindObjectOfType(typeof(DIanjiTexiao));
		Material m = d.dianji.renderer.material;
		// Over 6 frames alpha falls below its starting 1.2 and dianji grows past 0.17; 10 frames
		// later the object is inactive.
		Host.Step(6);
		Assert.True(m.color.a < 1.2f);
		float grown = d.dianji.localScale.x;
		Assert.True(grown > 0.17f);
		Host.Step(10);
		Assert.False(d.gameObject.active);
		// Respawning resets alpha to 1.2 and scale to 0.17, and the next 6 frames reach the same
		// scale as the first run.
		font.StartCoroutine(font.SpawnEffect(1, p.transform, ""));
		Assert.True(d.gameObject.active);
		Assert.Equal(1.2f, m.color.a, 3);
		Assert.Equal(0.17f, d.dianji.localScale.x, 3);
		Host.Step(6);
		Assert.Equal(grown, d.dianji.localScale.x, 4);
	}

	[Fact]
	public void TextShowsTheScreenDiagonalInInches()
	{
		text t = new GameObject("text").AddComponent<text>();
		t.DpiLabel = t.WidthSquaredLabel = t.SumLabel = t.DiagonalLabel = t.gameObject.AddComponent<SpriteText>();
		// For 1920 × 1080 at 96 dpi: √(1920² + 1080²) = √4852800 ≈ 2202.9 pixels, and 2202.9 / 96
		// ≈ 22.947 inches. The label is parsed with the invariant culture, so the check reads '.'
		// as the decimal separator on any machine.
		Host.SetScreen(1920, 1080, 96);
		Host.Step();
		Assert.Equal(22.947, double.Parse(t.DiagonalLabel.Text, System.Globalization.CultureInfo.InvariantCulture), 2);
		// At 0 dpi the division yields positive infinity, which shows as "Infinity".
		Host.SetScreen(1920, 1080, 0);
		Host.Step();
		Assert.Equal("Infinity", t.DiagonalLabel.Text);
	}
}
