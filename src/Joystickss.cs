using UnityEngine;

/// <summary>
/// The on-screen move stick: position (x and y in -1..1) is where the finger holds it, and back()
/// recentres it, so no input is left over across a scene change or a level exit.
/// </summary>
[System.Serializable]
public class Joystickss : MonoBehaviour
{
	public Vector2 position;
	public virtual void back ()
	{
		position = Vector2.zero;
	}
}
