/*
 * Sinks a platform while a Player is touching it and otherwise eases it back to its start height,
 * which is stored in gaodu. A contact sets down and puts ptime 0.5 s ahead. On exit, jiancha
 * watches for one second and clears down once ptime has passed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class cubeYuanpan : MonoBehaviour
{
	public bool down;
	public float gaodu;
	public float speed;
	public float ptime;
	public float stime;
	public cubeYuanpan()
	{
	}
	public virtual void Start ()
	{
		gaodu = transform.position.y;
	}
	public virtual void Update ()
	{
		if (down)
		{
			Vector3 sinkPosition = transform.position;
			// While down stays set, it keeps descending at speed units per second.
			sinkPosition.y = transform.position.y - speed * Time.deltaTime;
			transform.position = sinkPosition;
		}
		else
		{
			Vector3 risePosition = transform.position;
			// Each frame, the Lerp closes a Time.deltaTime share of the gap, about 1.7 percent at
			// 60 fps.
			risePosition.y = Mathf.Lerp(transform.position.y, gaodu, Time.deltaTime);
			transform.position = risePosition;
		}
	}
	public virtual void OnCollisionEnter ( Collision collisionInfo  )
	{
		if (collisionInfo.gameObject.tag == "Player")
		{
			down = true;
			ptime = Time.time + 0.5f;
		}
	}
	public virtual void OnCollisionExit ( Collision collisionInfo  )
	{
		if (collisionInfo.gameObject.tag == "Player")
			StartCoroutine(jiancha());
	}
	public virtual IEnumerator jiancha ()
	{
		stime = Time.time + 1;
		// A new contact during this window pushes ptime out again; if the window ends before
		// ptime, down stays set.
		while (stime > Time.time)
		{
			if (Time.time > ptime)
				down = false;
			yield return null;
		}
	}
}
