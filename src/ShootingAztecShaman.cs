/*
 * Holds a projectile in front of the owner and then launches it, while shoot is set and the root's
 * IDamegable isn't kaput. When no projectile exists and mozem allows it, Update plays attack,
 * creates gula as a kinematic child of the grandparent and blocks further creation. After 0.8 s it
 * detaches the projectile and sends it forward at 5 units per second. StopShooting shrinks and
 * destroys any live projectile.
 */
using System;
using UnityEngine;

public class ShootingAztecShaman : MonoBehaviour
{
	public bool shoot;

	public GameObject gula;

	private float cas;

	private float cas2;

	private GameObject mojaGula;

	private bool mozem;

	private bool dalej;

	private IDamegable dmg;

	private void Awake()
	{
		cas = (cas2 = 0f);
		mozem = true;
		dmg = base.transform.root.GetComponent<IDamegable>();
	}

	private void Update()
	{
		if (GameState.IsPause || !GameState.IsPlaying || dmg.Kaput)
		{
			return;
		}
		if (shoot)
		{
			cas = (cas2 += Time.deltaTime);
			if (cas > 0f && mozem && mojaGula == null)
			{
				base.transform.parent.GetComponent<Animation>().Play("attack");
				GameObject gameObject = UnityEngine.Object.Instantiate(gula, base.transform.position, base.transform.rotation) as GameObject;
				gameObject.transform.parent = base.transform.parent.parent;
				mojaGula = gameObject;
				mojaGula.transform.GetComponent<Rigidbody>().isKinematic = true;
				mozem = false;
			}
			if (cas > 0.8 && mojaGula != null)
			{
				Vector3 a = mojaGula.transform.TransformDirection(Vector3.forward);
				mojaGula.transform.GetComponent<Rigidbody>().isKinematic = false;
				mojaGula.transform.parent = null;
				mojaGula.transform.GetComponent<Rigidbody>().velocity = a * 5f;
				cas = 0f;
				mozem = false;
				dalej = false;
			}
			// Every 20 s the projectile stops emitting, is destroyed 5 s later and is released
			// from mojaGula, so a new one can be created while the old one fades.
			if (cas2 > 20f)
			{
				if (mojaGula != null)
				{
					mojaGula.GetComponent<ParticleEmitter>().emit = false;
					UnityEngine.Object.Destroy(mojaGula, 5f);
				}
				mojaGula = null;
				mozem = true;
				cas2 = 0f;
			}
		}
	}

	public void StopShooting()
	{
		shoot = (mozem = (dalej = false));
		if (mojaGula != null)
		{
			iTween.ScaleTo(mojaGula, iTween.Hash("scale", new Vector3(0.01f, 0.01f, 0.01f), "time", 0.5f, "easetype", "linear"));
			UnityEngine.Object.Destroy(mojaGula, 0.55f);
		}
	}
}
