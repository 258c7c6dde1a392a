/*
 * Renders the surroundings into a cubemap from a hidden, disabled camera placed at this object,
 * and skips all work while the map generates or the game is paused or not playing.
 */
using UnityEngine;

public class OdrazGlass : MonoBehaviour {
	
	public Cubemap cubemap;
	public Camera cam;
	private Transform renderFromPosition;
	private GameObject go;
	public int updateRate = 4; // lower number is faster
	/// <summary>
	/// Static, so every instance counts down one shared timer, and only the instance that finds it
	/// at zero renders.
	/// </summary>
	public static int updateTimer;

	void Start() {
		renderFromPosition = this.transform;
		go = new GameObject( "CubemapCamera" );
		go.hideFlags = HideFlags.HideAndDontSave;
		
		cam = go.gameObject.AddComponent<Camera>();
		cam.enabled = false;
		cam.farClipPlane = 30f;
		cam.nearClipPlane = 0.5f;
		cam.depth = -1f;
		go.GetComponent<Camera>().backgroundColor = Color.black;
		go.GetComponent<Camera>().cullingMask = ~(1<<8);
		updateTimer=updateRate;
	}
	
	void Update() {
		if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying){return;}
		if(updateTimer<=0 ){
			updateTimer=updateRate;
			go.transform.position = renderFromPosition.position+Vector3.up*1.7f;
			if(renderFromPosition.GetComponent<Renderer>()){
				// Prefer the renderer's bounds centre; without a renderer the point 1.7 units
				// above the pivot is kept.
				go.transform.position=renderFromPosition.GetComponent<Renderer>().bounds.center;
			}
			go.transform.rotation = Quaternion.identity;
			go.GetComponent<Camera>().RenderToCubemap(cubemap);
		}else{
			updateTimer--;
		}
	}	
}
