/*
 * Passes damage calls and the Kaput flag to the IDamegable component it looks up on damageObject
 * at each call. Pasca is fixed at false.
 */
using UnityEngine;

public class DamageTransferGameObject : MonoBehaviour, IDamegable
{
	public GameObject damageObject;

	public bool Kaput
	{
		get
		{
			return damageObject.GetComponent<IDamegable>().Kaput;
		}
		set
		{
			damageObject.GetComponent<IDamegable>().Kaput = value;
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
		damageObject.GetComponent<IDamegable>().Hit(damage, player);
	}

	public void Hit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		// Only the two five-argument methods test damageObject first; the bool cast on a
		// UnityEngine.Object is false for both null and destroyed objects.
		if ((bool)(Object)damageObject)
		{
			damageObject.GetComponent<IDamegable>().Hit(damage, enemy, player, force, radius);
		}
	}

	public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		if ((bool)(Object)damageObject)
		{
			damageObject.GetComponent<IDamegable>().KillOnHit(damage, enemy, player, force, radius);
		}
	}
}
