using UnityEngine;

/// <summary>
/// On-screen button (JoyJump, AttackJoystick): IsFingerDown is true from OnMouseDown until
/// OnMouseUp.
/// </summary>
[System.Serializable]
public class Joysticks : MonoBehaviour
{
	private bool fingerDown;
	public virtual bool IsFingerDown ()
	{
		return fingerDown;
	}
	public virtual void OnMouseDown ()
	{
		fingerDown = true;
	}
	public virtual void OnMouseUp ()
	{
		fingerDown = false;
	}
}
