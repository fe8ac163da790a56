/*
 * Xunit tests for blocks hit from below, pooled items and coins, moving floors and scrolling
 * textures, all in a level from Levels.Play. Many tests edit the scene's EffectGamepool, zeroing
 * an entry's dtime or filling entries 10 and 11 with item prefabs, and then count copies by name.
 * Jump presses and releases the player's jump control, which is how boxes above the player get
 * hit.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Boxes, items, coins, floors and moving parts.</summary>
public class ItemTests
{
	public ItemTests() { Levels.Reset(); }

	static EffectGamepool Pool() { return (EffectGamepool)Object.FindObjectOfType(typeof(EffectGamepool)); }
	static int Count(string name) { return Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == name); }
	/// <summary>
	/// Stops after 600 frames, so a condition that never comes true fails the next assert instead
	/// of hanging the test.
	/// </summary>
	static void Until(Func<bool> done) { for (int i = 0; i < 600 && !done(); i++) Host.Step(); }
	static void Jump(PrivateStatus p, float wait)
	{
		GameObject j = p.Pjump.JoyJump.gameObject;
		// The press and release come on either side of one Step, so the control sees a full tap.
		// The wait then lets the jump finish.
		Host.Click(j);
		Host.Step();
		Host.Release(j);
		Host.Run(wait);
	}

	static BoxPengzhuang Box(Vector3 at, int id)
	{
		BoxPengzhuang box = Levels.Box(at);
		box.ID = id;
		return box;
	}

	[Fact]
	public void DingRollsOnePrizeShowsHiddenBoxAndHitsEnemyAbove()
	{
		PrivateStatus p = Levels.Play(new Vector3(0, 1, 0));
		Pool().effects[3].dtime = 0;
		BoxPengzhuang box = Box(new Vector3(0, 4, 0), 0);
		box.yincang = true;
		box.PrizeId1 = 7;
		box.PrizeId2 = 3;
		box.RollBound3 = 100; // [0, 0) is empty: every roll falls in [0, 100), PrizeId2
		XiaoBingAI foe = ((GameObject)Object.Instantiate(Levels.SoldierPrefab(), new Vector3(0, 5, 0), Quaternion.identity)).GetComponent<XiaoBingAI>();
		Host.Step();
		Assert.False(box.aniTrans.gameObject.active);
		// Two hits on the box still leave one effect 3 copy, so the prize is rolled only once. The
		// second hit also reveals the hidden box and kills the soldier on top.
		Jump(p, 1.5f);
		Jump(p, 1.5f);
		Assert.Equal(1, Count("effect 3(Clone)"));
		Assert.True(box.aniTrans.gameObject.active);
		Assert.True(foe.die);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void Type9PaysFiveTimesThenOpensType8AtOnce()
	{
		PrivateStatus p = Levels.Play(new Vector3(0, 1, 0));
		Pool().effects[0].dtime = 0;
		BoxPengzhuang box = Box(new Vector3(0, 4, 0), 9), box8 = Box(new Vector3(5, 4, 0), 8);
		// Each of the first five hits pays one effect 0. The sixth turns the box into a trigger,
		// and the player then jumps through it to above 4.
		for (int i = 0; i < 5; i++) Jump(p, 1.5f);
		Assert.Equal(5, Count("effect 0(Clone)"));
		Assert.False(box.collider.isTrigger);
		Jump(p, 0.5f);
		Assert.True(box.collider.isTrigger);
		Host.Run(1.8f);
		Assert.True(box.aniTrans == null);
		Jump(p, 0.4f);
		Assert.True(p.transform.position.y > 4);
		p.transform.position = new Vector3(5, 1, 0);
		Host.Run(1.5f);
		// A single hit opens the type 8 box at once, adding no effect 0 and no effect 8.
		Jump(p, 0.5f);
		Assert.True(box8.collider.isTrigger);
		Assert.Equal(5, Count("effect 0(Clone)"));
		Assert.Equal(0, Count("effect 8(Clone)"));
		Host.Run(1.5f);
		Jump(p, 1.5f);
		Jump(p, 1.5f);
		Assert.Empty(Host.Errors);
	}

	[Fact]
	public void InsCubeSpawnsOneBoxAndHandsItItsTargets()
	{
		PrivateStatus p = Levels.Play(new Vector3(-5, 1, 0));
		InsCube ins = Ins();
		// i % 2 * 5 - 5 gives x -5, 0, -5, 0, so the player enters the cube's zone twice, and only
		// one box copy may exist.
		for (int i = 0; i < 4; i++, Host.Step(3))
			p.transform.position = new Vector3(i % 2 * 5 - 5, 1, 0);
		Assert.Equal(1, Count("box(Clone)"));
		Assert.Same(ins.transform, ins.bpz.transform.parent);
		Assert.Same(ins.AniTrans, ins.bpz.AniTrans);
		Assert.Same(ins.aniTrans, ins.bpz.aniTrans);
		Assert.Same(ins.rr, ins.bpz.TargetObject);

		// A client gets the server's cube, then the buffered ins naming it.
		Levels.Reset();
		Network.Connect(Host.AddHost("PlatformerLan", "water", ""), "");
		ins = Ins();
		// Host.Remote builds the cube as if player 0 sent it, and the ins message then names it by
		// view ID.
		GameObject cube = (GameObject)Host.Remote(ins.cubePre, ins.transform.position, Quaternion.identity, new NetworkPlayer(0));
		ins.SendMessage("ins", cube.networkView.viewID);
		Assert.Same(ins.transform, cube.transform.parent);
		Assert.Same(ins.rr, cube.GetComponent<BoxPengzhuang>().TargetObject);
	}

	static InsCube Ins()
	{
		InsCube ins = Levels.Block("InsCube", new Vector3(0, 4, 0), new Vector3(2, 6, 2), "Untagged", true).AddComponent<InsCube>();
		ins.gameObject.AddComponent<NetworkView>();
		ins.cubePre = Host.Prefab(() => Box(Vector3.zero, 0).gameObject);
		ins.AniTrans = Levels.Child(ins.gameObject, "ani", Vector3.zero).transform;
		ins.aniTrans = Levels.Child(ins.gameObject, "box ani", Vector3.zero).transform;
		ins.rr = Levels.Child(ins.gameObject, "rr", Vector3.zero);
		return ins;
	}

	// An item (itemControl, effect entry 10) or a coin (itemControlJinBi, entry 11) paying xiaojinbi.
	static GameObject Item(bool coin)
	{
		return Host.Prefab(() =>
		{
			GameObject i = Levels.Block("item", Vector3.zero, Vector3.one, "Untagged", true);
			i.AddComponent<NetworkView>();
			i.AddComponent<AudioSource>();
			if (coin)
			{
				itemControlJinBi c = i.AddComponent<itemControlJinBi>();
				c.MessageName = "xiaojinbi";
				c.par = i;
				c.id = 11;
				c.aniTrans = Levels.Clips(Levels.Child(i, "ani", Vector3.zero), "JinBiScale").transform;
			}
			else
			{
				itemControl t = i.AddComponent<itemControl>();
				t.ReceiverMessage = "xiaojinbi";
				t.SpawnedParent = i;
				t.id = 10;
				t.effectId = 7;
				t.myAudio = Levels.Sound("item");
			}
			return i;
		});
	}

	static PrivateStatus PlayWithItems()
	{
		PrivateStatus p = Levels.Play(new Vector3(0, 1, 0));
		// parents is set for both entries; Spawn below relies on the copy being placed under its
		// marker.
		for (int i = 10; i < 12; i++) Pool().effects[i] = new EffectSSS { effectprefab = Item(i == 11), parents = true };
		return p;
	}

	// A copy of entry id's item, spawned by the pool under a marker at x, y.
	static GameObject Spawn(int id, float x, float y)
	{
		Transform t = new GameObject("at").transform;
		t.position = new Vector3(x, y, 0);
		Pool().StartCoroutine(Pool().SpawnEffect(id, t));
		// Finds the copy under the marker by its clone name.
		return t.Find("item(Clone)").gameObject;
	}

	[Fact]
	public void ItemPaysSpawnsEffectAndGoesAfterAFifthSecond()
	{
		PrivateStatus p = PlayWithItems();
		Pool().effects[7].dtime = 0;
		GameObject item = Spawn(10, 1, 1), gone = Spawn(10, 1, 9), high = Spawn(10, 3, 9);
		gone.GetComponent<itemControl>().canDes = true;
		high.GetComponent<itemControl>().AutoDestory = true;
		// The item at (1, 1) overlaps the player at (0, 1). The other two sit high at y 9 until
		// the player is moved to them.
		Until(() => p.jinbi == 1);
		Assert.Equal(100, p.score);
		Assert.Equal(item.transform.position, GameObject.Find("effect 7(Clone)").transform.position);
		Assert.Equal("item", item.audio.played.Single().name);
		Host.Step(11);
		// The item is still active 11 frames after the pickup and switched off 0.05 s later. The
		// pool then hands out that same object again.
		Assert.True(item.active);
		Host.Run(0.05f);
		Assert.False(item.active);
		Assert.Same(item, Spawn(10, -9, 9));
		p.transform.position = gone.transform.position;
		Until(() => p.jinbi == 2);
		Host.Run(0.25f);
		// With canDes set, the picked item is destroyed rather than switched off.
		Assert.True(gone == null);
		// Runs until game time 19.5: the AutoDestory item must still be active then and gone by
		// 20.1.
		Host.Run(19.5f - Time.time);
		Assert.True(high.active);
		Host.Run(0.6f);
		Assert.False(high.active);
	}

	[Fact]
	public void CoinPaysOncePlaysScaleAndGoesAfterHalfOrOneSecond()
	{
		PrivateStatus p = PlayWithItems();
		GameObject coin = Spawn(11, 1, 1), kept = Spawn(11, 1, 9);
		kept.GetComponent<itemControlJinBi>().canDes = true;
		Until(() => p.jinbi == 1);
		Assert.True(coin.transform.Find("ani").animation.IsPlaying("JinBiScale"));
		p.transform.position = new Vector3(-5, 1, 0);
		Host.Step(2);
		p.transform.position = coin.transform.position;
		Host.Step(20);
		// Leaving and touching the coin again pays nothing more, so jinbi stays 1.
		Assert.Equal(1, p.jinbi);
		Assert.True(coin.active);
		Host.Run(0.2f);
		Assert.False(coin.active);
		Assert.Same(coin, Spawn(11, 3, 1));
		p.transform.position = coin.transform.position;
		Until(() => p.jinbi == 2);
		p.transform.position = kept.transform.position;
		Until(() => p.jinbi == 3);
		// The canDes coin must be destroyed between 0.9 and 1.05 s after it pays.
		Host.Run(0.9f);
		Assert.True(kept != null);
		Host.Run(0.15f);
		Assert.True(kept == null);
	}

	[Fact]
	public void FloorsSinkUnderThePlayerAndGoBackAfterIt()
	{
		PrivateStatus p = Levels.Play(new Vector3(0, 3.1f, 0));
		BoosShengQi f = Levels.Block("floor", new Vector3(0, 0.5f, 0), new Vector3(4, 1, 4)).AddComponent<BoosShengQi>();
		GameObject w = new GameObject("walls");
		f.start = Levels.Child(w, "start", f.transform.position).transform;
		f.qiangban = new[] { 4f, 2f, 4f }.Select(y => Levels.Child(w, "wall", Vector3.up * y).transform).ToArray();
		DownPlan plan = Levels.Block("plan", new Vector3(10, 2, 0), new Vector3(4, 1, 4)).AddComponent<DownPlan>();
		plan.move = true;
		plan.xiaSpeed = -0.01f;
		cubeYuanpan pan = Levels.Block("pan", new Vector3(20, 2, 0), new Vector3(4, 0.5f, 4)).AddComponent<cubeYuanpan>();
		pan.speed = 1;
		Host.Step(5);
		Assert.Equal(0.5f, f.transform.position.y);
		Host.Run(1);
		// The floor sinks in proportion to game time: at 1.2 s it must be at 0.5 - 2 · 0.0003 ·
		// 1.2 = 0.49928.
		Assert.Equal(0.5f - 2 * 0.0003f * Time.time, f.transform.position.y, 4);
		float[] to = { 0, 8.5f, 0 }; // the walls' targets; they start 4 or more away
		for (int i = 0; i < 3; i++) Assert.InRange(Mathf.Abs(to[i] - f.qiangban[i].position.y), 0.1f, 3.5f);

		p.transform.position = new Vector3(10, 3.1f, 0);
		Until(() => plan.transform.position.y < 2);
		float z = plan.transform.position.y;
		Host.Step(10);
		// The plan sinks 0.01 per frame, so ten frames lower it by 0.1. Once the player jumps off,
		// it is back at 2 within 0.2 s.
		Assert.Equal(z - 0.1f, plan.transform.position.y, 4);
		Jump(p, 0.2f);
		Assert.Equal(2, plan.transform.position.y);

		p.transform.position = new Vector3(20, 3.1f, 0);
		Until(() => pan.down);
		z = pan.transform.position.y;
		Host.Run(0.5f);
		// With speed 1 the pan drops 0.5 in 0.5 s. After the player leaves, it must rise by at
		// least 0.3 in 2 s but stay below 1.99.
		Assert.Equal(z - 0.5f, pan.transform.position.y, 3);
		p.transform.position = new Vector3(30, 1, 0);
		Host.Run(0.6f);
		z = pan.transform.position.y;
		Host.Run(2);
		Assert.InRange(pan.transform.position.y, z + 0.3f, 1.99f);
	}

	[Fact]
	public void TexturesScrollFollowerFollowsContactPlaysClip()
	{
		PrivateStatus p = Levels.Play(new Vector3(0, 3.1f, 0));
		OffserUV uv = new GameObject("water", typeof(Renderer), typeof(OffserUV)).GetComponent<OffserUV>();
		uv.scrollSpeedX = 0.5f;
		uv.scrollSpeedY = 0.25f;
		Material lava = new GameObject("lava", typeof(Renderer), typeof(offser)).renderer.material;
		FollowTransform follow = new GameObject("follow").AddComponent<FollowTransform>();
		follow.targetTransform = p.Pmove.player_graphic_pointer;
		follow.faceForward = true;
		CaiBoFang cai = Levels.Block("cai", new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2)).AddComponent<CaiBoFang>();
		Levels.Clips(cai.gameObject, "RsTri_Rotation Left Animation");
		Host.Step(5);
		// Five frames after the start the player has not yet landed on cai, so the clip is not yet
		// playing; after 35 more it must be.
		Assert.False(cai.animation.IsPlaying("RsTri_Rotation Left Animation"));
		Host.Step(35);
		float t = Time.time;
		Assert.Equal(new Vector2(t * 0.5f, t * 0.25f), uv.renderer.material.mainTextureOffset);
		Assert.Equal(t * 0.5f, lava.GetTextureOffset("_MainTex").x);
		// _MainTex scrolls at 0.5 per second and _Detail at 0.2 per second, as this assert
		// expects.
		Assert.Equal(t * 0.2f, lava.GetTextureOffset("_Detail").x, 5);
		Assert.Equal(p.transform.position, follow.transform.position);
		Assert.True(Vector3.right == follow.transform.forward);
		Assert.True(cai.animation.IsPlaying("RsTri_Rotation Left Animation"));
	}
}
