/*
 * Moves a CharacterCollider as a flying body. Each FixedUpdate rebuilds velocity from the
 * collider, steers it toward inputMoveDirection, applies gravity and, when inputEmersion is set,
 * an upward push. The push grows the further the body is below a ceiling from GetAirMaxY, which
 * depends on DayNight time and the player's height.
 */
using UnityEngine;
using System;

public class CharacterMotorFlying : MonoBehaviour {
    [NonSerialized] public Vector3 inputMoveDirection = Vector3.zero;
	public GameObject player;
	private CharacterCollider character;
	private DayNight denNoc;
	public bool parrot;
	public int docasnaVyska;
	[NonSerialized] public bool inputEmersion;

	private Inventory inv;
	
	private const float moveSpeed = 4;
	private const float maxAcceleration = 8;
	private const float gravity = 10;
	private const float maxFallSpeed = 10;

	private void Awake()
	{
		denNoc = FindObjectOfType<DayNight>();
		character = GetComponent<CharacterCollider>();
		player = GameObject.FindWithTag ("Player");
		parrot = false;
		docasnaVyska = 0;
		inv = GetComponent<Inventory>();
	}

	private void FixedUpdate () {
		// A body tagged Player stops while its Inventory reports dead or crafting; other bodies
		// never read inv.
		if (GameState.IsPause || !GameState.IsPlaying || (transform.tag == "Player" && (inv.dead || inv.crafting))) {
			return;
		}

		Vector3 velocity = character.GetVelocity() / Time.deltaTime;
		velocity.y *= 0.98f; // Trick na stabilizaciu velocity
		

		ApplyMoving(ref velocity);
		ApplyGravity(ref velocity);
		ApplyEmersion(ref velocity);
        
        
		character.Move(velocity * Time.deltaTime);
	}

	

	private void ApplyMoving(ref Vector3 velocity) {
		// Velocity moves toward input times 4, changing by at most 8 per physics step rather than
		// per second.
		Vector3 desiredVelocity = inputMoveDirection * moveSpeed;
		Vector3 dV = desiredVelocity - new Vector3(velocity.x, 0, velocity.z);
		velocity = velocity + Vector3.ClampMagnitude(dV, maxAcceleration);
	}

	private void ApplyGravity(ref Vector3 velocity) {
		velocity.y -= gravity * Time.deltaTime;
		// Falls at 10 per second squared, capped at 10 per second downward.
		velocity.y = Mathf.Max (velocity.y, -maxFallSpeed);
	}

	private void ApplyEmersion(ref Vector3 velocity) {
		if(inputEmersion) {
			float imersionLevel = GetImmersionLevel();
			
			// Zvysi a znizi funkciu kosinus medzi 0 a 1
			float multiplier = (Mathf.Cos(Time.time*3) + 1) / 2;
			
			float mag = new Vector2 (velocity.x, velocity.z).magnitude;
			
			// n lies in 0–0.3, scaled by the cosine wave. Example: fully immersed (level 1) at
			// rest gives 20 × 0.75 = 15 upward against gravity 10, a net rise of 5 per second
			// squared.
			float n = Mathf.Clamp (mag / moveSpeed, 0, 0.3f) * multiplier;
			float emersion = 20 * imersionLevel * (0.75f + n); // 0.75 je "maximalny" doplnok

			velocity.y += emersion * Time.deltaTime;
			velocity.y = Mathf.Min (velocity.y, maxFallSpeed);
		}
	}

	public bool IsInAir() {
		return GetImmersionLevel() > 0;
	}
	
	private float GetImmersionLevel() {
		float airMaxY = GetAirMaxY();
		Vector3 pos = transform.position;
		// Level 1 when the body is half its height or more below the ceiling, 0 at or above it.
		float imersionLevel = (airMaxY - pos.y) / (character.height / 2);
		return Mathf.Clamp01(imersionLevel);
	}

	public float GetAirMaxY() {
		float airMaxY;
		// Between times 200 and 1200 the ceiling follows the player: 15 above plus docasnaVyska
		// for a parrot, a fixed 60 while the player is below 20, otherwise 30 above. At other
		// times it is 190.
		if (denNoc.GetTime() < 1200 && denNoc.GetTime() > 200) {
			if (parrot) {
				airMaxY = player.transform.position.y + 15 + docasnaVyska;
			} else if(player.transform.position.y < 20f) {
                airMaxY = 60;
            } else {
				airMaxY = player.transform.position.y + 30;
			}
		} else {
			airMaxY = 190;
		}

		return airMaxY;
	}

	

}
