/*
 * Turns a villager's head and body. From the parent's name, the VillagerAI.Utok flag and the time
 * of day it sets the parent's typ and dohraca and chooses what the head looks at: the player or
 * the hut "Domorodci Chyza". On island 8 that hut is first moved to a fixed position. The body
 * then follows the head in short blends.
 */
using UnityEngine;

public class Otacanie3 : MonoBehaviour
{
	private GameObject[] target;

	private Transform targetDom;

	private float ang;

	private float cas = 0f;

	private VillagerAI parentAI;

	private DayNight den;

	private GameObject chyza;

	private float t = 2f;

	private Quaternion bodyRotation;

	private Quaternion headRotation;

	private float randomAngleReduction;

	private void Start()
	{
		ang = Random.Range(20f, 50f);
		parentAI = base.transform.parent.GetComponent<VillagerAI>();
		den = FindObjectOfType<DayNight>();
		chyza = GameObject.Find("Domorodci Chyza");
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
		targetDom = chyza.transform;
		if (GameManager.GetIslandID() == 8)
		{
			chyza.transform.position = new Vector3(168f, 24f, 215f);
		}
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
		float distance = parentAI.distance;
		if (parentAI.pasca)
		{
			if (distance < 1.5f)
			{
				parentAI.pasca = false;
			}
			parentAI.typ = 0;
			return;
		}
		// Parents whose name contains "zachod" or "basic" stand at typ 0 and stare at their player
		// unless Utok is set.
		if (base.transform.parent.name.Contains("zachod") && !VillagerAI.Utok)
		{
			if (parentAI.pId == 2 && target[2] == null)
			{
				target[2] = Inventory.mojaOpica;
			}
			parentAI.typ = 0;
			base.transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
		}
		else if (base.transform.parent.name.Contains("basic") && !VillagerAI.Utok)
		{
			if (parentAI.pId == 2 && target[2] == null)
			{
				target[2] = Inventory.mojaOpica;
			}
			parentAI.typ = 0;
			base.transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
		}
		else if ((den.GetTime() < 1200f && den.GetTime() > 200f) || VillagerAI.Utok)
		{
			if (parentAI.typ != 2)
			{
				if (distance < 36f)
				{
					parentAI.typ = 0;
				}
				else
				{
					parentAI.typ = 1;
				}
				base.transform.localEulerAngles = Vector3.zero;
			}
			if (parentAI.typ != 1)
			{
				if (parentAI.pId == 2 && target[2] == null)
				{
					target[2] = Inventory.mojaOpica;
				}
				base.transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
				if (parentAI.typ == 2 && distance < 2.25f)
				{
					parentAI.dohraca = true;
				}
				else
				{
					parentAI.dohraca = false;
				}
			}
		}
		else
		{
			// Outside that window the villager walks to the hut and stops within 3 units; this is
			// a plain distance, not squared.
			float hutDistance = Vector3.Distance(base.transform.position, targetDom.position);
			if (hutDistance < 3f)
			{
				parentAI.typ = 0;
			}
			else
			{
				parentAI.typ = 1;
			}
			base.transform.LookAt(targetDom);
		}
		if (t <= 1f)
		{
			t += Time.deltaTime / 0.25f;
			// t * randomAngleReduction reaches 1 once t is 1 / randomAngleReduction, e.g. 0.5 with
			// 2, and Lerp clamps beyond that, so the body completes the turn early and holds it.
			base.transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
			return;
		}
		if (t == 100f)
		{
			float headYaw = base.transform.localEulerAngles.y;
			if (headYaw < 0f)
			{
				headYaw += 360f;
			}
			// A blend starts once local yaw lies between 60 - ang and 300 + ang; with ang from 20
			// to 50 that is 10-40 to 320-350.
			if (headYaw > 60f - ang && headYaw < 300f + ang)
			{
				t = 0f;
				bodyRotation = base.transform.parent.rotation;
				headRotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
			}
		}
		else
		{
			ang = Random.Range(20f, 50f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}
}
