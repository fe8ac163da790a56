/*
 * Plays the named rotation animation whenever any collision begins.
 */
using UnityEngine;

[System.Serializable]
public class CaiBoFang : MonoBehaviour {
	
	
	public CaiBoFang () {
		
	}
	
	public virtual void OnCollisionEnter(Collision collision){
		animation.Play("RsTri_Rotation Left Animation");
	}
}
