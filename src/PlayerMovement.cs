using UnityEngine;

/// <summary>
/// Ground half of the player controller; PlayerJumping is the air half. Speed is a magnitude
/// (never below 0) and movement_direction (1 or -1) is separate, so pushing against the travel
/// first brakes (Stopping) and only turns once the speed has reached 0.
/// </summary>
[System.Serializable]
public class PlayerMovement : MonoBehaviour
{
	public bool use_mobile_input;
	public Transform player_graphic_pointer;
	public bool player_can_move;
	public playerStates current_mode;
	public float current_speed;
	public int movement_direction;
	public float movex;
	public Vector3 last_velocity;
	public string animation_idle;
	public float max_walking_speed;
	public float max_running_speed;
	public float gain_move_speed;
	public float lose_move_speed;
	public float stopping_lose_move_speed;
	public Transform Remote;
	private Joystickss joystick;
	private Animation3D animation3D;
	private PrivateStatus status;
	private bool crouching;
	public PlayerMovement()
	{
		player_can_move = true;
		movement_direction = 1;
		animation_idle = "Idle";
		// The normal form's values, as PrivateStatus.DeadBai restores them.
		max_walking_speed = 5;
		max_running_speed = 11;
		gain_move_speed = 9;
		lose_move_speed = 14;
		stopping_lose_move_speed = 17;
	}
	public virtual void Start ()
	{
		animation3D = (Animation3D)GetComponent(typeof(Animation3D));
		status = (PrivateStatus)GetComponent(typeof(PrivateStatus));
		joystick = (Joystickss)FindObjectOfType(typeof(Joystickss));
	}
	/// <summary>
	/// The stick as (x, y, 0): the Horizontal/Vertical axes, or the on-screen stick on mobile.
	/// </summary>
	public virtual Vector3 return_real_axis ()
	{
		if (!use_mobile_input)
			return new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
		if (joystick == null)
			return Vector3.zero;
		return new Vector3(joystick.position.x, joystick.position.y, 0);
	}
	public virtual void play_animation (string name)
	{
		if (animation3D != null)
			animation3D.play_animation(name);
	}
	/// <summary>
	/// Knockback: the body gets velocity (x, y) and the mode is Hit until it starts to go down.
	/// </summary>
	public virtual void hitTiao (float x, float y)
	{
		rigidbody.velocity = new Vector3(x, y, 0);
		current_mode = playerStates.Hit;
	}
	public virtual void Update ()
	{
		if (!player_can_move)
			return;
		last_velocity = rigidbody.velocity;
		// PlayerJumping steers in the air by movex too. A stun (isYun) takes no stick input.
		Vector3 axis = status.isYun ? Vector3.zero : return_real_axis();
		movex = axis.x;
		if (current_mode != playerStates.Idle && current_mode != playerStates.Walking && current_mode != playerStates.Running && current_mode != playerStates.Stopping)
		{
			// Off the ground a crouch ends: the player stands up; the air modes play their own clips.
			if (crouching)
				play_animation("ZhanQi");
			crouching = false;
			if (current_mode == playerStates.Hit && rigidbody.velocity.y < 0)
			{
				current_mode = playerStates.Falling;
				play_animation("Fall");
			}
			return;
		}
		playerStates old_mode = current_mode;
		int input_direction = movex > 0 ? 1 : -1;
		if (Mathf.Abs(movex) > 0.1f)
		{
			if (input_direction == movement_direction || current_speed <= 0)
			{
				// From a standstill the player turns to the input at once.
				movement_direction = input_direction;
				bool walking = Mathf.Abs(movex) < 0.5f;
				float cap = walking ? max_walking_speed : max_running_speed;
				current_mode = walking ? playerStates.Walking : playerStates.Running;
				current_speed = Mathf.Min(current_speed + gain_move_speed * Time.deltaTime, cap);
			}
			else
			{
				current_mode = playerStates.Stopping;
				current_speed -= stopping_lose_move_speed * Time.deltaTime;
				if (current_speed <= 0)
				{
					current_speed = 0;
					movement_direction = input_direction;
				}
			}
		}
		else
		{
			// Slowing down keeps the mode it had; it is Idle once the speed reaches 0.
			current_speed -= lose_move_speed * Time.deltaTime;
			if (current_speed <= 0)
			{
				current_speed = 0;
				current_mode = playerStates.Idle;
			}
		}
		current_speed = Mathf.Max(current_speed, 0);
		Vector3 velocity = rigidbody.velocity;
		velocity.x = current_speed * movement_direction;
		rigidbody.velocity = velocity;
		if (player_graphic_pointer != null)
		{
			Vector3 rotation = player_graphic_pointer.eulerAngles;
			rotation.y = 90 * movement_direction;
			player_graphic_pointer.eulerAngles = rotation;
		}
		// Holding the stick down crouches (PrivateStatus enters a pipe while XiaDun plays); the
		// mode's clip waits until the crouch ends, which stands the player up (ZhanQi).
		bool crouch = axis.y < -0.5f;
		if (crouch && !crouching)
			play_animation("XiaDun");
		if (!crouch && crouching)
			play_animation("ZhanQi");
		if (!crouch && (crouching || current_mode != old_mode))
			play_animation(mode_animation());
		crouching = crouch;
	}
	private string mode_animation ()
	{
		if (current_mode == playerStates.Walking)
			return "Walk";
		if (current_mode == playerStates.Running)
			return "Run";
		if (current_mode == playerStates.Stopping)
			return "Slide";
		return animation_idle;
	}
}
