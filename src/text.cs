/*
 * Each frame, shows the screen dpi, the squared width, the sum of squared width and height, and
 * the diagonal in inches on four SpriteText labels.
 */
using UnityEngine;

[System.Serializable]
public class text : MonoBehaviour
{
	private float widthSquared;
	private float heightSquared;
	private float sumOfSquares;
	private float diagonal;
	private float dpi;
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
		dpi = Screen.dpi;
		DpiLabel.Text = dpi.ToString();
		// Width times width is multiplied as an int before it is stored as a float.
		widthSquared = Screen.width * Screen.width;
		WidthSquaredLabel.Text = widthSquared.ToString();
		heightSquared = Screen.height * Screen.height;
		sumOfSquares = widthSquared + heightSquared;
		SumLabel.Text = sumOfSquares.ToString();
		// Example: 1920x1080 at 96 dpi gives sqrt(4852800)/96, about 22.9; a dpi of 0 makes the
		// result infinite.
		diagonal = Mathf.Sqrt(sumOfSquares) / dpi;
		DiagonalLabel.Text = diagonal.ToString();
	}
}
