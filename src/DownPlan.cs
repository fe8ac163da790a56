/*
 * Moves a platform along its local y by xiaSpeed on each collision-stay step while move is set. On
 * exit, it lerps back toward its start position; a shangSpeed of 1 snaps it straight back.
 */
using UnityEngine;

[System.Serializable]
public class DownPlan : MonoBehaviour {

	Vector3 old_pos;
	public bool move;
	public float xiaSpeed=1;
	public float shangSpeed=1;
	
	void Start () {
	
		old_pos=transform.position;
		tag="platform";
	}
	
	public virtual void OnCollisionStay(Collision CollisionInFo){
		
		if(move)
			transform.Translate(0,xiaSpeed,0);
		
	}
	
	public virtual void OnCollisionExit(Collision collisionInfo) {
		
		
		if(move)
			transform.position=Vector3.Lerp(transform.position,old_pos,shangSpeed);
		
		
	}

}
