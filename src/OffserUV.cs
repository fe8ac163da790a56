/*
 * Scrolls the main texture offset with game time and spins the object about its own Y by RotateY
 * degrees each frame.
 */
using System;
using UnityEngine;

[Serializable]
public class OffserUV : MonoBehaviour
{
	public float scrollSpeedX;
	public float scrollSpeedY;
	public float RotateY;
	public virtual void Update()
	{
		float offsetX = Time.time * scrollSpeedX;
		float offsetY = Time.time * scrollSpeedY;
		renderer.material.mainTextureOffset = new Vector2(offsetX, offsetY);
		transform.Rotate(0f, RotateY, 0f);
	}
}
