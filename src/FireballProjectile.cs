/*
 * Moves and spins a projectile every frame by fixed local offsets and spawns an impact effect on
 * any trigger contact. On the server it then destroys the networked object after destroyTime
 * seconds. Its sound is stopped at start when the menu's sound setting is off.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FireballProjectile : MonoBehaviour
{
	public Transform ZhuangDiParticle;
	public float Right = -0.08f;
	public float Downd = -0.1f;
	public float XRotate = 0.1f;
	public float destroyTime = 1.5f;
	private Transform myTransform;
	public virtual void Start()
	{
		if (!MenuUIControl.isSound)
		{
			audio.Stop();
		}
	}
	public virtual void Awake()
	{
		myTransform = transform;
	}
	public virtual void Update()
	{
		myTransform.Translate(Right, Downd, 0);
		myTransform.Rotate(0, 0, XRotate);
	}
	public virtual System.Collections.IEnumerator OnTriggerEnter(Collider other)
	{
		Instantiate(ZhuangDiParticle, transform.position, transform.rotation);
		if (Network.isServer)
		{
			// Only the server calls Network.Destroy, which removes the object on every peer, while
			// clients only show the effect.
			yield return new WaitForSeconds(destroyTime);
			Network.Destroy(gameObject);
		}
	}
}
