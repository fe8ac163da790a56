/*
 * Shows a score string by starting FloatingTextTarget's ShowText coroutine on that component, so
 * the coroutine runs on the text's own object.
 */
using UnityEngine;

[System.Serializable]
public class EZScore : MonoBehaviour {

	public GameObject ScoreObject;
	
	public FloatingText FloatingTextTarget;
	
	void Start () {
	
	
	}
	
	public void SetScoreText(string fen){
		
		FloatingTextTarget.StartCoroutine(FloatingTextTarget.ShowText(fen));
		
	}

}
