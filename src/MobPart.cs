using UnityEngine;

/// <summary>
/// Loose body part with no health of its own; hits only push its Rigidbody and it always reports
/// Kaput.
/// </summary>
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
		Rigidbody component = GetComponent<Rigidbody>();
		if (radius > 0f)
		{
			component.AddExplosionForce(force, enemy, radius);
		}
		else
		{
			// Without a blast radius the push goes away from the hitter horizontally and upward,
			// scaled by force.
			Vector2 vector = new Vector2(base.transform.position.x - enemy.x, base.transform.position.z - enemy.z).normalized;
			Vector3 force2 = new Vector3(vector.x, 1f, vector.y);
			component.AddForce(force2 * force);
		}
		// Adds up to 180 random spin on each axis for a tumbling effect.
		component.angularVelocity += new Vector3(Random.Range(0, 180), Random.Range(0, 180), Random.Range(0, 180));
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		Hit(damage, enemy, player, force, radius);
	}
}
