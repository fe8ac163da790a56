using UnityEngine;

/// <summary>
/// The on-screen move stick: position (x and y in -1..1) is where the finger holds it, and back()
/// recentres it, so no input is left over across a scene change or a level exit.
/// </summary>
[System.Serializable]
public class Joystickss : MonoBehaviour
{
	public Vector2 position;
	/// <summary>
	/// How far (pixels on screen) the finger moves from where it went down for a full push.
	/// </summary>
	public float range = 50;
	private Vector3 fingerDown;
	public virtual void back ()
	{
		position = Vector2.zero;
	}
	public virtual void OnMouseDown ()
	{
		fingerDown = Input.mousePosition;
	}
	public virtual void OnMouseDrag ()
	{
		Vector3 offset = (Input.mousePosition - fingerDown) / range;
		position = new Vector2(Mathf.Clamp(offset.x, -1, 1), Mathf.Clamp(offset.y, -1, 1));
	}
	public virtual void OnMouseUp ()
	{
		back();
	}
}
