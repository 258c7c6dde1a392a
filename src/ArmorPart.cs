/*
 * Armor piece that takes no damage itself. Ordinary hits only push the linked scorpionMotherAI
 * into typ 2 with a 15-second agroTimer, and lethal hits go to it unchanged. It always reports
 * Kaput as true and Pasca as false.
 */
using UnityEngine;

public class ArmorPart : MonoBehaviour, IDamegable, IHPShowable
{
	public EnemyBar enemyBar;

	public ScorpionMotherAI scorpionMotherAI;

	public EnemyBar EBar => enemyBar;

	public bool Kaput
	{
		get
		{
			return true;
		}
		set
		{
		}
	}

	public bool Pasca
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public void Hit(float damage, int player)
	{
		// Only a typ below 2 is raised, so a higher state keeps its value and its running timer.
		if ((bool)scorpionMotherAI && scorpionMotherAI.typ < 2)
		{
			scorpionMotherAI.typ = 2;
			scorpionMotherAI.agroTimer = 15f;
		}
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		if ((bool)scorpionMotherAI && scorpionMotherAI.typ < 2)
		{
			scorpionMotherAI.typ = 2;
			scorpionMotherAI.agroTimer = 15f;
		}
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		if ((bool)scorpionMotherAI)
		{
			scorpionMotherAI.KillOnHit(damage, enemy, player, force, radius);
		}
	}
}
