/*
 * Dispatches pet commands by pet id to the eagle, mob or monkey AI and runs a timed attack window.
 * Ids 0 and 5 map to EagleAI and MonkeyAI, and ids 1, 2, 4 and 12 map to MobAIOld; other ids fall
 * through every switch with no call. The attack flags are static, so Attack sets them for every
 * reader, and Update counts the 15 s window down, then disables the component until Attack
 * re-enables it.
 */
using UnityEngine;

public class PetAI : MonoBehaviour {

	public static bool mozesFollow = false, attack = false;
	public static float attackTime = 0;
	public static PetAI instance;
	
	void Awake() {
		instance = this;
		attack = false;
		attackTime = 0;
	}

	// Update is called once per frame
	void Update () {
		// attackTime may end slightly negative; the first frame with attack false or time below
		// zero clears the flag and stops Update.
		if (attack && attackTime >= 0) 
			attackTime -= Time.deltaTime;
		else {
			attack = false;
			enabled = false;
		}
	}
	
	/// <summary>
	/// Tags the pet and records it in Inventory before dispatch, so even an unmapped id is stored;
	/// mozesFollow is cleared afterward.
	/// </summary>
	public void Follow(int id, GameObject pet, bool prechod, bool fullOddanost) {
		Inventory.petId = id;
		pet.transform.tag = "mojaOpica";
		Inventory.opica = pet;
		switch (id) {
			case 0: pet.GetComponent<EagleAI>().Follow(prechod); break;
			case 1: 
			case 2: 
			case 4: 
			case 12: pet.GetComponent<MobAIOld>().Follow(prechod, fullOddanost); break;
			case 5: pet.GetComponent<MonkeyAI>().Follow(prechod, fullOddanost); break;
		}
		mozesFollow = false;
		Inventory.instance.OsvojenieOpice(id);
	}
	
	public void Follow(int id, GameObject pet, GameObject kocka) {
		switch (id) {
			case 0: pet.GetComponent<EagleAI>().Follow(kocka); break;
			case 1: 
			case 2: 
			case 4: 
			case 12: pet.GetComponent<MobAIOld>().Follow(kocka); break;
			case 5: pet.GetComponent<MonkeyAI>().Follow(kocka); break;
		}
	}
	
	public void UnFollow(int id, GameObject pet) {
		switch (id) {
			case 0: pet.GetComponent<EagleAI>().UnFollow(); break;
			case 1: 
			case 2: 
			case 4: 
			case 12: pet.GetComponent<MobAIOld>().UnFollow(); break;
			case 5: pet.GetComponent<MonkeyAI>().UnFollow(); break;
		}
		Inventory.instance.mamPet = false;
	}
	
	public void Target(GameObject target) {
		switch (Inventory.petId) {
			// The eagle gets no target.
			case 0: break;
			case 1: 
			case 2:
			case 4: 
			case 12: Inventory.mojaOpica.GetComponent<MobAIOld>().otac.target[0] = target; break;
			case 5: Inventory.mojaOpica.GetComponent<MonkeyAI>().target = target; break;
		}
	}
	
	public void Hit(int id, GameObject pet, float damage, Vector3 enemy, int player = 0) {
		switch (id) {
			case 0: pet.GetComponent<IDamegable>().Hit(damage, enemy, player, 1500f, 0f); break;
			case 1: 
			case 2: 
			case 4: 
			case 12: pet.GetComponent<IDamegable>().Hit(damage, enemy, player, 1500f, 0f); break;
			case 5: pet.GetComponent<IDamegable>().Hit(damage, enemy, player, 1500f, 0f); break;
		}
	}
	
	public void Hit(int id, GameObject pet, float damage, int player) {
		switch (id) {
			case 0: pet.GetComponent<IDamegable>().Hit(damage, player); break;
			case 1: 
			case 2: 
			case 4: 
			case 12: pet.GetComponent<IDamegable>().Hit(damage, player); break;
			case 5: pet.GetComponent<IDamegable>().Hit(damage, player); break;
		}
	}
	
	public void Attack() {
		attack = true;
		attackTime = 15f;
		this.enabled = true;
	}
	
	public void Attack(GameObject target, bool sebaobrana = false) {
		// A target already down is ignored; a target with no IDamegable still goes ahead.
		if (target.GetComponent<IDamegable>() != null && target.GetComponent<IDamegable>().Kaput) return;
		attack = true;
		attackTime = 15f;
		this.enabled = true;
		// The 15 s window is set either way, but the pet itself is redirected only when upgraded
		// or defending, never for the eagle, and it aims at the target's root object.
		if (((int) Inventory.petId != 5) && ((int) Inventory.petId != 0) && ((int) Inventory.petUpgrade > 0 || sebaobrana)) {
			if (Inventory.opica) {
				Inventory.opica.GetComponent<MobAIOld>().typ = (int) Movement.Attack;
				Inventory.opica.GetComponent<MobAIOld>().otac.target[0] = target.transform.root.gameObject;
			}
		} else if (((int) Inventory.petId == 5) && ((int) Inventory.petUpgrade > 0 || sebaobrana)) {
			if (Inventory.opica) {
				Inventory.opica.GetComponent<MonkeyAI>().typ = (int) Movement.Attack;
				Inventory.opica.GetComponent<MonkeyAI>().target = target.transform.root.gameObject;
			}
		}
	}
	
}
