/*
 * Each frame, copies the target's position onto this object and, when faceForward is set, its
 * forward direction too.
 */
using UnityEngine;

[System.Serializable]
public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward;
	private Transform thisTransform;
	public FollowTransform()
	{
	}
	public virtual void Start ()
	{
		// The transform is cached in Start, so Update relies on Start having run first.
		thisTransform = transform;
	}
	public virtual void Update ()
	{
		thisTransform.position = targetTransform.position;
		if (faceForward)
			thisTransform.forward = targetTransform.forward;
	}
}
