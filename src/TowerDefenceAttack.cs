/*
 * Rolls damage once by tag: 1 to 4 for "mob", 5 to 14 for tags containing "enemy", else 15. It
 * applies that damage to a touching Player unless kaput is set.
 */
using UnityEngine;

public class TowerDefenceAttack : MonoBehaviour {

	float damage;
	public bool kaput;

	void Awake(){
		if(transform.tag=="mob"){
			damage = Random.Range(1,5);
		}else if(transform.tag.Contains("enemy")){
			damage = Random.Range(5,15);
		}else{
			damage = 15f;
		}
		kaput = false;
	}

	void OnTriggerEnter(Collider col){
		if(col.transform.tag=="Player" && !kaput){
			col.gameObject.GetComponent<Stats>().HPMinus(damage, transform.parent.position);
		}
	}
}
