using UnityEngine;
using System;

/// <summary>
/// Land motor of the player and the mobs: walking, jumping, falling (with fall damage for the
/// player), ladders and wall climbing (pavuk), moved through the CharacterCollider. Only one of
/// this and CharacterMotorSwimming is enabled at a time.
/// </summary>
public class CharacterMotor : MonoBehaviour {
	[NonSerialized] public Vector3 inputMoveDirection = Vector3.zero;
	/// <summary>A queued move (a ladder step); it runs for stepTime and is then cleared.</summary>
	[NonSerialized] public Vector3 inputMove = Vector3.zero;
	[NonSerialized] public bool inputJump;
	[NonSerialized] public bool holdingInputJump;
	/// <summary>The next jump leaves the water: it is higher, to climb onto a block or a boat.</summary>
	[NonSerialized] public bool jumpFromWater;
	/// <summary>Climbs up a wall it walks into, as a spider.</summary>
	[NonSerialized] public bool pavuk;
	/// <summary>Falling fast (into water, the caller splashes).</summary>
	[NonSerialized] public bool padamDoVody;
	/// <summary>Jumped out of the water; the caller splashes and clears it.</summary>
	[NonSerialized] public bool skokDoVody;
	/// <summary>Height where the fall began and where it ended; both 0 while none counts (water resets them).</summary>
	[NonSerialized] public float startposition, endposition;
	[HideInInspector] public CharacterCollider character;

	private Inventory inv;
	private Stats stats;
	private bool jumping;
	private bool falling;
	private float inputMoveTime;

	private const float moveSpeed = 6;
	private const float maxAcceleration = 8;
	private const float airAcceleration = 2;
	private const float gravity = 20;
	private const float maxFallSpeed = 20;
	private const float jumpSpeed = 7.5f;
	private const float waterJumpSpeed = 9;
	private const float climbSpeed = 3;
	private const float stepTime = 0.5f;
	/// <summary>Falls up to this height do no harm; each metre more takes 8 HP.</summary>
	private const float safeFall = 4;

	private void Awake()
	{
		character = GetComponent<CharacterCollider>();
		// Inventory and Stats are read only on the object tagged Player.
		inv = GetComponent<Inventory>();
		stats = GetComponent<Stats>();
	}

	private void Start()
	{
		// A fall cut by a save (an island crossing) goes on in the next scene.
		if (transform.tag == "Player")
			startposition = Prefs.GetFloat("startposition", 0);
	}

	public void SaveStartPosition()
	{
		Prefs.SetFloat("startposition", falling ? startposition : 0);
	}

	public bool IsGrounded()
	{
		return character.IsGrounded();
	}

	private void FixedUpdate()
	{
		// A flying player is moved by its input controller alone.
		if (GameState.IsPause || !GameState.IsPlaying || (transform.tag == "Player" && (inv.dead || inv.crafting)) || character.charInput && character.charInput.flying) {
			return;
		}

		Vector3 velocity = character.GetVelocity() / Time.deltaTime;
		bool grounded = IsGrounded();
		bool ladder = character.charInput && character.charInput.ladder;

		ApplyMoving(ref velocity, grounded);
		if (ladder || inputMove.sqrMagnitude > 0) {
			ApplyLadder(ref velocity);
		} else {
			ApplyJumping(ref velocity, grounded);
			ApplyGravity(ref velocity, grounded);
		}
		ApplyFalling(velocity, grounded || ladder);

		character.Move(velocity * Time.deltaTime);
	}

	private void ApplyMoving(ref Vector3 velocity, bool grounded) {
		Vector3 desiredVelocity = inputMoveDirection * moveSpeed;
		Vector3 dV = desiredVelocity - new Vector3(velocity.x, 0, velocity.z);
		dV.y = 0;
		velocity += Vector3.ClampMagnitude(dV, grounded ? maxAcceleration : airAcceleration);
		// A climber walking into a wall goes up it.
		if (pavuk && inputMoveDirection.sqrMagnitude > 0) {
			velocity.y = climbSpeed;
		}
	}

	private void ApplyLadder(ref Vector3 velocity) {
		jumping = false;
		velocity.y = inputMove.y;
		if (inputMove.sqrMagnitude > 0 && (inputMoveTime += Time.deltaTime) >= stepTime) {
			inputMove = Vector3.zero;
			inputMoveTime = 0;
		}
	}

	private void ApplyJumping(ref Vector3 velocity, bool grounded) {
		if (grounded && !pavuk) {
			if (jumping && velocity.y <= 0) {
				jumping = false;
			}
			if (inputJump && !jumping) {
				jumping = true;
				velocity.y = jumpFromWater ? waterJumpSpeed : jumpSpeed;
				if (jumpFromWater) {
					jumpFromWater = false;
					skokDoVody = true;
				}
			}
		} else if (jumping && velocity.y > 0 && !holdingInputJump && !inputJump) {
			// A jump let go early rises less.
			velocity.y -= gravity * Time.deltaTime;
		}
	}

	private void ApplyGravity(ref Vector3 velocity, bool grounded) {
		if (pavuk && inputMoveDirection.sqrMagnitude > 0) {
			return;
		}
		velocity.y -= gravity * Time.deltaTime;
		velocity.y = Mathf.Max(velocity.y, -maxFallSpeed);
	}

	/// <summary>
	/// Keeps the highest point of a fall; landing the player more than safeFall below it costs HP.
	/// </summary>
	private void ApplyFalling(Vector3 velocity, bool grounded) {
		float y = character.pos.y;
		padamDoVody = !grounded && velocity.y < -maxFallSpeed / 2;
		if (!grounded) {
			if (!falling) {
				falling = true;
				if (startposition == 0) startposition = y;
			}
			startposition = Mathf.Max(startposition, y);
			return;
		}
		if (falling) {
			falling = false;
			endposition = y;
			float fall = startposition - endposition;
			if (stats && startposition != 0 && fall > safeFall && GameManager.survival) {
				stats.HPMinus(Mathf.RoundToInt((fall - safeFall) * 8));
			}
		}
		startposition = endposition = 0;
	}
}
