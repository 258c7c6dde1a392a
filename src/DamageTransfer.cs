/*
 * Forwards every damage call and the Kaput flag to aiScript, which must implement IDamegable.
 * Pasca is fixed at false. The health bar is this component's own enemyBar, so a collider on one
 * object can feed damage to an AI on another.
 */
using UnityEngine;

public class DamageTransfer : MonoBehaviour, IDamegable, IHPShowable
{
	public Component aiScript;

	public EnemyBar enemyBar;

	public EnemyBar EBar => enemyBar;

	public bool Kaput
	{
		get
		{
			return ((IDamegable)(object)aiScript).Kaput;
		}
		set
		{
			((IDamegable)(object)aiScript).Kaput = value;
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
		((IDamegable)(object)aiScript).Hit(damage, player);
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		((IDamegable)(object)aiScript).Hit(damage, enemy, player, force, radius);
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		((IDamegable)(object)aiScript).KillOnHit(damage, enemy, player, force, radius);
	}
}
