using UnityEngine;

/// <summary>
/// On the boss's shield ("Stit"): an arrow that hits it makes the boss turn toward the shooter.
/// </summary>
public class BossDefender : MonoBehaviour
{
	public void OtocSa(GameObject arrow)
	{
		Transform boss = transform.root;
		Vector3 from = arrow.transform.position - arrow.transform.forward * 10f;
		from.y = boss.position.y;
		boss.LookAt(from);
	}
}
