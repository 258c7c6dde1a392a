using UnityEngine;

/// <summary>
/// The binocular: zoomID 0 is closed, 1 to 3 are the zoom steps (field of view from fov). The
/// wheel steps the zoom; the view goes through the binocular effect on the camera.
/// </summary>
public class Dalekohlad : MonoBehaviour
{
	public int zoomID;
	public Camera cam;
	public float[] fov = { 60f, 30f, 15f, 7.5f };

	/// <summary>Opens the binocular (step 0) or moves the zoom by step.</summary>
	public void UseBinocular(int step)
	{
		zoomID = Mathf.Clamp(zoomID + step, 1, fov.Length - 1);
		Zoom();
	}

	public void CloseBinocular()
	{
		zoomID = 0;
		GetComponent<Inventory>().binocularId = -1;
		Zoom();
	}

	private void Zoom()
	{
		cam.fieldOfView = fov[zoomID];
		if (cam.GetComponent<BinocularPostEffect>())
			cam.GetComponent<BinocularPostEffect>().enabled = zoomID > 0;
	}
}
