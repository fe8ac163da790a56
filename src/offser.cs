/*
 * Scrolls the material's main and detail textures horizontally from game time, the detail layer at
 * 0.4 times the main rate.
 */
using UnityEngine;

// 材质 纹理滚动
// texture seroll
[System.Serializable]
public class offser : MonoBehaviour
{
	public float scrollSpeed;
	public offser()
	{
		scrollSpeed = 0.5f;
	}
	public virtual void Update ()
	{
		// The offset comes from the total time, e.g. 10 s at 0.5 gives 5.
		float mainOffset = Time.time * scrollSpeed;
		float detailOffset = Time.time * scrollSpeed * 0.4f;
		renderer.material.SetTextureOffset("_MainTex", new Vector2(mainOffset, 0));
		renderer.material.SetTextureOffset("_Detail", new Vector2(detailOffset, 0));
	}
}
