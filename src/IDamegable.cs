using UnityEngine;

/// <summary>
/// Anything that takes hits: mobs, enemies, boats, traps and their parts. The player is not one;
/// damage to the player goes through Stats.HPMinus.
/// </summary>
public interface IDamegable
{
	/// <summary>Dead (destroyed) flag.</summary>
	bool Kaput { get; set; }

	/// <summary>Caught in a trap.</summary>
	bool Pasca { get; set; }

	/// <summary>player: 1 when the player caused the hit (the default, as arrows call it), 0 otherwise, -1 a trap.</summary>
	void Hit(float damage, int player = 1);

	/// <summary>enemy is the attacker's position; force knocks back, radius 0 means no area.</summary>
	void Hit(float damage, Vector3 enemy, int player, float force, float radius = 0f);

	void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius);
}
