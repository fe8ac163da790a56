/*
 * Runs a player's airborne movement each frame: jumps and multi-jumps, wall slides and wall jumps,
 * gliding, steering in the air, ground checks, platform parenting and a downward slam. Update
 * reads input through the return_real_* helpers, which use either buttons and Joysticks or mobile
 * joysticks depending on playerMovement.use_mobile_input. It then changes playerMovement's
 * current_mode, current_speed and movement_direction and writes rigidbody velocity directly. The
 * collision callbacks set wall flags, steering-block timers and wall-jump windows, and a later
 * Update reads them. Update relies on the references that Start caches, and landing resets the
 * jump counter.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerJumping : MonoBehaviour
{
	public string jump_button_name;
	public float air_control;
	public bool rotate_in_air;
	public float jump_strength;
	public float max_jump_speed;
	public int multi_jumps;
	/// <summary>
	/// Jump stage: 0 on the ground, 1 after a first jump or after leaving the ground, and 2 after
	/// any further jump. isJumped tests for exactly 1.
	/// </summary>
	public int jumped;
	/// <summary>
	/// Applied every Update while airborne and not gliding. The default of -up adds a steady extra
	/// downward pull.
	/// </summary>
	public Vector3 jump_force;
	public PlayerMovement playerMovement;
	public object animation_component;
	public bool wall_left;
	public bool wall_right;
	public Vector3 last_velocity;
	/// <summary>
	/// Passed as the layer mask to every raycast, so it selects the layers the rays can hit.
	/// </summary>
	public LayerMask ignore_layer;
	public bool can_glide;
	public float glide_air_control;
	public float glide_max_speed;
	public Vector3 glide_force;
	public string glide_button_name;
	public float glide_max_fall_speed;
	public bool can_walljump;
	public float min_speed_for_walljump;
	public float walljump_speed;
	public float walljump_up_power;
	public bool walljump_reset_multijump;
	/// <summary>
	/// Length in seconds of the wall-jump window that a wall contact opens.
	/// </summary>
	public float time_for_walljump;
	/// <summary>
	/// Seconds left in which a jump counts as a wall jump off a left or right wall. Update counts
	/// it down and never lets it go below 0.
	/// </summary>
	private float walljump_left;
	private float walljump_right;
	public bool can_wallslide;
	public float wall_slide_speed;
	public float jumpattack_damage;
	private float jumpattack_bounce;
	public string animation_jump;
	public string animation_fall;
	public string animation_multijump;
	public string animation_gliding;
	public string animation_stopgliding;
	public string animation_walljump;
	public string animation_wallSlide;
	public Joystick mobile_jump;
	public Joystick mobile_glide;
	/// <summary>
	/// Reloaded from CanJixuJumpTime on every jump, then counted down while isJumped is true.
	/// </summary>
	public float jixuJumpTime;
	public float CanJixuJumpTime;
	public float jixuJump_force;
	private bool CanJixu;
	private EffectGamepool effectPool;
	public Transform shuihuaPoint;
	public Transform Protagonist;
	public PrivateStatus PrivateStatusRef;
	public AudioClip shuidiAudio;
	/// <summary>
	/// Gates the button path of return_real_jump. Update sets it back to true once the jump
	/// Joystick is released and jumpControl has been set by a collision.
	/// </summary>
	public bool myCanJump = true;
	private CapsuleCollider mycollider;
	public RaycastHit raycast_down;
	/// <summary>
	/// Vertical velocity recorded while Falling; the fall clamp compares against it.
	/// </summary>
	private float min_falling_speed;
	/// <summary>
	/// Seconds during which air steering toward that side is ignored. A side contact sets it to
	/// 0.2.
	/// </summary>
	private float block_left;
	private float block_right;
	private bool force_to_jump;
	/// <summary>
	/// Recomputed each Update as half the collider height plus 0.1. A ground hit closer than this
	/// counts as standing.
	/// </summary>
	public float to_bottom;
	/// <summary>
	/// Sets defaults when the component is created. Serialized inspector values replace them.
	/// </summary>
	public PlayerJumping()
	{
		jump_button_name = "Fire1";
		air_control = 7;
		jump_strength = 12.5f;
		max_jump_speed = 7;
		jump_force = -Vector3.up;
		ignore_layer = -5;
		can_glide = true;
		glide_air_control = 3;
		glide_max_speed = 5;
		glide_force = Vector3.up;
		glide_button_name = "Fire3";
		glide_max_fall_speed = -3;
		can_walljump = true;
		min_speed_for_walljump = 5;
		walljump_speed = 8;
		walljump_up_power = 8;
		walljump_reset_multijump = true;
		time_for_walljump = 0.2f;
		can_wallslide = true;
		wall_slide_speed = 3;
		jumpattack_damage = 25;
		jumpattack_bounce = 5;
		animation_jump = "Jump";
		animation_fall = "Fall";
		animation_multijump = "MultiJump";
		animation_gliding = "StartGliding";
		animation_stopgliding = "StopGliding";
		animation_walljump = "Walljump";
		animation_wallSlide = "WallSlide";
		jixuJump_force = 7;
	}

	/// <summary>
	/// On the button path GetButtonDown is true only on the frame the glide button goes down.
	/// Otherwise the mobile glide joystick decides.
	/// </summary>
	public virtual bool return_real_glide()
	{
		return !playerMovement.use_mobile_input ? Input.GetButtonDown(glide_button_name) : mobile_glide.IsFingerFrameDown();
	}

	public virtual bool return_real_glide_up()
	{
		return !playerMovement.use_mobile_input ? Input.GetButtonUp(glide_button_name) : mobile_glide.IsFingerFrameUp();
	}

	/// <summary>
	/// The button path also requires myCanJump, so a jump held through can't retrigger until
	/// myCanJump is restored at the end of Update.
	/// </summary>
	public virtual bool return_real_jump()
	{
		return !playerMovement.use_mobile_input ? myCanJump && JoyJump.IsFingerDown() : mobile_jump.IsFingerFrameDown();
	}

	public virtual void Start()
	{
		effectPool = (EffectGamepool)FindObjectOfType(typeof(EffectGamepool));
		playerMovement = (PlayerMovement)GetComponent(typeof(PlayerMovement));
		if (GetComponent(typeof(Animation2D))) animation_component = (Animation2D)GetComponent(typeof(Animation2D));
		if (GetComponent(typeof(Animation3D))) animation_component = (Animation3D)GetComponent(typeof(Animation3D));
		mycollider = (CapsuleCollider)GetComponent(typeof(CapsuleCollider));
	}

	/// <summary>
	/// Faces the graphic toward direction and clears jumped, so the next jump counts as a first
	/// jump from the ground. With direction 1 the y angle is 90, and with -1 it is -90.
	/// </summary>
	public virtual void jump_now(int direction)
	{
		force_to_jump = true;
		Vector3 rotation = playerMovement.player_graphic_pointer.eulerAngles;
		rotation.y = 90 * direction;
		playerMovement.player_graphic_pointer.eulerAngles = rotation;
		jumped = 0;
	}

	public virtual void Update()
	{
		// These early returns skip all of Update, including the timer countdowns, so wall-jump
		// windows and block timers hold their values while any of them applies.
		if (PrivateStatus.isDead)
		{
			return;
		}
		if (PrivateStatusRef.isYun)
		{
			return;
		}
		bool attackPressed = AttackJoystick.IsFingerDown();
		if (!playerMovement.player_can_move)
		{
			return;
		}
		if (playerMovement.current_mode == playerStates.Climbing || playerMovement.current_mode == playerStates.Hit)
		{
			return;
		}

		// For example, a collider 2 high gives 1.1.
		to_bottom = mycollider.bounds.size.y / 2 + 0.1f;
		bool gliding = false;
		walljump_left = Mathf.Max(0f, walljump_left - Time.deltaTime);
		walljump_right = Mathf.Max(0f, walljump_right - Time.deltaTime);
		block_left = Mathf.Max(0f, block_left - Time.deltaTime);
		block_right = Mathf.Max(0f, block_right - Time.deltaTime);
		Vector3 rayCastDirection;
		RaycastHit hit;
		// An open right-wall window plus a jump press while airborne or sliding pushes off to the
		// left: a 0.1 nudge away, vertical speed 10 and horizontal speed 7. Both windows close,
		// and the return skips the ground check for this frame.
		if (walljump_right > 0)
		{
			Debug.Log("wall right" + return_real_jump() + " === " + myCanJump);
			if (return_real_jump())
			{
				if (playerMovement.current_mode == playerStates.Falling || playerMovement.current_mode == playerStates.Jumping || playerMovement.current_mode == playerStates.WallSlide)
				{
					effectPool.StartCoroutine_Auto(effectPool.SpawnEffect(5, transform));
					playerMovement.play_animation("Jump");
					Vector3 position = transform.position;
					position.x = transform.position.x - 0.1f;
					transform.position = position;
					Vector3 velocity = rigidbody.velocity;
					velocity.y = 10;
					rigidbody.velocity = velocity;
					playerMovement.current_speed = 7;
					playerMovement.movement_direction = -1;
					walljump_right = 0;
					walljump_left = 0;
					Vector3 rotation = playerMovement.player_graphic_pointer.eulerAngles;
					rotation.y = 90 * playerMovement.movement_direction;
					playerMovement.player_graphic_pointer.eulerAngles = rotation;
					// Resetting to 1 rather than 0 keeps the first-jump stage, so a further
					// mid-air jump is allowed again when multi_jumps is at least 1.
					if (walljump_reset_multijump)
					{
						jumped = 1;
					}
					playerMovement.current_mode = playerStates.Jumping;
					playerMovement.play_animation(animation_walljump);
					return;
				}
			}
			// Holding the stick toward the wall (x above 0.1) while its window is open starts a
			// wall slide.
			if (can_wallslide)
			{
				if (playerMovement.return_real_axis().x > 0.1f && playerMovement.current_mode != playerStates.WallSlide)
				{
					print("this 6");
					playerMovement.current_mode = playerStates.WallSlide;
					playerMovement.play_animation(animation_wallSlide);
				}
			}
		}
		if (walljump_left > 0)
		{
			if (return_real_jump())
			{
				if (playerMovement.current_mode == playerStates.Falling || playerMovement.current_mode == playerStates.Jumping || playerMovement.current_mode == playerStates.WallSlide)
				{
					effectPool.StartCoroutine_Auto(effectPool.SpawnEffect(5, transform));
					playerMovement.play_animation("Jump");
					Vector3 position = transform.position;
					position.x = transform.position.x + 0.1f;
					transform.position = position;
					Vector3 velocity = rigidbody.velocity;
					velocity.y = 10;
					rigidbody.velocity = velocity;
					playerMovement.current_speed = 7;
					playerMovement.movement_direction = 1;
					walljump_left = 0;
					walljump_right = 0;
					Vector3 rotation = playerMovement.player_graphic_pointer.eulerAngles;
					rotation.y = 90 * playerMovement.movement_direction;
					playerMovement.player_graphic_pointer.eulerAngles = rotation;
					if (walljump_reset_multijump)
					{
						jumped = 1;
					}
					playerMovement.current_mode = playerStates.Jumping;
					playerMovement.play_animation(animation_walljump);
					return;
				}
			}
			if (can_wallslide)
			{
				if (playerMovement.return_real_axis().x < -0.1f && playerMovement.current_mode != playerStates.WallSlide)
				{
					print("this 7");
					playerMovement.current_mode = playerStates.WallSlide;
					playerMovement.play_animation(animation_wallSlide);
				}
			}
		}
		// Each frame of a slide stops sideways motion and keeps the window for the facing side at
		// 1, so a wall jump stays possible for the whole slide.
		if (playerMovement.current_mode == playerStates.WallSlide)
		{
			rayCastDirection = new Vector3();
			hit = new RaycastHit();
			Vector3 slideVelocity = rigidbody.velocity;
			slideVelocity.x = 0;
			rigidbody.velocity = slideVelocity;
			if (playerMovement.movement_direction == 1)
			{
				rayCastDirection = Vector3.right;
				walljump_right = 1;
			}
			if (playerMovement.movement_direction == -1)
			{
				rayCastDirection = -Vector3.right;
				walljump_left = 1;
			}
			// Casts sideways out to the collider's half-width plus 1. A wall farther than
			// half-width plus 0.1, or no wall at all, ends the slide as a fall. Otherwise the
			// slide drops at a fixed speed, for example y = -3 with wall_slide_speed 3.
			if (Physics.Raycast(transform.position, rayCastDirection, out hit, mycollider.bounds.extents.x + 1, ignore_layer))
			{
				if (Vector3.Distance(transform.position, hit.point) > mycollider.bounds.extents.x + 0.1f)
				{
					playerMovement.current_mode = playerStates.Falling;
					if (PrivateStatusRef.isWudi)
					{
						playerMovement.play_animation("daFall");
					}
					else
					{
						playerMovement.play_animation(animation_fall);
					}
					walljump_left = 0;
					walljump_right = 0;
				}
				else
				{
					Vector3 wallVelocity = rigidbody.velocity;
					wallVelocity.y = wall_slide_speed * -1;
					rigidbody.velocity = wallVelocity;
					playerMovement.current_speed = 0;
				}
				Debug.DrawLine(transform.position, hit.point, Color.red);
			}
			else
			{
				playerMovement.current_mode = playerStates.Falling;
				if (PrivateStatusRef.isWudi)
				{
					playerMovement.play_animation("daFall");
				}
				else
				{
					playerMovement.play_animation(animation_fall);
				}
				walljump_left = 0;
				walljump_right = 0;
			}
			// && binds tighter than ||, so each clause pairs the stick with one facing. Letting
			// the stick drop below 0.5 toward the wall ends the slide.
			if (playerMovement.return_real_axis().x < 0.5f && playerMovement.movement_direction == 1 || playerMovement.return_real_axis().x > -0.5f && playerMovement.movement_direction == -1)
			{
				playerMovement.current_mode = playerStates.Falling;
				if (PrivateStatusRef.isWudi)
				{
					playerMovement.play_animation("daFall");
				}
				else
				{
					playerMovement.play_animation(animation_fall);
				}
				walljump_left = 0;
				walljump_right = 0;
			}
		}
		else
		{
			// Outside a slide both windows close here. A window opened by a collision is therefore
			// only usable by the wall-jump checks above, which run earlier in Update.
			walljump_right = 0;
			walljump_left = 0;
			// A jump press is ignored while attack is held, because that combination drives the
			// slam at the end of Update.
			if (!attackPressed && return_real_jump())
			{
				// On the ground any press jumps. In the air the press needs jumped <= multi_jumps.
				// With multi_jumps 1, a first jump (jumped 1) allows one more jump, which sets
				// jumped to 2, and 2 <= 1 then blocks further jumps.
				if (playerMovement.current_mode != playerStates.Jumping && playerMovement.current_mode != playerStates.Falling || jumped <= multi_jumps)
				{
					if (playerMovement.current_mode != playerStates.Gliding)
					{
						jixuJumpTime = CanJixuJumpTime;
						min_falling_speed = 0;
						// Only a press from the ground with jumped 0 gives stage 1. A press while
						// falling, or any later press, jumps straight to stage 2 and plays the
						// multi-jump animation.
						if (jumped == 0 && playerMovement.current_mode != playerStates.Falling)
						{
							jumped++;
						}
						else
						{
							jumped = 2;
						}
						if (jumped == 1)
						{
							if (PrivateStatusRef.isWudi)
							{
								playerMovement.play_animation("daJump");
							}
							else
							{
								playerMovement.play_animation(animation_jump);
							}
						}
						else
						{
							playerMovement.play_animation(animation_multijump);
						}
						// Vertical speed is set, not added, so every jump starts with the same
						// upward speed however fast the player was falling.
						Vector3 jumpVelocity = rigidbody.velocity;
						jumpVelocity.y = jump_strength;
						rigidbody.velocity = jumpVelocity;
						// Jumping out of Stopping cancels horizontal momentum.
						if (playerMovement.current_mode == playerStates.Stopping)
						{
							print("????");
							Vector3 stopVelocity = rigidbody.velocity;
							stopVelocity.x = 0;
							rigidbody.velocity = stopVelocity;
							playerMovement.current_speed = 0;
						}
						playerMovement.current_mode = playerStates.Jumping;
					}
				}
			}
			// Gliding can only start from Jumping or Falling. Releasing the glide input returns to
			// Falling.
			if (return_real_glide())
			{
				if (playerMovement.current_mode == playerStates.Jumping || playerMovement.current_mode == playerStates.Falling)
				{
					if (playerMovement.current_mode != playerStates.Gliding && can_glide)
					{
						playerMovement.current_mode = playerStates.Gliding;
						playerMovement.play_animation(animation_gliding);
					}
				}
			}
			if (return_real_glide_up() && playerMovement.current_mode == playerStates.Gliding)
			{
				playerMovement.current_mode = playerStates.Falling;
				playerMovement.play_animation(animation_stopgliding);
			}
			if (playerMovement.current_mode == playerStates.Gliding)
			{
				gliding = true;
			}
			// Once upward motion ends, a Jumping player gets an extra -8 of vertical speed once
			// and switches to Falling. For example, -0.2 becomes -8.2. Landing below only accepts
			// Falling, Gliding or WallSlide, so this switch is what lets a jump land.
			if (rigidbody.velocity.y < 0 && playerMovement.current_mode == playerStates.Jumping)
			{
				Vector3 fallVelocity = rigidbody.velocity;
				fallVelocity.y = rigidbody.velocity.y - 8;
				rigidbody.velocity = fallVelocity;
				if (PrivateStatusRef.isWudi)
				{
					playerMovement.play_animation("daFall");
				}
				else
				{
					playerMovement.play_animation(animation_fall);
				}
				playerMovement.current_mode = playerStates.Falling;
			}
			if (playerMovement.current_mode == playerStates.Jumping || playerMovement.current_mode == playerStates.Falling || playerMovement.current_mode == playerStates.Gliding)
			{
				// Leaving the ground without jumping still moves the counter to stage 1.
				if (jumped == 0)
				{
					jumped = 1;
				}
				if (playerMovement.current_mode == playerStates.Falling)
				{
					min_falling_speed = rigidbody.velocity.y;
				}
				if (!gliding)
				{
					rigidbody.AddForce(jump_force, ForceMode.Force);
				}
				else
				{
					rigidbody.AddForce(glide_force, ForceMode.Force);
				}
				// Touching a wall on the side being moved toward zeroes speed, so the player isn't
				// pushed into it.
				if (wall_left && playerMovement.movement_direction == -1)
				{
					playerMovement.current_speed = 0;
				}
				if (wall_right && playerMovement.movement_direction == 1)
				{
					playerMovement.current_speed = 0;
				}
				// Pushing against the current direction first slows the player. Because speed is
				// clamped at 0 below, it reaches 0, and on a later frame the direction flips and
				// speed builds up the other way. For example, speed 0.05 minus 7*0.02 clamps to 0.
				if (playerMovement.movex < -0.2f && block_left == 0)
				{
					if (playerMovement.movement_direction == 1)
					{
						if (playerMovement.current_speed == 0)
						{
							playerMovement.movement_direction = -1;
						}
						if (!gliding)
						{
							playerMovement.current_speed -= air_control * Time.deltaTime;
						}
						else
						{
							playerMovement.current_speed -= glide_air_control * Time.deltaTime;
						}
					}
					else if (!gliding)
					{
						playerMovement.current_speed += air_control * Time.deltaTime;
					}
					else
					{
						playerMovement.current_speed += glide_air_control * Time.deltaTime;
					}
				}
				if (playerMovement.movex > 0.2f && block_right == 0)
				{
					if (playerMovement.movement_direction == -1)
					{
						if (playerMovement.current_speed == 0)
						{
							playerMovement.movement_direction = 1;
						}
						if (!gliding)
						{
							playerMovement.current_speed -= air_control * Time.deltaTime;
						}
						else
						{
							playerMovement.current_speed -= glide_air_control * Time.deltaTime;
						}
					}
					else if (!gliding)
					{
						playerMovement.current_speed += air_control * Time.deltaTime;
					}
					else
					{
						playerMovement.current_speed += glide_air_control * Time.deltaTime;
					}
				}
				if (!gliding)
				{
					// The air speed cap is 7 by default, and 5 while gliding.
					playerMovement.current_speed = Mathf.Clamp(playerMovement.current_speed, 0, max_jump_speed);
				}
				else
				{
					playerMovement.current_speed = Mathf.Clamp(playerMovement.current_speed, 0, glide_max_speed);
				}
				Vector3 airVelocity = rigidbody.velocity;
				// Horizontal velocity comes entirely from current_speed and movement_direction
				// here, replacing whatever the physics step left.
				airVelocity.x = playerMovement.current_speed * playerMovement.movement_direction;
				rigidbody.velocity = airVelocity;
				if (!gliding && playerMovement.current_mode == playerStates.Falling)
				{
					Vector3 clampedVelocity = rigidbody.velocity;
					clampedVelocity.y = Mathf.Min(min_falling_speed, rigidbody.velocity.y);
					rigidbody.velocity = clampedVelocity;
				}
				if (gliding)
				{
					Vector3 glideVelocity = rigidbody.velocity;
					// Gliding limits the fall rate. With the default -3, a y of -6 becomes -3.
					glideVelocity.y = Mathf.Max(rigidbody.velocity.y, glide_max_fall_speed);
					rigidbody.velocity = glideVelocity;
				}
				if (rotate_in_air)
				{
					if (playerMovement.return_real_axis().x != 0)
					{
						Vector3 airRotation = playerMovement.player_graphic_pointer.eulerAngles;
						// Guarded by the zero test because Mathf.Sign returns 1 for 0.
						airRotation.y = 90 * Mathf.Sign(playerMovement.return_real_axis().x);
						playerMovement.player_graphic_pointer.eulerAngles = airRotation;
					}
				}
			}
		}


		// A zero point is treated as "not standing" by the check below.
		raycast_down.point = Vector3.zero;
		// Probes up to 10 units straight down. A miss is handled by the else branch, which
		// unparents the player and makes it fall.
		if (Physics.Raycast(transform.position, Vector3.up * -1, out raycast_down, 10, ignore_layer))
		{
			Debug.DrawLine(transform.position, raycast_down.point, Color.yellow);
			float distance_to_bottom = Vector3.Distance(raycast_down.point, transform.position);
			if (distance_to_bottom > to_bottom || raycast_down.point == Vector3.zero)
			{
				// Walking off an edge turns a grounded mode into Falling, but only while colider's
				// height is exactly 2.
				if (playerMovement.current_mode != playerStates.Jumping && playerMovement.current_mode != playerStates.Falling && (playerMovement.current_mode != playerStates.Gliding && playerMovement.current_mode != playerStates.WallSlide) && colider.height == 2)
				{
					if (PrivateStatusRef.isWudi)
					{
						playerMovement.play_animation("daFall");
					}
					else
					{
						playerMovement.play_animation(animation_fall);
					}
					playerMovement.current_mode = playerStates.Falling;
				}
			}
			if (Vector3.Distance(raycast_down.point, transform.position) < to_bottom)
			{
				if (playerMovement.current_mode == playerStates.Falling || playerMovement.current_mode == playerStates.Gliding || playerMovement.current_mode == playerStates.WallSlide)
				{
					// "Fall1" is the slam animation started below, so a slam landing spawns an
					// effect and plays a sound when MenuUIControl.isSound is set.
					if (Protagonist.animation.IsPlaying("Fall1"))
					{
						effectPool.StartCoroutine_Auto(effectPool.SpawnEffect(16, transform));
						if (MenuUIControl.isSound)
						{
							audio.PlayOneShot(shuidiAudio);
						}
						print("chu shui di");
					}
					playerMovement.play_animation(playerMovement.animation_idle);
					playerMovement.current_mode = playerStates.Idle;
					jumped = 0;
					min_falling_speed = 0;
					walljump_right = 0;
					walljump_left = 0;
					if (playerMovement.current_mode == playerStates.Falling)
					{
						playerMovement.current_speed = 0;
					}
				}
			}
			// Standing on a "platform"-tagged object parents the player to it, so the player moves
			// with it. Leaving the ground unparents the player.
			if (Vector3.Distance(raycast_down.point, transform.position) < to_bottom && raycast_down.transform.tag == "platform")
			{
				transform.parent = raycast_down.transform;
			}
			if (Vector3.Distance(raycast_down.point, transform.position) > to_bottom && transform.parent != null)
			{
				transform.parent = null;
			}
			// Landing on an "Enemy" within to_bottom + 0.5 sends it BeHit and bounces up at
			// jumpattack_bounce (5). This repeats every Update while the condition holds.
			if (raycast_down.transform.tag == "Enemy" && distance_to_bottom < to_bottom + 0.5f)
			{
				raycast_down.transform.SendMessage("BeHit");
				Vector3 bounceVelocity = rigidbody.velocity;
				bounceVelocity.y = jumpattack_bounce;
				rigidbody.velocity = bounceVelocity;
			}
		}
		else
		{
			if (transform.parent != null)
			{
				transform.parent = null;
			}
			if (playerMovement.current_mode != playerStates.Jumping && playerMovement.current_mode != playerStates.Falling && playerMovement.current_mode != playerStates.Gliding && playerMovement.current_mode != playerStates.WallSlide)
			{
				if (PrivateStatusRef.isWudi)
				{
					playerMovement.play_animation("daFall");
				}
				else
				{
					playerMovement.play_animation(animation_fall);
				}
				playerMovement.current_mode = playerStates.Falling;
			}
		}
		if (!JoyJump.IsFingerDown())
		{
			CanJixu = false;
		}
		// The timer only runs at jump stage 1 and while PrivateStatus.playerStatusId is not 2.
		bool jumpTimerRunning = isJumped() && jixuJumpTime > 0;
		if (jumpTimerRunning && PrivateStatus.playerStatusId != 2)
		{
			jixuJumpTime -= Time.deltaTime;
		}
		// Attack during stage 1 drives the player down at -jump_strength (-12.5 by default) and
		// plays "Fall1", which the landing branch above detects.
		bool slamDown = isJumped() && attackPressed;
		if (slamDown)
		{
			if (CanJixu)
			{
				CanJixu = false;
			}
			playerMovement.play_animation("Fall1");
			Vector3 slamVelocity = rigidbody.velocity;
			slamVelocity.y = -jump_strength;
			rigidbody.velocity = slamVelocity;
		}
		if (!JoyJump.IsFingerDown() && jumpControl)
		{
			myCanJump = true;
		}
	}

	public virtual bool isJumped()
	{
		return jumped == 1;
	}

	/// <summary>
	/// jumpControl is set before the guards, so any collision allows myCanJump to be restored.
	/// </summary>
	public virtual void OnCollisionEnter(Collision collisionInfo)
	{
		jumpControl = true;

		if (PrivateStatus.isDead)
		{
			return;
		}
		if (!playerMovement.player_can_move)
		{
			return;
		}
		if (playerMovement.current_mode == playerStates.Jumping || playerMovement.current_mode == playerStates.Falling || playerMovement.current_mode == playerStates.Gliding || playerMovement.current_mode == playerStates.WallSlide)
		{
			wall_left = false;
			wall_right = false;
			// Each contact is converted to local space. x below -0.2 means a left-side contact,
			// and above 0.2 a right-side contact.
			ContactPoint[] contacts = collisionInfo.contacts;
			for (int i = 0; i < contacts.Length; i++)
			{
				if (GetComponent(typeof(CapsuleCollider)))
				{
					if (transform.InverseTransformPoint(contacts[i].point).x < -0.2f)
					{
						// The wall-jump window opens only when the graphic faces that wall. The
						// spawned effect is limited to once per 0.5 s through stime.
						if (playerMovement.player_graphic_pointer.eulerAngles.y == 270.0f)
						{
							walljump_left = time_for_walljump;
							if (Time.time > stime)
							{
								stime = Time.time + 0.5f;
								effectPool.StartCoroutine_Auto(effectPool.SpawnEffect(4, shuihuaPoint));

							}
						}
						// Every side contact blocks steering toward that side for 0.2 s and nudges
						// the player 0.005 away. Vertical speed is restored from
						// playerMovement.last_velocity, so the impact doesn't cancel a rise or
						// fall.
						block_left = 0.2f;
						wall_left = true;
						Vector3 position = transform.position;
						position.x = transform.position.x + 0.005f;
						transform.position = position;
						Vector3 velocity = rigidbody.velocity;
						velocity.y = playerMovement.last_velocity.y;
						rigidbody.velocity = velocity;
					}
					if (transform.InverseTransformPoint(contacts[i].point).x > 0.2f)
					{
						if (playerMovement.player_graphic_pointer.eulerAngles.y == 90.00001f)
						{
							walljump_right = time_for_walljump;
							if (Time.time > stime)
							{
								stime = Time.time + 0.5f;
								effectPool.StartCoroutine_Auto(effectPool.SpawnEffect(4, shuihuaPoint));

							}
						}
						block_right = 0.2f;
						wall_right = true;
						Vector3 position = transform.position;
						position.x = transform.position.x - 0.005f;
						transform.position = position;
						Vector3 velocity = rigidbody.velocity;
						velocity.y = playerMovement.last_velocity.y;
						rigidbody.velocity = velocity;
					}
				}
			}
		}
	}

	/// <summary>
	/// Recomputes the wall flags for every collision each physics step, in any mode. Each side
	/// contact adds another 0.005 nudge away from the wall.
	/// </summary>
	public virtual void OnCollisionStay(Collision collisionInfo)
	{
		if (PrivateStatus.isDead)
		{
			return;
		}
		if (!playerMovement.player_can_move)
		{
			return;
		}
		wall_left = false;
		wall_right = false;
		ContactPoint[] contacts = collisionInfo.contacts;
		for (int i = 0; i < contacts.Length; i++)
		{
			if (GetComponent(typeof(CapsuleCollider)))
			{
				if (transform.InverseTransformPoint(contacts[i].point).x < -0.2f)
				{
					wall_left = true;
					Vector3 position = transform.position;
					position.x = transform.position.x + 0.005f;
					transform.position = position;
				}
				if (transform.InverseTransformPoint(contacts[i].point).x > 0.2f)
				{
					wall_right = true;
					Vector3 position = transform.position;
					position.x = transform.position.x - 0.005f;
					transform.position = position;
				}
			}
		}
	}

	public virtual void OnCollisionExit(Collision collisionInfo)
	{
		if (PrivateStatus.isDead)
		{
			return;
		}
		wall_left = false;
		wall_right = false;
	}

	/// <summary>
	/// Uses the hit stored by the last Update. Ground farther than to_bottom, or an object tagged
	/// "climbgotrough", counts as not on the ground.
	/// </summary>
	public virtual bool not_on_ground()
	{
		return Vector3.Distance(raycast_down.point, transform.position) > to_bottom || raycast_down.transform.tag == "climbgotrough";
	}

	public Joysticks JoyJump;

	public Joysticks AttackJoystick;

	public UnityEngine.CapsuleCollider colider;

	/// <summary>
	/// Set by OnCollisionEnter; required with a released jump Joystick to restore myCanJump.
	/// </summary>
	public bool jumpControl;

	/// <summary>
	/// Time before which the wall-contact effect won't spawn again.
	/// </summary>
	private float stime;
}
