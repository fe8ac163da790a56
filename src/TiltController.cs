/*
 * Eases the object's rotation toward a tilt set by the horizontal and vertical input axes, at a
 * rate scaled by smooth.
 */
using UnityEngine;

// 倾斜
[System.Serializable]
public class TiltController : MonoBehaviour
{
	public float smooth;
	public float tiltAngle;
	public TiltController()
	{
		smooth = 2f;
		tiltAngle = 8f;
	}
	public virtual void Update ()
	{
		// Roll is reversed and scaled down: full right input with tiltAngle 8 gives -2.4 degrees.
		float tiltAroundZ = Input.GetAxis("Horizontal") * tiltAngle * -0.3f;
		float tiltAroundX = Input.GetAxis("Vertical") * tiltAngle;
		Quaternion target = Quaternion.Euler(tiltAroundX, 0, tiltAroundZ);
		transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * smooth);
	}
}
