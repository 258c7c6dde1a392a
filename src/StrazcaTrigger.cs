/*
 * Sets a flag while a collider tagged "VidimTa" stays in this trigger during survival on the
 * listed islands, checked every fifth frame; any exit clears it, and GetStrazca reports it.
 */
using UnityEngine;

public class StrazcaTrigger : MonoBehaviour {

	bool mozes;
	int island;

	void Start(){
		island = GameManager.GetIslandID();
	}

	void OnTriggerStay(Collider col){
		if(Time.frameCount%5 == 0 && GameManager.survival){
			if(island==8 || island==16 || island==18 || island==42 || island==44 || island==45 || island==47){
				if(col.transform.tag == "VidimTa" && !mozes){
					mozes = true;
				}
			}
		}
	}

	void OnTriggerExit(Collider col){
		if(GameManager.survival){
			if(island==8 || island==16 || island==18 || island==42 || island==44 || island==45 || island==47){
				if(mozes){
					mozes = false;
				}
			}
		}
	}

	public bool GetStrazca(){
		return mozes;
	}

}
