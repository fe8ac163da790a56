using UnityEngine;
using System.Collections;

/// <summary>
/// Trigger zone that spawns one random monster from the list when a player enters, on the host
/// only.
/// </summary>
public class EnemyRespawn : MonoBehaviour {
	//Monster spawn reload time.
	public int reloadtime = 300;
	//Reference to the monstername.psd
	public string gizmoName;
	//List of Monster that can be spawned.
	public GameObject[] ObjectPrefab;
	//Reference to current enemy that are alive.
	private Transform player;
	private GameObject currentEnemy;
	//If player has left the trigger, this one will be true.
	private bool wasOutside = true;
	private bool pp = true;
	private int qq = 0;
	
	//This will trigger if player are inside a monster spawn box collider.
	public void OnTriggerEnter(Collider other) {
		// The index is drawn on every entry, even when nothing will spawn. An empty prefab list
		// throws here.
		int RandomMonsters = Random.Range(0,ObjectPrefab.Length);
		//Check if the collider is the player.
		if(other.tag == "Player" && Network.isServer){
			qq++;
			//Check if theres no monster active and player is entered the spawn trigger from outside.
			if(!currentEnemy && wasOutside && pp) {
				//Network instantiate a random monster.
				currentEnemy = (GameObject)Network.Instantiate(ObjectPrefab[RandomMonsters],transform.position,transform.rotation, 0);
				//Zero out the random monster rotation.
				currentEnemy.transform.eulerAngles = new Vector3(0,0,0);
				
				StartCoroutine(Cooldown());
			}
			//Set wasOutside to false, now player is inside the spawn trigger and could spawn again if there's no monster spawned.
			wasOutside = false;
		}
	}
	
	public void OnTriggerExit(Collider other) {
		if(other.tag == "Player")
			wasOutside = true;
	}
	
	public IEnumerator Cooldown(){
		pp = false;
		// The cooldown is reloadtime seconds, which is 300 by default.
		yield return new WaitForSeconds(reloadtime);
		pp = true;
	}
	
	//Editor part.
	public void OnDrawGizmos () {
		Gizmos.color = new Color (1,1,1,0.5f);
		Gizmos.DrawIcon (transform.position, gizmoName + ".psd");
	}	public void Main () {}
}
