/*
 * Head controller for an AztecAI parent. Each frame it picks typ 0 or 1 by distance unless typ is
 * already 2, and aims at the player chosen by pId while typ isn't 1. It sets dohraca when typ is 2
 * and distance is under 2.25, and turns the body toward the head in blends of about a quarter
 * second.
 */
using UnityEngine;

public class Otacanie3Aztec : MonoBehaviour
{
	private GameObject[] target;

	private float ang;

	private float cas = 0f;

	private AztecAI parentAI;

	private float t = 2f;

	private Quaternion bodyRotation;

	private Quaternion headRotation;

	private float randomAngleReduction;

	private void Start()
	{
		ang = Random.Range(20f, 50f);
		parentAI = base.transform.parent.GetComponent<AztecAI>();
		target = new GameObject[3];
		target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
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
		// While pasca is set, typ stays 0 and nothing else runs until distance falls below 1.5.
		if (parentAI.pasca)
		{
			if (distance < 1.5f)
			{
				parentAI.pasca = false;
			}
			parentAI.typ = 0;
			return;
		}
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
			// When pId is 2 and the pet wasn't found at Start, it is fetched from
			// Inventory.mojaOpica.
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
		if (t <= 1f)
		{
			t += Time.deltaTime / 0.25f;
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
			// After a blend, and on the first frame while t is 2, the thresholds are re-rolled and
			// the next frames wait for the head to turn.
			t = 100f;
		}
	}
}
