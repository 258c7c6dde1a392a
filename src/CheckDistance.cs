using UnityEngine;

/// <summary>
/// On a mob: joins CheckDistanceManager's group, which stops its animations while it is far from
/// the player. The pet is always animated.
/// </summary>
public class CheckDistance : MonoBehaviour
{
	public bool pet;
	/// <summary>Animated now (set by the manager).</summary>
	internal bool near = true;

	void Start()
	{
		if (CheckDistanceManager.goGroup != null && !CheckDistanceManager.goGroup.Contains(gameObject))
			CheckDistanceManager.goGroup.Add(gameObject);
	}

	void OnDestroy()
	{
		if (CheckDistanceManager.goGroup != null)
			CheckDistanceManager.goGroup.Remove(gameObject);
	}

	public void IamPet(bool pet)
	{
		this.pet = pet;
	}
}
