/*
 * Head controller for a BunnyAI parent. It measures squared distances to one or two players
 * itself, picks the nearer, and from that sets typ, the aggro timer and the head aim. When close
 * in survival mode with typ 2, it damages player 0 every 0.3 seconds. The body follows the head
 * only while the player is near or typ is 2.
 */
using UnityEngine;

public class OtacanieBunny : MonoBehaviour
{
	public GameObject objWithAnim;

	public GameObject[] target;

	private int tId;

	private float ang;

	private float attackTimer = 0f;

	private BunnyAI parentAI;

	private Stats[] stats;

	public float distance = 0f;

	private float t = 2f;

	private GameObject player;

	private Quaternion bodyRotation;

	private Quaternion headRotation;

	private float randomAngleReduction;

	private void Start()
	{
		ang = Random.Range(0f, 30f);
		parentAI = base.transform.parent.GetComponent<BunnyAI>();
		target = new GameObject[2];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		player = target[0];
	}

	private void Update()
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
		{
			return;
		}
		if (parentAI.kaput)
		{
			return;
		}
		if (!target[0])
		{
			target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		}
		if (GameManager.mpl && GameManager.mpmode == MultiplayerModes.TAG)
		{
			return;
		}
		// Squared distance; in water the player's position is raised by one unit. Outside
		// multiplayer player 2 counts as infinitely far, so tId stays 0.
		float player1Distance = (parentAI.swimmingMotor.IsInWater() ? Vector3.SqrMagnitude(base.transform.position - (target[0].transform.position + Vector3.up)) : Vector3.SqrMagnitude(base.transform.position - target[0].transform.position));
		if (parentAI.pasca)
		{
			if (player1Distance < 1.5f)
			{
				parentAI.pasca = false;
			}
			parentAI.typ = 0;
			return;
		}
		float player2Distance = (parentAI.swimmingMotor.IsInWater() ? (GameManager.mpl ? Vector3.SqrMagnitude(base.transform.position - (target[1].transform.position + Vector3.up)) : float.MaxValue) : (GameManager.mpl ? Vector3.SqrMagnitude(base.transform.position - target[1].transform.position) : float.MaxValue));
		distance = Mathf.Min(player1Distance, player2Distance);
		tId = ((!GameManager.mpl || player1Distance < player2Distance) ? 0 : 1);
		// Squared thresholds: 6.25 is 2.5 units, 400 is 20 and 900 is 30; within 30 units typ
		// becomes 1, beyond that 0.
		if (parentAI.typ != 2)
		{
			if (parentAI.stojim)
			{
				parentAI.typ = 0;
			}
			else if (distance < 6.25f)
			{
				parentAI.typ = 1;
			}
			else if (distance < 900f)
			{
				if (distance > 400f)
				{
					base.transform.localEulerAngles = Vector3.zero;
				}
				parentAI.typ = 1;
			}
			else
			{
				parentAI.typ = 0;
			}
		}
		else if (distance < 200f)
		{
			parentAI.agroTimer = 15f;
		}
		else if (distance > 400f)
		{
			if (parentAI.agroTimer > 0f)
			{
				parentAI.agroTimer -= Time.deltaTime;
			}
			else
			{
				base.transform.localEulerAngles = Vector3.zero;
				parentAI.typ = 1;
			}
		}
		// Beyond 100 units typ becomes -1, whatever was set above.
		if (distance > 10000f)
		{
			parentAI.typ = -1;
		}
		if (distance < 100f || parentAI.typ == 2)
		{
			base.transform.LookAt(target[tId].transform.position + Vector3.up * 1.5f);
			if (t <= 1f)
			{
				t += Time.deltaTime / 0.6f;
				base.transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
			}
			else if (t == 100f)
			{
				float headYaw = base.transform.localEulerAngles.y;
				if (headYaw < 0f)
				{
					headYaw += 360f;
				}
				// With ang rolled from 50 to 80 the upper bound is at least 360, so only the lower
				// bound, -20 to 10, decides.
				if (headYaw > 60f - ang && headYaw < 310f + ang)
				{
					t = 0f;
					bodyRotation = base.transform.parent.rotation;
					headRotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
				}
			}
			else
			{
				ang = Random.Range(50f, 80f);
				randomAngleReduction = Random.Range(1f, 2f);
				t = 100f;
			}
			if (!(distance < 1.5f) || !GameManager.survival)
			{
				return;
			}
			if (parentAI.pasca)
			{
				parentAI.pasca = false;
			}
			if (parentAI.typ != 2)
			{
				return;
			}
			// Attacks only after 0.3 seconds of accumulated time within squared distance 1.5,
			// about 1.22 units.
			if (attackTimer < 0.3f)
			{
				attackTimer += Time.deltaTime;
				return;
			}
			attackTimer = 0f;
			if (tId == 0 && (bool)target[tId].GetComponent<Stats>())
			{
				// With petUpgrade 1 the pet's Attack is also called with this bunny.
				if (Inventory.petUpgrade == 1)
				{
					PetAI.instance.Attack(base.gameObject, false);
				}
				target[tId].transform.GetComponent<Stats>().HPMinus(parentAI.damage, base.transform.position);
			}
		}
	}
}
