/*
 * Runs a label that rises and faces the camera. ShowText sets the text, moves the panel forward
 * and then loops each frame until OnDisable clears gensui. OnDisable also resets the local
 * position and text, ready for reuse.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FloatingText : MonoBehaviour
{
   public Camera cameraToLookAt;
	
	public SpriteText TextLabel;
	
	public int CreatedTime;
	
	public UIPanelManager PanelController;
	
	public bool gensui;
	
	Vector3 v;
	
	public float ptime;
	// Use this for initialization
	
	public void Awake()
	{
		cameraToLookAt=Camera.main;
		CreatedTime=(int)Time.time;
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public IEnumerator ShowText(string x){
		
		gensui=true;
		
		TextLabel.Text=x;
		
		PanelController.MoveForward();
		
		while(gensui){
			
			
			
			v=cameraToLookAt.transform.position-transform.position;
			
			// With x and z zeroed, the look target becomes the camera's x and z at the label's own
			// height. The label therefore turns only about the vertical axis.
			v.x=0;
			v.z=0;
			
			transform.LookAt(cameraToLookAt.transform.position-v);
		
			
			// After LookAt points +z at the camera, this half turn leaves −z facing the camera.
			transform.Rotate(0,180,0);
			
			// The label rises 2 units per second.
			Vector3 ew=transform.position;ew.y=ew.y+2*Time.deltaTime;transform.position=ew;
			
			
			yield return null;
		}
	}
	
	public void OnDisable(){
		gensui=false;
		transform.localPosition=new Vector3(0,0.4f,0);
		TextLabel.Text=string.Empty;
	}
}
