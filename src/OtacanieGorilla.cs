/*
 * Head controller for a GorillaAI parent. It sets typ and dohraca from parentAI.distance, the
 * attack animation and the parent's own target, and aims the head at that target. The body turns
 * toward the head in blends of about 0.35 seconds.
 */
using UnityEngine;

public class OtacanieGorilla : MonoBehaviour
{
	private float ang;

	private float attackTimer = 0f;

	private GorillaAI parentAI;

	private float t = 2f;

	private GameObject player;

	private Quaternion bodyRotation;

	private Quaternion headRotation;

	private float randomAngleReduction;

	private void Start()
	{
		ang = Random.Range(0f, 30f);
		player = GameObject.FindGameObjectWithTag("Player");
		parentAI = base.transform.parent.GetComponent<GorillaAI>();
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
		// Any target other than the object tagged Player forces typ 1, whatever the distance.
		if ((bool)parentAI.target && parentAI.target != player)
		{
			parentAI.typ = 1;
		}
		else if (parentAI.typ != 2)
		{
			// Outside typ 2, a running attack animation gives typ 0. Otherwise distance below 6.25
			// gives typ 1, below 36 without mozes gives typ 0, and anything else gives typ 1.
			if (parentAI.objWithAnim.GetComponent<Animation>().IsPlaying("attack"))
			{
				parentAI.typ = 0;
			}
			else if (distance < 6.25f)
			{
				parentAI.typ = 1;
			}
			else if (distance < 36f && !parentAI.mozes)
			{
				parentAI.typ = 0;
			}
			else
			{
				parentAI.typ = 1;
			}
		}
		else if (distance < 2.25f)
		{
			parentAI.dohraca = true;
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
		else
		{
			parentAI.dohraca = false;
			if (distance < 200f)
			{
				parentAI.agroTimer = 15f;
			}
		}
		if (distance < 2.25f && parentAI.pasca)
		{
			parentAI.pasca = false;
		}
		if ((bool)parentAI.target && parentAI.typ != 1)
		{
			base.transform.LookAt(parentAI.target.transform);
		}
		if (t <= 1f)
		{
			t += Time.deltaTime / 0.35f;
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
			// With ang from 10 to 30, a blend starts once head yaw lies between 30-50 and 310-330.
			if (headYaw > 60f - ang && headYaw < 300f + ang)
			{
				t = 0f;
				bodyRotation = base.transform.parent.rotation;
				headRotation = Quaternion.Euler(0f, base.transform.rotation.eulerAngles.y, 0f);
			}
		}
		else
		{
			ang = Random.Range(10f, 30f);
			randomAngleReduction = Random.Range(1f, 2f);
			t = 100f;
		}
	}
}
