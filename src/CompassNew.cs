/*
 * Turns this UI element about Z to track the Player object's yaw each frame; when forward is true
 * the angle is reversed, so yaw 90 gives 270.
 */
using UnityEngine;

public class CompassNew: MonoBehaviour
{
	private Transform player;

	private RectTransform rectTransform;

	public bool forward = true;

	private void Awake()
	{
		rectTransform = GetComponent<RectTransform>();
		// Needs an active object named Player in the scene when Awake runs.
		player = GameObject.Find("Player").transform;
	}

	private void OnEnable()
	{
		rectTransform.rotation = Quaternion.Euler(0, 0, (forward ? (360 - player.eulerAngles.y) : player.eulerAngles.y));
	}

	private void Update()
	{
		rectTransform.rotation = Quaternion.Euler(0, 0, (forward ? (360 - player.eulerAngles.y) : player.eulerAngles.y));
	}
}
