using UnityEngine;

[System.Serializable]
public class text : MonoBehaviour
{
	private float x;
	private float y;
	private float z;
	private float z2;
	private float Dpi2;
	private float size;
	public SpriteText DpiLabel;
	public SpriteText WidthSquaredLabel;
	public SpriteText SumLabel;
	public SpriteText DiagonalLabel;
	public text()
	{
	}
	public virtual void Update ()
	{
		// Diagonal in inches. Example: 1920x1080 at 96 dpi gives 3686400 + 1166400 = 4852800,
		// whose root ≈ 2202.9, so about 22.9. A dpi of 0 gives Infinity.
		Dpi2 = Screen.dpi;
		DpiLabel.Text = Dpi2.ToString();
		x = Screen.width * Screen.width;
		WidthSquaredLabel.Text = x.ToString();
		y = Screen.height * Screen.height;
		z = x + y;
		SumLabel.Text = z.ToString();
		z2 = Mathf.Sqrt(z) / Dpi2;
		DiagonalLabel.Text = z2.ToString();
	}
}
