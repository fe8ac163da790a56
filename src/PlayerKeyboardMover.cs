using UnityEngine;

// 测试  移动
[System.Serializable]
public class PlayerKeyboardMover : MonoBehaviour
{
	public int MoveSpeed;
	
	public PlayerKeyboardMover()
	{
		MoveSpeed = 5;
	}
	/// <summary>
	/// Test mover. D wins when both D and A are held.
	/// </summary>
	public virtual void Update ()
	{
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
		if (Input.GetButtonDown("Jump"))
			rigidbody.velocity = new Vector3((float)0, (float)11, (float)0);
	}
}
