/*
 * Loops the object's animation. Once the shared PrivateStatus.flagfall is set, it lowers the
 * object at speed units per second while its local y is above -1.721464.
 */
using UnityEngine;

// 旗杆类
[System.Serializable]
public class qizhi : MonoBehaviour
{
	public int speed;
	public qizhi()
	{
	}
	public virtual void Start ()
	{
		animation.wrapMode = WrapMode.Loop;
	}
	public virtual void Update ()
	{
		if (PrivateStatus.flagfall)
			if (transform.localPosition.y > - 1.721464f)
			{
				Vector3 position = transform.localPosition;
				position.y = transform.localPosition.y - speed * Time.deltaTime;
				transform.localPosition = position;
			}
	}
}
