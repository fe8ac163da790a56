using UnityEngine;
using System.Collections;

/// <summary>
/// The HUD (score, coins, lives) and the level flow: level exits, the next level, the pipe's
/// underground level.
/// </summary>
[System.Serializable]
public class GUIControl : MonoBehaviour
{
	/// <summary>
	/// Set when a boss dies; the local player then leaves the level.
	/// </summary>
	public static bool bossDie;
	public PrivateStatus ps;
	public PrivateStatus usePS;
	public int oldjinbi;
	public bool isGuoGuan;
	/// <summary>
	/// Level index of the pipe's underground level.
	/// </summary>
	public int xiashuiguanID;
	public SpriteText scoreText;
	public SpriteText jinbiText;
	public SpriteText playerNumText;
	public GameObject wuding;
	public GUIControl()
	{
	}
	public virtual void shouScore ()
	{
		if (ps == null)
			return;
		scoreText.Text = ps.score.ToString();
		jinbiText.Text = ps.jinbi.ToString();
		PlayerNumShow();
	}
	public virtual void PlayerNumShow ()
	{
		playerNumText.Text = ps.playerNum.ToString();
	}
	public virtual void isGuoGuanMen ()
	{
		isGuoGuan = true;
	}
	/// <summary>
	/// Marks the level passed, then moves to the next level after 2 s.
	/// </summary>
	public virtual IEnumerator guoguan ()
	{
		isGuoGuan = true;
		yield return new WaitForSeconds(2);
		xiayiguan();
	}
	public virtual void xiayiguan ()
	{
		JoyBackMenu();
		Application.LoadLevel(Application.loadedLevel + 1);
	}
	public virtual void doWuding ()
	{
		wuding.SetActiveRecursively(true);
	}
	/// <summary>
	/// Recentres the move stick before a scene change.
	/// </summary>
	public virtual void JoyBackMenu ()
	{
		Joystickss js = (Joystickss)FindObjectOfType(typeof(Joystickss));
		if (js != null)
			js.back();
	}
}
