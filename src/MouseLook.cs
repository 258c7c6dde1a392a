using UnityEngine;

/// <summary>
/// Mouse look on the player: yaw turns the player, pitch turns the camera's parent (the pivot
/// whose x angle the save keeps). Sensitivity and inverting come from the settings. SetDAngle turns
/// the player toward an auto-aim target over the next frames.
/// </summary>
public class MouseLook : MonoBehaviour
{
	public Transform pivot;
	public float minimumY = -85f;
	public float maximumY = 85f;
	/// <summary>Degrees a second the auto-aim turns.</summary>
	public float aimSpeed = 120f;

	private Inventory inventory;
	private float dAngle;

	void Awake()
	{
		inventory = GetComponent<Inventory>();
	}

	void Update()
	{
		if (GameState.IsPause || !GameState.IsPlaying || GameState.sleep || inventory.crafting || inventory.dead)
			return;
		Options1 o = Options1.instance;
		float x = Input.GetAxis("Mouse X") * o.sensitivity * (o.invertlook ? -1 : 1);
		float y = Input.GetAxis("Mouse Y") * o.sensitivity * (o.invertlookx ? -1 : 1);
		float d = Mathf.Clamp(dAngle, -aimSpeed * Time.deltaTime, aimSpeed * Time.deltaTime);
		dAngle -= d;
		transform.Rotate(0, x + d, 0);
		float pitch = pivot.localEulerAngles.x;
		if (pitch > 180)
			pitch -= 360;
		pivot.localEulerAngles = new Vector3(Mathf.Clamp(pitch - y, minimumY, maximumY), 0, 0);
	}

	/// <summary>Turns the player by angle degrees (positive to the right).</summary>
	public void SetDAngle(float angle)
	{
		dAngle = angle;
	}
}
