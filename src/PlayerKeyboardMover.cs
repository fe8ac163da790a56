using UnityEngine;

// 测试  移动
[System.Serializable]
public class PlayerKeyboardMover : MonoBehaviour
{
	public int MoveSpeed;
	private bool jump;
	
	public PlayerKeyboardMover()
	{
		MoveSpeed = 5;
	}
	/// <summary>
	/// Test mover. D wins when both D and A are held.
	/// </summary>
	public virtual void Update ()
	{
		// A press lasts one rendered frame, which may have no physics step, so it is kept for the next one.
		if (Input.GetButtonDown("Jump"))
			jump = true;
		if (Input.GetKey(KeyCode.D))
		{
			print("Moving D");
			transform.Translate(Vector3.right * Time.deltaTime * MoveSpeed);
		}
		else
			if (Input.GetKey(KeyCode.A))
		{
			print("Moveing A");
			transform.Translate(Vector3.right * Time.deltaTime * - MoveSpeed);
		}
	}
	public virtual void FixedUpdate ()
	{
		if (jump)
		{
			jump = false;
			rigidbody.velocity = new Vector3(0, 11, 0);
		}
	}
}
