/*
 * Deals contact damage from a trigger collider on a shark to whatever stays inside it, choosing
 * the damage path by the collider's tag. The component turns itself off once its own root's
 * IDamegable reports Kaput, and does nothing while the map is being generated. The player and
 * boats are damaged on timers, while every other listed tag takes the full damage on each call.
 */
using UnityEngine;

public class SharkAttack : MonoBehaviour
{
	public int damage = 45;
	float cas, boatTimer;

	IDamegable idmg;
	string tag;
	IDamegable dmg;

	void Awake()
	{
		// This is the root object's own damage target, used only to check whether the shark is
		// Kaput.
		dmg = transform.root.GetComponent<IDamegable>();
	}

	void OnTriggerStay( Collider coll )
	{
		if(dmg.Kaput)
		{
			enabled = false;
			return;
		}
		if(!GameInitializer.generatingMap)
		{
			tag = coll.transform.tag;
			idmg = coll.gameObject.GetComponent<IDamegable>();
			if(tag == "Player")
			{
				// The cas timer is shared by all colliders. The player is hit once cas reaches 0.3
				// s of accumulated contact time, and then cas restarts from 0.
				if(cas < 0.3f)
				{
					cas += Time.deltaTime;
				}
				else
				{
					coll.gameObject.GetComponent<Stats>().HPMinus(damage, transform.position);
					cas = 0;
				}
			}
			else if(tag == "mob")
				idmg.Hit(damage, 0);
			else if(tag == "mobpart")
				idmg.Hit(damage, 0);
			else if(tag == "fish")
				coll.gameObject.GetComponent<FishAI>().Hit(damage, 0);
			else if(tag == "enemy")
				idmg.Hit(damage, 0);
			else if(tag == "enemy1")
				idmg.Hit(damage, 0);
			else if(tag == "enemy2")
				idmg.Hit(damage, 0);
			else if(tag == "villager")
				idmg.Hit(damage, 0);
			else if(tag == "enemyNightBuilder1")
				idmg.Hit(damage, 0);
			else if(tag == "enemyNightBuilder2")
				idmg.Hit(damage, 0);
			else if(tag == "enemyNightBuilder3")
				idmg.Hit(damage, 0);
			else if(tag == "enemyNightShooter")
				idmg.Hit(damage, 0);
			else if(tag == "trader1")
				idmg.Hit(damage, 0);
			else if(tag == "builder16")
				idmg.Hit(damage, 0);
			else if(tag == "shooter16")
				idmg.Hit(damage, 0);
			else if(tag == "boat")
			{
				var bb = coll.gameObject.GetComponent<BaseBoat>();
				// Boats with id 2 take no damage. Other boats take 0.5 divided by damageReduction
				// once every 2 s, so a damageReduction of 2 gives 0.25.
				if(bb && bb.id != 2)
				{
					if(boatTimer <= 0)
					{
						idmg.Hit(.5f / bb.damageReduction, 0);
						boatTimer = 2;
					}
					else
						boatTimer -= Time.deltaTime;
				}
			}
		}
	}
}
