using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a single monster per cooldown when a player enters, on the host only.
/// </summary>
public class NetworkEnemyRespawn : MonoBehaviour {
	
	public bool pp = true;
	public GameObject enemyPrefab;
	public GameObject currentEnemy;
	public int reloadtime = 120;
	public GameObject sphere;
	
	public GameObject ObjDes;
	//Reference to the monstername.psd
	public string gizmoName;

	
	public void Start () {
		pp = true;
		
	}
	
	public void OnTriggerEnter(Collider other) {
		
		//Check if theres no monster active and player is entered the spawn trigger.
		if(other.tag == "Player" && pp && Network.isServer && currentEnemy == null) {
			
			//Network instantiate the monster.
			currentEnemy = (GameObject)Network.Instantiate(enemyPrefab,transform.position,transform.rotation, 0);
			//Give the monster a random Y rotation.
			currentEnemy.transform.eulerAngles = new Vector3(0,UnityEngine.Random.Range(-90,90),0);
			StartCoroutine(Cooldown());
		}
		
	}
	
	public void Des(){
		
		
	}
	
	public IEnumerator Cooldown(){
		pp = false;
		yield return new WaitForSeconds(reloadtime);
		pp = true;
	}
	
	//Editor part.
	public void OnDrawGizmos () {
		
		Gizmos.DrawIcon (transform.position, gizmoName + ".psd");
	}
	public void Main () {}
}
