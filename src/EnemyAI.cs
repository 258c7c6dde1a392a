using System.Collections;
using UnityEngine;

/// <summary>
/// Night enemy of the boss's family (the turtle, ids 0, 6 and 8; its head is Otacanie1): it walks,
/// swims, wanders and bites like EnemyNightBossAI, but its hits and death leave the boss camp alone
/// and count as a night kill. A dead one with respawn set is saved at startPos (EnemyGenerator).
/// </summary>
public class EnemyAI : EnemyNightBossAI, IDamegable
{
	public bool respawn;
	internal Vector3 startPos;

	void Start()
	{
		startPos = transform.position;
	}

	/// <summary>
	/// Without a player (a walk off the island, the tower reached) the kill counts for nobody.
	/// </summary>
	public new virtual void Hit(float damage, int player = 0)
	{
		if (TakeHit(damage, player)) {
			ragdollControl.TurnOn();
			Die(damage);
		}
	}

	public new virtual void Hit(float damage, Vector3 enemy, int player, float force, float radius = 0f)
	{
		if (TakeHit(damage, player)) {
			Knockback(enemy, force, radius);
			Die(damage);
		}
	}

	/// <summary>
	/// Dies at once without kill, stats or experience.
	/// </summary>
	public new void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius)
	{
		HP = 0;
		GetComponent<CharacterMotor>().inputJump = true;
		if (!kaput) {
			Knockback(enemy, force, radius);
			Die(damage);
		}
	}

	/// <summary>
	/// Takes the damage and turns to chase; true when this hit kills. A player above 0 gets the kill.
	/// </summary>
	bool TakeHit(float damage, int player)
	{
		HP -= damage;
		GetComponent<CharacterMotor>().inputJump = true;
		typ = 2;
		if (HP > 0 || kaput) {
			if (sfxHit.Length > 0 && player > 0) Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
			if (materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
			return false;
		}
		if (player > 0) {
			Statistika.instance.OnKill("enemy");
			Level.instance.AddExp(45);
			if (GameManager.mpl && GameManager.mpmode == 2)
				foreach (Stats stat in FindObjectsOfType<Stats>())
					stat.UpdateKills(player);
		}
		return true;
	}

	void Knockback(Vector3 enemy, float force, float radius)
	{
		if (radius > 0) {
			ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);
		} else {
			var e = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
			ragdollControl.TurnOnWithForce(new Vector3(e.x, 1, e.y) * force);
		}
	}

	void Die(float damage)
	{
		print(transform.name + " kaput");
		if (sfxDie != -1) Sound.Play(Sound.clip[sfxDie], soundSourceParent);
		kaput = true;
		if (materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
		// 200 is the damage of a walk-off or 'NeEjBlok': no drop.
		StartCoroutine(ReSpawn(damage != 200));
	}

	/// <summary>
	/// Drops an item in survival, then waits for the ragdoll, fades out and is destroyed.
	/// </summary>
	IEnumerator ReSpawn(bool itemOn)
	{
		if (GameManager.survival && itemOn && item.Length > 0) {
			int vyber = Random.Range(0, item.Length);
			GameObject cube = (GameObject)Instantiate(_smallCube, (Vector3)Vector3i.Floor(transform.position) + new Vector3(0.25f * Random.Range(1, 4), 0.25f, 0.25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0));
			SmallCubeCollision small = cube.GetComponent<SmallCubeCollision>();
			small.block = item[vyber];
			if (item[vyber].ibaBuranie)
				small.hp = item[vyber].hp * Random.Range(0.8f, 1f);
			else small.count = 1;
			if (!GameManager.mpl && Inventory.opica != null && Inventory.petId != 1 && Inventory.petUpgrade == 0)
				Inventory.instance.PetZaBananom(Inventory.petId, cube);
		}
		do
			yield return 0;
		while (!ragdollControl.CaneDestroy());
		if (materialAnimation) {
			materialAnimation.Play("DisapearMobMaterialAnimationBody");
			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		} else {
			Destroy(gameObject);
		}
	}
}
