using UnityEngine;
using System;

/// <summary>
/// Water motor of the player and the mobs, the twin of CharacterMotorFlying: slow moves, slow
/// sinking, and with inputEmersion a lift that grows with how deep the body is, so a swimmer floats
/// with the head out. Water is the fluid blocks of the map (the sea is the blocks up to y 20).
/// </summary>
public class CharacterMotorSwimming : MonoBehaviour {
	[NonSerialized] public Vector3 inputMoveDirection = Vector3.zero;
	[NonSerialized] public bool inputEmersion;
	/// <summary>The camera is under the surface (set by CharacterInputController).</summary>
	[NonSerialized] public bool IAmUnderWater;
	[HideInInspector] public CharacterCollider character;

	private Inventory inv;

	private const float moveSpeed = 3;
	private const float maxAcceleration = 8;
	private const float gravity = 10;
	private const float maxFallSpeed = 4;
	/// <summary>The surface stands this far over the top water block (20.7 for the sea).</summary>
	private const float surface = 0.7f;

	private void Awake()
	{
		character = GetComponent<CharacterCollider>();
		// Inventory is only read when the object is tagged Player.
		inv = GetComponent<Inventory>();
	}

	private void FixedUpdate () {
		if (GameState.IsPause || !GameState.IsPlaying || (transform.tag == "Player" && (inv.dead || inv.crafting))) {
			return;
		}

		Vector3 velocity = character.GetVelocity() / Time.deltaTime;
		velocity.y *= 0.98f; // water drag keeps the float steady

		ApplyMoving(ref velocity);
		ApplyGravity(ref velocity);
		ApplyEmersion(ref velocity);

		character.Move(velocity * Time.deltaTime);
	}

	private void ApplyMoving(ref Vector3 velocity) {
		Vector3 desiredVelocity = inputMoveDirection * moveSpeed;
		Vector3 dV = desiredVelocity - new Vector3(velocity.x, 0, velocity.z);
		dV.y = 0;
		velocity = velocity + Vector3.ClampMagnitude(dV, maxAcceleration);
	}

	private void ApplyGravity(ref Vector3 velocity) {
		velocity.y -= gravity * Time.deltaTime;
		velocity.y = Mathf.Max(velocity.y, -maxFallSpeed);
	}

	private void ApplyEmersion(ref Vector3 velocity) {
		if (inputEmersion) {
			float imersionLevel = GetImmersionLevel();
			// Rises and falls with cos between 0 and 1, so a floating swimmer bobs.
			float multiplier = (Mathf.Cos(Time.time * 3) + 1) / 2;
			float mag = new Vector2(velocity.x, velocity.z).magnitude;
			float n = Mathf.Clamp(mag / moveSpeed, 0, 0.3f) * multiplier;
			// Fully under and still gives 20*0.75 = 15 upward, against gravity 10.
			float emersion = 20 * imersionLevel * (0.75f + n);

			velocity.y += emersion * Time.deltaTime;
			velocity.y = Mathf.Min(velocity.y, maxFallSpeed);
		}
	}

	public bool IsInWater() {
		return GetImmersionLevel() > 0;
	}

	/// <summary>0 with the feet at or over the surface, 1 from half the height under it.</summary>
	private float GetImmersionLevel() {
		float imersionLevel = (GetWaterMaxY() - character.pos.y) / (character.height / 2);
		return Mathf.Clamp01(imersionLevel);
	}

	/// <summary>The surface of the water the feet are in, or minus infinity out of water.</summary>
	public float GetWaterMaxY() {
		Map map = Map.instance;
		Vector3i pos = Vector3i.V3ToV3i(character.pos);
		if (!IsWater(map.GetBlock(pos))) {
			return float.NegativeInfinity;
		}
		// The column is followed up to the top water block, at most to the head.
		for (int i = 0; i < Mathf.CeilToInt(character.height) && IsWater(map.GetBlock(pos + Vector3i.up)); i++) {
			pos += Vector3i.up;
		}
		return pos.y + surface;
	}

	private static bool IsWater(DataBlock block) {
		return block.IsFluid() || block.water;
	}
}
