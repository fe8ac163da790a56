/*
 * Compares the transform's rotation x component with RotationThreshold at start and on each
 * enable.
 */
using UnityEngine;

[System.Serializable]
public class ItemFenForward : MonoBehaviour {
	
	public int RotationThreshold;
	
	void Start () {
		if(transform.localRotation.x != RotationThreshold){
			
			
		}
	}
	
	void Update () {
	
	}
	
	
	void OnEnable()
	{
		
		if(transform.rotation.x != RotationThreshold){
			
		}
	}
	
}
