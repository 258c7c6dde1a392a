/*
 * Loose body piece that reacts only physically. It always reports Kaput, ignores the short Hit,
 * and treats KillOnHit like Hit: it pushes its Rigidbody and adds random spin.
 */
using UnityEngine;

public class MobPart : MonoBehaviour, IDamegable
{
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
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		Rigidbody body = GetComponent<Rigidbody>();
		if (radius > 0f)
		{
			body.AddExplosionForce(force, enemy, radius);
		}
		else
		{
			// Without a radius, the push goes horizontally away from the source with an upward
			// part of 1, unnormalised. A source due west gives (1,1,0)·force.
			Vector2 away = new Vector2(base.transform.position.x - enemy.x, base.transform.position.z - enemy.z).normalized;
			Vector3 pushDirection = new Vector3(away.x, 1f, away.y);
			body.AddForce(pushDirection * force);
		}
		body.angularVelocity += new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180));
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		Hit(damage, enemy, player, force, radius);
	}
}
