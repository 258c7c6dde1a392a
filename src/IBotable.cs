using UnityEngine;

/// <summary>
/// Something that can ride a boat: the player (Stats), the pet and the mobs that board.
/// </summary>
public interface IBotable
{
	/// <summary>(true, boat) boards, (false, null) leaves, (float hp) updates the boat's HP.</summary>
	void UpdateBoat(params object[] parameters);

	void SetBoat();

	void UnsetBoat();

	Transform myTransform { get; }

	GameObject myGameobject { get; }

	bool IsPlayer { get; }

	bool IsPet { get; }

	bool AIDriveMode { get; }
}
