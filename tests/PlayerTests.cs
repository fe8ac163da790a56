/*
 * Drives a spawned player with input fed through Host: axes, buttons, clicks on the on-screen
 * controls and the mouse for the stick. It checks PlayerMovement's mode, speed and facing,
 * PlayerJumping's jump, glide, wall and slam behaviour, and the clips Animation3D plays. An axis
 * or button set through Host stays set until changed, so each phase resets what the previous one
 * held. Waits mostly go through Until, which steps frame by frame up to a limit.
 * KeyboardAndTiltTests puts PlayerKeyboardMover and TiltController each on a bare object, outside
 * any level.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The spawned player's controls (PlayerMovement, PlayerJumping, Animation3D).</summary>
public class PlayerTests
{
	public PlayerTests() { Levels.Reset(); }

	// Off the origin: standing on (0, 0, 0) the ground hit's point is zero, which PlayerJumping takes for no ground.
	static readonly Vector3 Spot = new Vector3(2, 1, 0);

	/// <summary>
	/// Steps until done holds or frames steps have passed, checking before each step, so it returns
	/// true at once if done already holds. The final call decides the result, so a condition met on
	/// the very last step still counts.
	/// </summary>
	static bool Until(Func<bool> done, int frames = 600)
	{
		for (int i = 0; i < frames && !done(); i++) Host.Step();
		return done();
	}

	/// <summary>
	/// The Animation on the player's graphic, where all player clips play.
	/// </summary>
	static Animation Clips(PrivateStatus s) { return s.Pmove.player_graphic_pointer.animation; }

	[Fact]
	public void GroundMoveWalksRunsStopsTurnsAndCrouches()
	{
		PrivateStatus s = Levels.Play(Spot);
		PlayerMovement m = s.Pmove;
		// An axis of 0.3 gives Walking at 5 units/s; a full axis gives Running at 11.
		Host.SetAxis("Horizontal", 0.3f);
		Host.Run(1);
		Assert.Equal(playerStates.Walking, m.current_mode);
		Assert.Equal(5f, s.rigidbody.velocity.x);
		Assert.True(Clips(s).IsPlaying("Walk"));
		Host.SetAxis("Horizontal", 1);
		Host.Run(1);
		Assert.Equal(playerStates.Running, m.current_mode);
		Assert.Equal(11f, s.rigidbody.velocity.x);
		// Reversing at full speed first enters Stopping with the Slide clip while still facing
		// 90°. The graphic turns to 270° only once movement_direction flips to -1.
		Host.SetAxis("Horizontal", -1);
		Host.Step();
		Assert.Equal(playerStates.Stopping, m.current_mode);
		Assert.True(Clips(s).IsPlaying("Slide"));
		Assert.Equal(90f, m.player_graphic_pointer.eulerAngles.y, 3);
		Assert.True(Until(() => m.movement_direction == -1));
		Assert.Equal(270f, m.player_graphic_pointer.eulerAngles.y, 3);
		Host.SetAxis("Horizontal", 0);
		// Letting go brings the player to Idle and a dead stop within 20 frames.
		Assert.True(Until(() => m.current_mode == playerStates.Idle, 20));
		Assert.Equal(0f, s.rigidbody.velocity.x);
		// Holding down plays XiaDun; letting go switches to ZhanQi.
		Host.SetAxis("Vertical", -1);
		Host.Step();
		Assert.True(Clips(s).IsPlaying("XiaDun"));
		Host.SetAxis("Vertical", 0);
		Host.Step();
		Assert.False(Clips(s).IsPlaying("XiaDun"));
		Assert.True(Clips(s).IsPlaying("ZhanQi"));
		// The on-screen stick: the finger's offset from where it went down, over the range.
		m.use_mobile_input = true;
		Joystickss stick = GameObject.Find("stick").GetComponent<Joystickss>();
		Host.Click(stick.gameObject);
		Host.Step();
		// A full-range offset to the right reaches running speed 11, and 0.4 of the range only
		// walks. A full offset to the left turns the velocity negative, and releasing the stick
		// returns to Idle.
		Host.SetMouse(new Vector3(stick.range, 0, 0));
		Host.Run(1.3f);
		Assert.Equal(11f, s.rigidbody.velocity.x);
		Host.SetMouse(new Vector3(stick.range * 0.4f, 0, 0));
		Host.Step();
		Assert.Equal(playerStates.Walking, m.current_mode);
		Host.SetMouse(new Vector3(-stick.range, 0, 0));
		Assert.True(Until(() => s.rigidbody.velocity.x < 0));
		Host.Release(stick.gameObject);
		Assert.True(Until(() => m.current_mode == playerStates.Idle));
		Assert.Equal(0f, s.rigidbody.velocity.x);
		// Leaving the ground while crouching stands the player up too.
		m.use_mobile_input = false;
		Host.SetAxis("Vertical", -1);
		Host.Step();
		// Two steps after the jump button is pressed while crouching, the mode is Jumping and
		// XiaDun has stopped.
		Host.Click(s.Pjump.JoyJump.gameObject);
		Host.Step(2);
		Assert.Equal(playerStates.Jumping, m.current_mode);
		Assert.False(Clips(s).IsPlaying("XiaDun"));
	}

	[Fact]
	public void JumpFallLandAndRearm()
	{
		PrivateStatus s = Levels.Play(Spot);
		PlayerMovement m = s.Pmove;
		PlayerJumping j = s.Pjump;
		GameObject button = j.JoyJump.gameObject;
		// The jump sets vertical speed to jump_strength, to one decimal. The mode then becomes
		// Falling with downward speed, and on landing Idle with jumped back at 0. Unlike the
		// ground slam, this landing makes no effect.
		Host.Click(button);
		Host.Step();
		Assert.Equal(playerStates.Jumping, m.current_mode);
		Assert.True(Clips(s).IsPlaying("Jump"));
		Assert.Equal(j.jump_strength, s.rigidbody.velocity.y, 1);
		Assert.True(Until(() => m.current_mode != playerStates.Jumping));
		Assert.Equal(playerStates.Falling, m.current_mode);
		Assert.True(s.rigidbody.velocity.y < 0);
		Assert.True(Until(() => m.current_mode == playerStates.Idle));
		Assert.Equal(0, j.jumped);
		Assert.Null(GameObject.Find("effect 16(Clone)"));
		// Holding the button after landing keeps myCanJump false; releasing it on the ground
		// re-arms the jump.
		Host.Step(5);
		Assert.False(j.myCanJump);
		Host.Release(button);
		Host.Step();
		Assert.True(j.myCanJump);
		// Let go in the air: no contact yet, so no re-arm.
		Host.Click(button);
		Host.Step();
		Host.Release(button);
		Host.Step(5);
		Assert.False(j.myCanJump);
	}

	[Fact]
	public void MobileJumpAndOneAirJump()
	{
		PrivateStatus s = Levels.Play(Spot);
		PlayerJumping j = s.Pjump;
		s.Pmove.use_mobile_input = true;
		// multi_jumps 1 allows one jump in the air: the second press counts jumped 2, plays
		// MultiJump and resets the rise to jump_strength. A third press adds no lift, so vertical
		// speed keeps dropping.
		j.multi_jumps = 1;
		GameObject button = j.mobile_jump.gameObject;
		Host.Click(button);
		Host.Step();
		Assert.Equal(playerStates.Jumping, s.Pmove.current_mode);
		Assert.Equal(1, j.jumped);
		Host.Release(button);
		Host.Step(20);
		Host.Click(button);
		Host.Step();
		Assert.Equal(2, j.jumped);
		Assert.True(Clips(s).IsPlaying("MultiJump"));
		Assert.Equal(j.jump_strength, s.rigidbody.velocity.y, 1);
		Host.Release(button);
		Host.Step(20);
		float vy = s.rigidbody.velocity.y;
		Host.Click(button);
		Host.Step();
		Assert.True(s.rigidbody.velocity.y < vy);
	}

	/// <summary>
	/// Presses the jump button for exactly one frame.
	/// </summary>
	static void Jump(PrivateStatus s)
	{
		Host.Click(s.Pjump.JoyJump.gameObject);
		Host.Step();
		Host.Release(s.Pjump.JoyJump.gameObject);
	}

	[Fact]
	public void GlideCapsTheFallUntilLetGo()
	{
		PrivateStatus s = Levels.Play(Spot);
		PlayerMovement m = s.Pmove;
		Jump(s);
		Assert.True(Until(() => m.current_mode == playerStates.Falling));
		// Holding Fire3 while falling glides: after half a second the fall speed sits exactly at
		// glide_max_fall_speed. Releasing it lets the fall exceed that speed within 0.2 s.
		Host.SetButton("Fire3", true);
		Host.Step();
		Assert.Equal(playerStates.Gliding, m.current_mode);
		Assert.True(Clips(s).IsPlaying("StartGliding"));
		Host.Run(0.5f);
		Assert.Equal(s.Pjump.glide_max_fall_speed, s.rigidbody.velocity.y);
		Host.SetButton("Fire3", false);
		Host.Step();
		Assert.Equal(playerStates.Falling, m.current_mode);
		Assert.True(Clips(s).IsPlaying("StopGliding"));
		Host.Run(0.2f);
		Assert.True(s.rigidbody.velocity.y < s.Pjump.glide_max_fall_speed);
	}

	[Fact]
	public void WallSlideAndWallJumpOffTheLeftWall()
	{
		// Spawned near the left wall at x -17 and pressing left, the jump carries the player onto
		// the wall within 120 frames.
		PrivateStatus s = Levels.Play(new Vector3(-17, 1, 0));
		PlayerMovement m = s.Pmove;
		Host.SetAxis("Horizontal", -1);
		Host.Step();
		Jump(s);
		Assert.True(Until(() => m.current_mode == playerStates.WallSlide, 120));
		Assert.True(Clips(s).IsPlaying("WallSlide"));
		Host.Step(5);
		// Sliding pins the fall at wall_slide_speed and the sideways speed at 0.
		Assert.Equal(-s.Pjump.wall_slide_speed, s.rigidbody.velocity.y);
		Assert.Equal(0f, s.rigidbody.velocity.x);
		float x = s.transform.position.x;
		// Jumping off the wall plays Walljump with upward speed 10. It sets movement_direction 1
		// and current_speed 7, faces 90° and moves the player right, away from the wall.
		Host.Click(s.Pjump.JoyJump.gameObject);
		Host.Step();
		Assert.Equal(playerStates.Jumping, m.current_mode);
		Assert.True(Clips(s).IsPlaying("Walljump"));
		Assert.Equal(10f, s.rigidbody.velocity.y);
		Assert.Equal(1, m.movement_direction);
		Assert.Equal(7f, m.current_speed);
		Assert.Equal(90f, m.player_graphic_pointer.eulerAngles.y, 3);
		Assert.True(s.transform.position.x > x);
	}

	[Fact]
	public void GroundSlamFallsHardAndSplashesOnLanding()
	{
		PrivateStatus s = Levels.Play(Spot);
		Jump(s);
		Host.Step(10);
		// The attack button in the air slams down at jump_strength with Fall1; the splash effect
		// appears only once the player lands.
		Host.Click(s.Pjump.AttackJoystick.gameObject);
		Host.Step();
		Assert.Equal(-s.Pjump.jump_strength, s.rigidbody.velocity.y);
		Assert.True(Clips(s).IsPlaying("Fall1"));
		Assert.Null(GameObject.Find("effect 16(Clone)"));
		Assert.True(Until(() => s.Pmove.current_mode == playerStates.Idle));
		Assert.NotNull(GameObject.Find("effect 16(Clone)"));
	}

	[Fact]
	public void LandingOnASoldierHitsItAndBounces()
	{
		// Spawned above the soldier and 0.3 to one side, so the fall lands on it.
		PrivateStatus s = Levels.Play(new Vector3(2, 3, 0));
		GameObject prefab = Levels.SoldierPrefab();
		// Without its stomp zone (EnemyDamage) only the landing's own check meets it.
		prefab.transform.Find("stomp zone").collider.enabled = false;
		GameObject soldier = (GameObject)Network.Instantiate(prefab, new Vector3(2.3f, 0.5f, 0), Quaternion.identity, 0);
		XiaoBingAI ai = soldier.GetComponent<XiaoBingAI>();
		// The landing kills it within 60 frames, plays die2 and bounces the player up at 5.
		Assert.True(Until(() => ai.die, 60));
		Assert.Equal(5f, s.rigidbody.velocity.y);
		Assert.True(ai.donghua.animation.IsPlaying("die2"));
	}

	[Fact]
	public void StandingOnAPlatformRidesIt()
	{
		PrivateStatus s = Levels.Play(new Vector3(5, 3.5f, 0));
		// A block tagged platform under the player: landing parents the player to it, and jumping
		// unparents the player within 10 frames.
		GameObject platform = Levels.Block("platform", new Vector3(5, 2, 0), new Vector3(4, 1, 4), "platform");
		Assert.True(Until(() => s.transform.parent != null, 60));
		Assert.Same(platform.transform, s.transform.parent);
		Jump(s);
		Assert.True(Until(() => s.transform.parent == null, 10));
	}

	[Fact]
	public void Animation3DClipsLayersChainsAndSounds()
	{
		PrivateStatus s = Levels.Play(Spot);
		Animation3D a3 = s.ani3D;
		Animation clips = Clips(s);
		// play_after chains ZhanQi into Walk, and Walk's clipname is remapped to Run. So the chain
		// plays Run and never the Walk clip, while the walk sound loops.
		a3.animations[a3.return_ani_ID("ZhanQi")].play_after = "Walk";
		a3.animations[a3.return_ani_ID("Walk")].clipname = "Run";
		a3.play_animation("ZhanQi");
		Assert.True(clips.IsPlaying("ZhanQi"));
		Host.Run(1.1f);
		Assert.True(clips.IsPlaying("Run"));
		Assert.False(clips.IsPlaying("Walk"));
		Assert.True(s.audio.loop && s.audio.isPlaying);
		Assert.Same(a3.audioWalk, s.audio.clip);
		// Idle followed by Stop silences the sound; playing Walk again restarts it.
		a3.play_animation("Idle");
		s.audio.Stop();
		a3.play_animation("Walk");
		Assert.True(s.audio.isPlaying);
		// Fall1 plays on layer 3 and keeps playing. Idle drops it to layer -5 with WrapMode.Once,
		// and it ends on the next frame.
		a3.play_animation("Fall1");
		Assert.Equal(3, clips["Fall1"].layer);
		Host.Run(1.5f);
		Assert.True(clips.IsPlaying("Fall1"));
		a3.play_animation("Idle");
		Assert.Equal(-5, clips["Fall1"].layer);
		Assert.Equal(WrapMode.Once, clips["Fall1"].wrapMode);
		Host.Step();
		Assert.False(clips.IsPlaying("Fall1"));
		// Playing Jump clears myCanJump.
		Assert.True(s.Pjump.myCanJump);
		a3.play_animation("Jump");
		Assert.False(s.Pjump.myCanJump);
	}
}

/// <summary>The test mover and the tilt, each on a plain object.</summary>
public class KeyboardAndTiltTests
{
	public KeyboardAndTiltTests() { Levels.Reset(); }

	[Fact]
	public void KeyboardMoverWalksWithDAndAAndJumps()
	{
		GameObject go = new GameObject("mover");
		// Gravity is off, so only the mover's own motion changes the position.
		go.AddComponent<Rigidbody>().useGravity = false;
		go.AddComponent<PlayerKeyboardMover>();
		Host.SetKey(KeyCode.D, true);
		Host.Run(1);
		float x = go.transform.position.x;
		// D alone moves the object about 5 units in one second.
		Assert.InRange(x, 4.8f, 5f);
		// With A added while D is still held, the mover goes about 5 further right. A alone then
		// brings it back about 5, to within 0.1 of x.
		Host.SetKey(KeyCode.A, true);
		Host.Run(1);
		Assert.InRange(go.transform.position.x, x + 4.9f, x + 5.1f);
		Host.SetKey(KeyCode.D, false);
		Host.Run(1);
		Assert.InRange(go.transform.position.x, x - 0.1f, x + 0.1f);
		// Jump sets the velocity to exactly (0, 11, 0), so the walking does not show in the body's
		// velocity.
		Host.SetButton("Jump", true);
		Host.Step(2);
		Assert.Equal(new Vector3(0, 11, 0), go.rigidbody.velocity);
	}

	[Fact]
	public void TiltLeansTowardsTheAxes()
	{
		GameObject go = new GameObject("tilt");
		go.AddComponent<TiltController>();
		Host.SetAxis("Horizontal", 1);
		Host.SetAxis("Vertical", 1);
		// The lean is gradual: after two frames the x angle is between 0.1° and 1°. After 5 s it
		// settles at 8° on x and at 357.6° on z, which is -2.4° wrapped into 0–360.
		Host.Step(2);
		Assert.InRange(go.transform.eulerAngles.x, 0.1f, 1f);
		Host.Run(5);
		Assert.Equal(8f, go.transform.eulerAngles.x, 1);
		Assert.Equal(357.6f, go.transform.eulerAngles.z, 1);
	}
}
