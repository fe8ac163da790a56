/*
 * Xunit tests that build monster prefabs in code, spawn them with Network.Instantiate at a chosen
 * x and y, and drive the engine with Host.Step for frames and Host.Run for seconds of game time.
 * They then assert on x velocity, playing clips, facing angles, score and destruction. Every
 * prefab builder goes through Monster, which adds the body, sound and network parts and the AI,
 * then passes the AI and its clip-carrying graphic child to a wiring callback. Objects made during
 * a frame join physics only on the next one, so most tests step once before their first assertion.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The monsters, their stomp zone, projectiles and spawners.</summary>
public class EnemyTests
{
	/// <summary>
	/// Xunit makes a new instance for every test, so Levels.Reset runs before each test and every
	/// test starts from a fresh level.
	/// </summary>
	public EnemyTests() { Levels.Reset(); }

	/// <summary>
	/// A bare named object used as a projectile or effect prefab; tests find its copies by name, as
	/// with splash(Clone).
	/// </summary>
	static Transform Plain(string name) { return Host.Prefab(() => new GameObject(name)).transform; }

	/// <summary>
	/// Builds the FirePoint child at the given position; the throw tests measure each zidan against
	/// it.
	/// </summary>
	static Transform Point(Component parent, float x, float y, float z)
	{
		return Levels.Child(parent.gameObject, "FirePoint", new Vector3(x, y, z)).transform;
	}

	/// <summary>A networked monster prefab: body, sound, network view, its AI, its graphic child with the clips Start sets.</summary>
	static GameObject Monster<T>(string graphic, string clips, Action<T, Transform> wire) where T : MonoBehaviour
	{
		return Host.Prefab(() =>
		{
			GameObject m = new GameObject(typeof(T).Name, typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource),
				typeof(NetworkView), typeof(NetworkInterpolatedTransform), typeof(NetworkMonsterInit));
			m.tag = "Enemy";
			// The clips string is split on spaces, so each word becomes one clip on the graphic
			// child. The callback gets that child's transform, which the builders store in the
			// AI's animation field.
			wire(m.AddComponent<T>(), Levels.Clips(Levels.Child(m, graphic, Vector3.zero), clips.Split(' ')).transform);
			return m;
		});
	}

	static GameObject Longguai()
	{
		Transform z = Plain("zidan");
		return Monster<AIlongguai>("donghua", "walk HuoQiu jump1 die", (ai, g) =>
		{
			// Wide: only contacts over 0.9 (right) or 1.3 (left) from its centre turn it.
			ai.GetComponent<BoxCollider>().size = new Vector3(3, 1, 1);
			ai.donghua = g;
			// The walk test reads an x velocity of -5 before any turn, so with this positive speed
			// the monster first heads left.
			ai.moveSpeed = 5;
			ai.zidanpre = z;
			ai.FirePoint = Point(ai, -1, 0.5f, 0);
		});
	}

	static GameObject Boss()
	{
		Transform z = Plain("zidan");
		return Monster<AIboss>("donghua", "walk idle jump1 dun1 HuoQiu die taopao", (ai, g) =>
		{
			ai.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			ai.donghua = g;
			ai.moveSpeed = 1;
			ai.myScore = 500;
			ai.zidanpre = z;
			ai.FirePoint = Point(ai, -1, 1, 0);
			// Both texture fields point at one Renderer on the graphic child.
			ai.bossTextureObj = ai.bossTextureObjShen = g.gameObject.AddComponent<Renderer>();
		});
	}

	static GameObject BossYB()
	{
		Transform z = Plain("zidan");
		return Monster<AIbossYB>("ani", "walk idle jump HuoQiu die", (ai, g) =>
		{
			ai.GetComponent<BoxCollider>().size = new Vector3(2, 2, 1);
			ai.ani = g;
			// This speed is negative, unlike the other builders; the BossYB test reads x velocity
			// -2 first and +2 after the turn at the qiang.
			ai.moveSpeed = -2;
			ai.zidanpre = z;
			ai.FirePoint = Point(ai, -1, 1, 0);
			ai.bossTextureObj = ai.bossTextureObjShen = g.gameObject.AddComponent<Renderer>();
		});
	}

	static GameObject Shirenhua()
	{
		Rigidbody seed = Host.Prefab(() => new GameObject("seed", typeof(Rigidbody))).rigidbody;
		return Monster<AIshirenhua>("par", "idle attack die", (ai, g) =>
		{
			ai.par = g;
			ai.xx = 4;
			// The rise test expects the seed's x velocity to be the player's x gap from FirePoint
			// times this 2: a gap of 10 gives 20, with z velocity 0.
			ai.FireSpeed = 2;
			ai.FirePre = seed;
			// FirePoint hangs under the graphic child, not the root, so it moves and turns with
			// par.
			ai.FirePoint = Point(g, 0, 0.5f, 1);
			ai.dieAudio = Levels.Sound("die");
		});
	}

	static GameObject Wuguifei()
	{
		return Monster<AIwuguifei>("donghua", "fly die", (ai, g) =>
		{
			ai.rigidbody.useGravity = false;
			ai.donghua = g;
			// The sine test expects y = 2·sin(3t) + 5 with these values, so sA acts as the
			// amplitude and sX as the time factor. The 5 matches both sK and the spawn height.
			ai.sA = 2;
			ai.sX = 3;
			ai.sK = 5;
		});
	}

	static GameObject Lava()
	{
		Transform splash = Plain("splash");
		return Monster<EffectYanJiang>("donghua", "GuaiDead", (ai, g) =>
		{
			// Physics.Step never moves a kinematic body. Because it is a trigger, contacts reach
			// it as OnTrigger messages and nothing is pushed out of it.
			ai.collider.isTrigger = true;
			ai.rigidbody.isKinematic = true;
			ai.donghua = g;
			ai.EffectPrefab = splash;
		});
	}

	static GameObject Fireball()
	{
		Transform impact = Plain("impact");
		return Host.Prefab(() =>
		{
			GameObject f = new GameObject("fireball", typeof(Rigidbody), typeof(BoxCollider), typeof(AudioSource), typeof(NetworkView));
			// Without gravity the path comes only from FireballProjectile, and being a trigger it
			// is never pushed out of the floor.
			f.rigidbody.useGravity = false;
			f.collider.isTrigger = true;
			f.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
			f.AddComponent<FireballProjectile>().ZhuangDiParticle = impact;
			return f;
		});
	}

	static T Spawn<T>(GameObject prefab, float x, float y) where T : Component
	{
		// The spawn z is always 0, so every actor shares one plane with the player.
		return ((GameObject)Network.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity, 0)).GetComponent<T>();
	}

	/// <summary>The wall branch makes Direction positive for a contact on its right, so the soldier walks with a negative moveSpeed.</summary>
	static GameObject Soldier()
	{
		GameObject s = Levels.SoldierPrefab();
		// With -50 here the walk test still reads -2 and then -4, so this value never appears as
		// the velocity itself.
		s.GetComponent<XiaoBingAI>().moveSpeed = -50;
		return s;
	}

	[Fact]
	public void SoldierCyclesWalkJumpRunAndTurnsAtWallsAndDangban()
	{
		Levels.Play(new Vector3(-15, 1, 0));
		XiaoBingAI s = Spawn<XiaoBingAI>(Soldier(), 0, 0.5f);
		Animation a = s.donghua.animation;
		Host.Step();
		Assert.True(a.IsPlaying("walk"));
		Assert.Equal(-2, s.rigidbody.velocity.x, 3);
		// Jump must be playing with upward velocity by 1.6 s. Run follows 1.5 s later at twice the
		// walking speed.
		Host.Run(1.6f);
		Assert.True(a.IsPlaying("jump") && s.rigidbody.velocity.y > 0);
		Host.Run(1.5f);
		Assert.True(a.IsPlaying("run"));
		Assert.Equal(-4, s.rigidbody.velocity.x, 3);
		float x = s.transform.position.x;
		// The wall goes one unit to the left, the side the soldier is walking towards, so a single
		// Step brings the contact that turns it to +4.
		Levels.Block("wall", new Vector3(x - 1, 1, 0), new Vector3(1, 2, 4));
		// Low, as the stomp zone on top would meet it too and turn the soldier back.
		Levels.Block("dangban", new Vector3(x + 2, 0.4f, 0), new Vector3(1, 0.8f, 4), "dangban", true);
		Host.Step();
		Assert.Equal(4, s.rigidbody.velocity.x, 3);
		Host.Run(0.3f);
		// Heading right at 4, it reaches the dangban two units away within 0.3 s and turns back to
		// -4.
		Assert.Equal(-4, s.rigidbody.velocity.x, 3);
		Assert.Equal(180, s.donghua.eulerAngles.y, 3);
	}

	[Fact]
	public void SoldierHurtsThePlayerDiesToAnInvincibleOneAndDiesWhenStompedOrHit()
	{
		PrivateStatus ps = Levels.Play(new Vector3(0, 1, 0));
		GameObject prefab = Soldier();
		// While isWudi is set, the soldier one unit away dies on first contact and pays 100.
		// Clearing isWudi before the next spawn makes the same kind of contact kill the player.
		ps.isWudi = true;
		XiaoBingAI hit = Spawn<XiaoBingAI>(prefab, 1, 0.5f);
		Host.Step();
		Assert.Equal(100, ps.score);
		Assert.True(hit.donghua.animation.IsPlaying("die2"));
		ps.isWudi = false;
		Spawn<XiaoBingAI>(prefab, -1, 0.5f);
		Host.Step();
		Assert.True(PrivateStatus.isDead);
		XiaoBingAI stomped = Spawn<XiaoBingAI>(prefab, 10, 0.5f);
		Host.Step();
		// BeCai is sent directly instead of dropping the player on the soldier, so only the
		// soldier's reaction is tested.
		stomped.SendMessage("BeCai");
		Assert.True(stomped.donghua.animation.IsPlaying("die1"));
		Host.Run(0.7f);
		// The assert relies on a destroyed object comparing equal to null; both soldiers must be
		// gone within 0.7 s.
		Assert.True(hit == null && stomped == null);
	}

	[Fact]
	public void LongguaiTurnsAtWallAndDangbanWalksJumpsThrowsAndDies()
	{
		Levels.Play(new Vector3(-15, 1, 0));
		AIlongguai l = Spawn<AIlongguai>(Longguai(), 0, 0.5f);
		// The monster's 3-wide box spans x -1.5 to 1.5, the wall 1.5 to 3.5 and the dangban -5 to
		// -3.
		Levels.Block("wall", new Vector3(2.5f, 1, 0), new Vector3(2, 2, 4));
		Levels.Block("dangban", new Vector3(-4, 1, 0), new Vector3(2, 2, 4), "dangban", true);
		Animation a = l.donghua.animation;
		Host.Step();
		Assert.True(a.IsPlaying("walk"));
		Assert.Equal(-5, l.rigidbody.velocity.x, 3);
		// At 5 units per second the left edge covers the 1.5 to the dangban in about 0.3 s, so 0.4
		// s is enough for the turn.
		Host.Run(0.4f);
		Assert.Equal(5, l.rigidbody.velocity.x, 3);
		Assert.Equal(180, l.donghua.eulerAngles.y, 3);
		Host.Run(1.2f);
		Assert.True(a.IsPlaying("jump1"));
		Host.Run(3);
		Assert.True(a.IsPlaying("HuoQiu"));
		Host.Run(1);
		Transform first = l.zidan;
		// One second after HuoQiu the thrown zidan must still be within 0.2 of FirePoint, and a
		// new throw must replace it within the next 6 s.
		Assert.True(Vector3.Distance(first.position, l.FirePoint.position) < 0.2f);
		Host.Run(6);
		Assert.True(l.zidan != first);
		l.BeCai();
		Assert.True(a.IsPlaying("die"));
		Host.Run(0.8f);
		Assert.True(l == null);
	}

	[Fact]
	public void BossRunsStatesOneToEightThenFourToEightThrowsAndStunsGroundedPlayers()
	{
		PrivateStatus ps = Levels.Play(new Vector3(-15, 1, 0));
		AIboss b = Spawn<AIboss>(Boss(), 10, 1);
		GameObject patrolPrefab = Boss();
		// A second boss that starts in state 1 at x 30 must stay in state 1, walking at -2, while
		// the first boss cycles through its states.
		patrolPrefab.GetComponent<AIboss>().guaiId = patrolPrefab.GetComponent<AIboss>().Aid = 1;
		AIboss patrol = Spawn<AIboss>(patrolPrefab, 30, 1);
		List<int> states = new List<int>();
		float thrown = 0, fired = 0, slam = 0, stunned = 0;
		Transform z = null;
		while (Time.time < 14)
		{
			Host.Step();
			// Only changes of Aid are recorded, so the list holds the sequence of states, not one
			// entry per frame.
			if (states.Count == 0 || states[states.Count - 1] != b.Aid)
			{
				states.Add(b.Aid);
				if (b.Aid == 4 && thrown == 0) thrown = Time.time;
				if (b.Aid == 8) slam = Time.time;
			}
			// Once fired is nonzero it keeps the first throw's time; that zidan must start exactly
			// at FirePoint.
			if (b.zidan != z && fired == 0)
			{
				z = b.zidan;
				fired = Time.time;
				Assert.True(z.position == b.FirePoint.position);
			}
			if (ps.isYun && stunned == 0) stunned = Time.time;
		}
		Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8, 4, 5 }, states);
		Assert.Equal(1, patrol.Aid);
		Assert.Equal(-2, patrol.rigidbody.velocity.x, 3);
		// The fireball must appear 1 s after the first entry into state 4, and the stun must come
		// 1.7 s after the latest state 8, each to one decimal.
		Assert.Equal(1, fired - thrown, 1);
		Assert.Equal(1.7, stunned - slam, 1);
	}

	[Fact]
	public void BossDiesToAnInvinciblePlayerAndAfterFiveHitsWithGraceEndingTheLevel()
	{
		PrivateStatus ps = Levels.Play(new Vector3(0, 1, 0));
		ps.isWudi = true;
		AIboss touched = Spawn<AIboss>(Boss(), 1.5f, 1);
		Host.Step();
		Assert.Equal(500, ps.score);
		Assert.True(touched.donghua.animation.IsPlaying("die"));
		AIboss b = Spawn<AIboss>(Boss(), 15, 1);
		Host.Step();
		b.BeHit();
		// The second hit lands in the same frame as the first; hp then reads 4.
		b.BeHit();
		Assert.Equal(4, b.hp);
		// Hits spaced 0.52 s apart each lower hp by one, from 4 down to 0.
		for (int i = 0; i < 4; i++) { Host.Run(0.52f); b.BeHit(); }
		Assert.Equal(0, b.hp);
		// Reaching hp 0 does not end the fight; only the next hit sets GUIControl.bossDie and
		// starts die.
		Assert.False(GUIControl.bossDie);
		Host.Run(0.52f);
		b.BeHit();
		Assert.True(GUIControl.bossDie);
		Assert.True(b.donghua.animation.IsPlaying("die"));
		Host.Run(4);
		Assert.True(b.donghua.animation.IsPlaying("taopao"));
	}

	[Fact]
	public void BossYBDiesToAStarTouchFacesThePlayerTurnsAtQiangThrowsAndDiesAfterSixHits()
	{
		// With the player invincible at x 30, the boss 1.5 away dies from the touch. Five seconds
		// later the test expects Application.loadedLevel to be 1.
		Levels.Play(new Vector3(30, 1, 0)).isWudi = true;
		AIbossYB touched = Spawn<AIbossYB>(BossYB(), 31.5f, 1);
		Host.Run(1.7f);
		Assert.True(touched == null);
		Host.Run(5);
		Assert.Equal(1, Application.loadedLevel);
		// A second Reset and Play give a clean level for the walking part.
		Levels.Reset();
		Levels.Play(new Vector3(30, 1, 0));
		AIbossYB b = Spawn<AIbossYB>(BossYB(), 5, 1);
		Levels.Block("qiang", new Vector3(2.5f, 1, 0), new Vector3(1, 2, 4), "qiang");
		Host.Step();
		Assert.Equal(-2, b.rigidbody.velocity.x, 3);
		Assert.Equal(180, b.ani.eulerAngles.y, 3);
		// The 2-wide boss spans x 4 to 6 and the qiang 2 to 3, so at 2 units per second it meets
		// the qiang after 0.5 s and has turned by 0.6 s.
		Host.Run(0.6f);
		Assert.Equal(2, b.rigidbody.velocity.x, 3);
		Host.Run(3.4f);
		Assert.NotNull(b.zidan);
		// Six hits 0.52 s apart bring hp to 0; the seventh sets BossYibianDie, and the boss is
		// gone 1.6 s later.
		for (int i = 0; i < 6; i++) { b.BeHit(); Host.Run(0.52f); }
		Assert.Equal(0, b.hp);
		Assert.False(PrivateStatus.BossYibianDie);
		b.BeHit();
		Assert.True(PrivateStatus.BossYibianDie);
		Host.Run(1.6f);
		Assert.True(b == null);
	}

	[Fact]
	public void OnAClientMonstersTurnAndSendNoAttack()
	{
		// Connecting first makes every spawn below happen on a client, where turning must still
		// work but no monster may throw.
		Network.Connect(Host.AddHost("PlatformerLan", "water", ""), "");
		Levels.Play(new Vector3(5, 1, 0));
		XiaoBingAI s = Spawn<XiaoBingAI>(Soldier(), 0, 0.5f);
		AIshirenhua h = Spawn<AIshirenhua>(Shirenhua(), -5, 0.5f);
		AIboss b = Spawn<AIboss>(Boss(), 30, 1);
		AIlongguai l = Spawn<AIlongguai>(Longguai(), -12, 0.5f);
		Host.Step();
		s.SendMessage("RotateFacing", 180);
		Assert.Equal(180, s.donghua.eulerAngles.y, 3);
		Assert.Equal(180, h.par.eulerAngles.y, 3);
		// 6.5 s is longer than the server-side throws take in the other tests, so a null zidan or
		// projectile means nothing was sent.
		Host.Run(6.5f);
		Assert.True(b.zidan == null && l.zidan == null && h.instantiatedProjectile == null);
	}

	[Fact]
	public void ShirenhuaRisesThenFacesAndFiresAtThePlayerAndDiesOnce()
	{
		PrivateStatus ps = Levels.Play(new Vector3(5, 1, 0));
		AIshirenhua s = Spawn<AIshirenhua>(Shirenhua(), -5, 0.5f);
		Host.Run(0.4f);
		// par rises from below local y 2 at 0.4 s to at least 2 by 1.2 s, and by then it faces the
		// player on its right.
		Assert.True(s.par.localPosition.y < 2);
		Host.Run(0.8f);
		Assert.True(s.par.localPosition.y >= 2);
		Assert.Equal(180, s.par.eulerAngles.y, 3);
		Rigidbody first = s.instantiatedProjectile;
		Assert.Equal((ps.transform.position.x - s.FirePoint.position.x) * 2, first.velocity.x, 3);
		Assert.Equal(0, first.velocity.z);
		Host.Run(2.5f);
		// The next seed must come between 2.5 and 3 s after the first.
		Assert.True(s.instantiatedProjectile == first);
		Host.Run(0.5f);
		Assert.True(s.instantiatedProjectile != first);
		s.SendMessage("BeHit");
		s.SendMessage("BeHit");
		Assert.True(s.par.animation.IsPlaying("die"));
		// The second BeHit must not play the die clip again.
		Assert.Single(s.audio.played.FindAll(c => c == s.dieAudio));
		Host.Run(0.9f);
		Assert.True(s == null);
	}

	[Fact]
	public void WuguifeiFliesOnASineAndFallsThroughWhenStompedOrHit()
	{
		Levels.Play(new Vector3(-15, 1, 0));
		GameObject prefab = Wuguifei();
		AIwuguifei a = Spawn<AIwuguifei>(prefab, 0, 5), b = Spawn<AIwuguifei>(prefab, 5, 5);
		Host.Run(0.5f);
		Assert.Equal(2 * Mathf.Sin(Time.time * 3) + 5, a.transform.position.y, 3);
		// BeCai and BeHit have the same effect here: within 1.7 s both monsters fall below 0, and
		// the stomped one's collider has become a trigger.
		a.BeCai();
		b.BeHit();
		Host.Run(1.7f);
		Assert.True(a.collider.isTrigger && a.transform.position.y < 0 && b.transform.position.y < 0);
		Host.Run(0.2f);
		Assert.True(a == null && b == null);
	}

	[Fact]
	public void LavaHurtsAnEnteringPlayerSpawnsItsEffectAndDiesWhenStomped()
	{
		Levels.Play(new Vector3(0, 1, 0));
		// The lava spawns overlapping the player at x 0, so one Step delivers the trigger entry
		// that kills the player and leaves a splash copy.
		EffectYanJiang l = Spawn<EffectYanJiang>(Lava(), 1, 1.5f);
		Host.Step();
		Assert.True(PrivateStatus.isDead);
		Assert.NotNull(GameObject.Find("splash(Clone)"));
		l.BeCai();
		Assert.True(l.donghua.animation.IsPlaying("GuaiDead"));
		Host.Run(0.7f);
		Assert.True(l == null);
	}

	[Fact]
	public void StompZoneCreditsThePlayerAndStompsTheSoldierOnceInThreeSeconds()
	{
		PrivateStatus ps = Levels.Play(new Vector3(0, 1, 0));
		XiaoBingAI s = Spawn<XiaoBingAI>(Levels.SoldierPrefab(), 5, 0.5f);
		Host.Step();
		for (int i = 0; i < 2; i++)
		{
			// The player is dropped onto the stomp zone above the soldier with zero velocity;
			// moving away again between the two passes ends the contact.
			ps.transform.position = new Vector3(s.transform.position.x, 2.1f, 0);
			ps.rigidbody.velocity = Vector3.zero;
			Host.Step();
			// Score stays at 100 on the second pass, so a repeat stomp within three seconds pays
			// nothing.
			Assert.Equal(100, ps.score);
			Assert.True(s.donghua.animation.IsPlaying("die1"));
			ps.transform.position = new Vector3(0, 1, 0);
			Host.Step();
		}
	}

	[Fact]
	public void FireballMovesSpinsAndGoesAfterContactIceBallFreezesThePlayer()
	{
		PrivateStatus ps = Levels.Play(new Vector3(0, 1, 0));
		FireballProjectile f = Spawn<FireballProjectile>(Fireball(), 10, 3);
		Host.Step(10);
		// After ten frames the fireball must be about 0.8 left of and 1 below its spawn point, and
		// turned 1 degree about z.
		Assert.True(Vector3.Distance(f.transform.position, new Vector3(9.2f, 2, 0)) < 0.05f);
		Assert.Equal(1, f.transform.eulerAngles.z, 2);
		// Waits at most 100 frames for the impact copy; the fireball must then vanish between 1.4
		// and 1.55 s later.
		for (int i = 0; i < 100 && !GameObject.Find("impact(Clone)"); i++) Host.Step();
		Host.Run(1.4f);
		Assert.True(f != null);
		Host.Run(0.15f);
		Assert.True(f == null);

		GameObject ball = Host.Prefab(() => new GameObject("ice ball", typeof(Rigidbody), typeof(BoxCollider), typeof(ballshirenhua)));
		ball.GetComponent<BoxCollider>().size = Vector3.one * 0.5f;
		// One ball lands on the player and one on the ground. The test expects playerStatusId 2
		// and both balls gone after three frames.
		Object onPlayer = Object.Instantiate(ball, ps.transform.position + new Vector3(0, 1.25f, 0), Quaternion.identity);
		Object onGround = Object.Instantiate(ball, new Vector3(5, 0.25f, 0), Quaternion.identity);
		Host.Step(3);
		Assert.Equal(2, PrivateStatus.playerStatusId);
		Assert.True(onPlayer == null && onGround == null);
	}

	[Fact]
	public void SpawnersMakeOneMonsterForAnEnteringPlayerOnlyWhenNoneLivesAndCooledDown()
	{
		PrivateStatus ps = Levels.Play(new Vector3(0, 1, 0));
		GameObject soldier = Levels.SoldierPrefab();
		soldier.GetComponent<XiaoBingAI>().moveSpeed = 0;
		GameObject zone = Levels.Block("EnemyRespawn", new Vector3(10, 0.5f, 0), new Vector3(2, 2, 4), "Untagged", true);
		// The centre offset moves this trigger from x 10 to 5, and the second one from -10 to -5.
		// enter(5) and enter(-5) therefore each reach one spawner, while the rest point at x 0
		// touches neither.
		zone.GetComponent<BoxCollider>().center = new Vector3(-5, 0.5f, 0);
		EnemyRespawn respawn = zone.AddComponent<EnemyRespawn>();
		respawn.ObjectPrefab = new[] { soldier, Wuguifei() };
		respawn.reloadtime = 2;
		zone = Levels.Block("NetworkEnemyRespawn", new Vector3(-10, 0.5f, 0), new Vector3(2, 2, 4), "Untagged", true);
		zone.GetComponent<BoxCollider>().center = new Vector3(5, 0.5f, 0);
		NetworkEnemyRespawn net = zone.AddComponent<NetworkEnemyRespawn>();
		net.enemyPrefab = soldier;
		net.reloadtime = 2;
		Func<float, int> enter = x =>
		{
			ps.transform.position = new Vector3(x, 1, 0);
			Host.Step();
			ps.transform.position = new Vector3(0, 1, 0);
			Host.Step();
			// Counts live monsters by their NetworkMonsterInit, whichever of the prefabs was
			// chosen.
			return Object.FindObjectsOfType(typeof(NetworkMonsterInit)).Length;
		};
		Action kill = () => { Object.Destroy(((Component)Object.FindObjectOfType(typeof(NetworkMonsterInit))).gameObject); Host.Step(); };
		Assert.Equal(1, enter(5));
		Assert.Equal(1, enter(5));
		kill();
		// Right after a kill the plain spawner is still cooling down, so it makes none.
		Assert.Equal(0, enter(5));
		Assert.Equal(1, enter(-5));
		Host.Run(2.1f);
		Assert.Equal(1, enter(-5));
		kill();
		// More than 2 s have passed, so the network spawner replaces the killed monster at once;
		// after the next kill it must wait.
		Assert.Equal(1, enter(-5));
		kill();
		Assert.Equal(0, enter(-5));
		Assert.Equal(1, enter(5));
		Assert.Equal(1, enter(5));
	}
}
