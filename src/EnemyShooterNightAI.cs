using UnityEngine;

/// <summary>
/// Night shooter (the old shooter gorilla, ids 2 and 5; tag "enemyNightShooter", head
/// Otacanie20NightS): EnemyShooterAI's archer. A dead one with respawn set is saved at startPos.
/// </summary>
public class EnemyShooterNightAI : EnemyShooterAI
{
	public bool respawn;
	internal Vector3 startPos;
	/// <summary>
	/// The head's chosen target sits in slot 0.
	/// </summary>
	public GameObject[] player = new GameObject[3];

	void Start()
	{
		startPos = transform.position;
	}
}
