/*
 * A platform sinks while the player stands on it and sets off three wall pieces. While a
 * Player-tagged body stays in contact, the position lerps from start toward y -1.5 with t =
 * 0.0003·Time.time, so it depends on total game time: after 1000 s, t is 0.3. qiangFall then stays
 * true, and Update eases each piece a Time.deltaTime·2 share of its remaining gap per frame.
 * qiangban needs at least three entries.
 */
using UnityEngine;

public class BoosShengQi : MonoBehaviour {
	public Transform start;
	public bool qiangFall;
	
	public Transform[] qiangban;
	
	
	public void OnCollisionStay(Collision collisionInfo) {
		
		
		if(collisionInfo.gameObject.tag == "Player"){
		transform.position = Vector3.Lerp(start.position,new Vector3(start.position.x,-1.5f,start.position.z),0.0003f*Time.time);
		qiangFall = true;
		}
	}
	
	public void OnCollisionEnter(Collision collisionInfo) {
		
		
		
	}
	
	
	public void Update () {
		if(qiangFall){
			qiangban[0].position = new Vector3(qiangban[0].position.x, Mathf.Lerp(qiangban[0].position.y, 0, Time.deltaTime*2), qiangban[0].position.z);
			qiangban[1].position = new Vector3(qiangban[1].position.x, Mathf.Lerp(qiangban[1].position.y, 8.5f, Time.deltaTime*2), qiangban[1].position.z);
			qiangban[2].position = new Vector3(qiangban[2].position.x, Mathf.Lerp(qiangban[2].position.y, 0, Time.deltaTime*2), qiangban[2].position.z);
		}
		
		
	}
	public void Main () {}
}
