/*
 * Follows the player's x and z at height zero each frame, and destroys itself when no player is
 * set.
 */
using UnityEngine;

public class SunTracker : MonoBehaviour {

	public GameObject player;

	void Start(){
		if(!player){
			DestroyImmediate(gameObject);
		}
	}

	void Update(){
		transform.position = new Vector3(player.transform.position.x, 0f, player.transform.position.z);
	}

}
