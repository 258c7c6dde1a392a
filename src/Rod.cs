using UnityEngine;

/// <summary>
/// The fishing rod in the player's hand. Builder charges it (anim) and lets go with a power; the
/// rod then throws a float (Plavak) ahead. A cast float is reeled in with PritahujPlavak, a
/// hooked fish is pulled by Builder (ryba) with the reel sound (navijakSound).
/// </summary>
public class Rod : MonoBehaviour
{
	public bool anim;
	public int power;
	public bool nahodene;
	public GameObject _plavak;
	public GameObject plavak;
	public GameObject ryba;
	public GameObject navijakSound;
	/// <summary>Throw speed for each point of power.</summary>
	public float throwSpeed = 0.25f;
	/// <summary>Reel speed in units a second.</summary>
	public float reelSpeed = 4f;

	private bool charging;

	void Update()
	{
		if (anim && !charging)
		{
			charging = true;
			Fishing(0);
		}
		if (power > 0)
			Cast();
	}

	private void Cast()
	{
		Transform player = transform.root;
		plavak = (GameObject)Instantiate(_plavak, transform.position, Quaternion.identity);
		plavak.GetComponent<Plavak>().rod = this;
		plavak.GetComponent<Rigidbody>().velocity = (player.forward + Vector3.up * 0.5f).normalized * power * throwSpeed;
		power = 0;
		charging = false;
		nahodene = true;
		Fishing(1);
	}

	/// <summary>Stops the reel sound once nothing is being reeled; a float that is gone ends the cast.</summary>
	public void CheckNavijak()
	{
		if (!plavak)
			nahodene = false;
		if (navijakSound && !ryba)
		{
			Destroy(navijakSound);
			navijakSound = null;
		}
	}

	/// <summary>The cast failed or ended: the rod is lowered.</summary>
	public void FifhingAnim2()
	{
		charging = false;
		Fishing(2);
	}

	/// <summary>Pulls the cast float toward the player; at the player the cast ends.</summary>
	public void PritahujPlavak()
	{
		if (!plavak)
			return;
		if (!navijakSound)
			Sound.Play(Sound.clip[185], 1f, true, out navijakSound);
		Vector3 target = transform.root.position;
		target.y = plavak.transform.position.y;
		plavak.transform.position = Vector3.MoveTowards(plavak.transform.position, target, reelSpeed * Time.deltaTime);
		if ((plavak.transform.position - target).sqrMagnitude < 2f)
		{
			Destroy(plavak);
			plavak = null;
			nahodene = false;
			CheckNavijak();
			FifhingAnim2();
		}
	}

	/// <summary>Also called to take down a cast when the rod is put away or the game pauses.</summary>
	public void OnDestroy()
	{
		if (plavak)
			Destroy(plavak);
		if (navijakSound)
			Destroy(navijakSound);
		plavak = navijakSound = null;
		nahodene = anim = charging = false;
		power = 0;
		Fishing(2);
	}

	private void Fishing(int phase)
	{
		CamAnimation camAnimation = transform.root.GetComponentInChildren<CamAnimation>();
		if (camAnimation)
			camAnimation.Fishing(phase);
	}
}
