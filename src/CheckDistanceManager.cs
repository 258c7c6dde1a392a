using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every few frames checks each mob of goGroup (filled by CheckDistance, cleared on a map load)
/// against the player and stops the animations of those farther than distance.
/// </summary>
public class CheckDistanceManager : MonoBehaviour
{
	public static List<GameObject> goGroup = new List<GameObject>();
	public float distance = 80f;

	void Update()
	{
		if (Time.frameCount % 15 != 0 || !Stats.instance)
			return;
		Vector3 player = Stats.instance.transform.position;
		foreach (GameObject go in goGroup)
		{
			if (!go)
				continue;
			CheckDistance cd = go.GetComponent<CheckDistance>();
			bool near = cd.pet || (go.transform.position - player).sqrMagnitude < distance * distance;
			if (cd.near == near)
				continue;
			cd.near = near;
			foreach (Animation a in go.GetComponentsInChildren<Animation>())
				a.enabled = near;
		}
	}
}
