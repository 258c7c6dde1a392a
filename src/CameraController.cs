using UnityEngine;

/// <summary>
/// The view mode on the player, switched with the switch-view key: 0 first person, 1 behind the
/// player, 2 in front of it looking back. The camera is moved to views[mode] in its parent.
/// </summary>
public class CameraController : MonoBehaviour
{
	public int mode;
	public Transform cam;
	public Vector3[] views = { Vector3.zero, new Vector3(0, 0.5f, -4f), new Vector3(0, 0.5f, 4f) };

	private Inventory inventory;

	void Awake()
	{
		inventory = GetComponent<Inventory>();
	}

	void Update()
	{
		if (GameState.IsPause || !GameState.IsPlaying || inventory.crafting || !Options1.instance.SwitchView_KeyDown())
			return;
		// Binoculars only work in first person.
		if (GetComponent<Dalekohlad>().zoomID > 0)
			GetComponent<Dalekohlad>().CloseBinocular();
		mode = (mode + 1) % views.Length;
		cam.localPosition = views[mode];
		cam.localEulerAngles = new Vector3(0, mode == 2 ? 180 : 0, 0);
	}
}
