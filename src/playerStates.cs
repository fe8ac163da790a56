/// <summary>
/// Modes of the player controller. Idle, Walking, Running and Stopping are the ground modes run
/// by PlayerMovement; the air modes are run by PlayerJumping; Hit is the knockback.
/// </summary>
public enum playerStates
{
	Idle,
	Walking,
	Running,
	Stopping,
	Jumping,
	Falling,
	Gliding,
	WallSlide,
	Climbing,
	Hit
}
