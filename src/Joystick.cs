using UnityEngine;

/// <summary>
/// On-screen button (mobile_jump, mobile_glide) read by edges: IsFingerFrameDown is true only in
/// the frame the press began, IsFingerFrameUp only in the frame it ended.
/// </summary>
[System.Serializable]
public class Joystick : MonoBehaviour
{
	private int downFrame = -1;
	private int upFrame = -1;
	public virtual bool IsFingerFrameDown ()
	{
		return downFrame == Time.frameCount;
	}
	public virtual bool IsFingerFrameUp ()
	{
		return upFrame == Time.frameCount;
	}
	public virtual void OnMouseDown ()
	{
		downFrame = Time.frameCount;
	}
	public virtual void OnMouseUp ()
	{
		upFrame = Time.frameCount;
	}
}
