/*
 * Maps mouse input to skin editing: the left button paints the palette colour onto the texture
 * pixel under the cursor, the middle button picks a colour from the model or else from the screen,
 * a right drag rotates the model and the wheel steps the palette. Painting and picking cast a ray
 * from uiCamera and scale the hit's texture coordinate to pixel indices. skinWasChanged makes each
 * stroke call UndoRedoSkinEditor.Write once.
 */
using UnityEngine;
using System.Collections;

public class DrawCursor : MonoBehaviour {
	public Camera uiCamera;
	public Camera characterCamera;
	
	public LayerMask cursorLayerMask;

	public PalleteControl palleteControl;
	public ModelControlMotor modelControlMotor;

	public float modelRotationSpeed = 1;
	public float scrollSpeed = 60;

	private bool skinWasChanged;

	void Start () {
		GameObject mainCameraGP = GameObject.Find("Main Camera GP");
		if (mainCameraGP){
			characterCamera = mainCameraGP.GetComponent<Camera>();
		}
	}

	Vector3 oldMousePosition;
	float deltaScroll;
	void Update () {
		if (Input.GetKey(KeyCode.Mouse2)){
			PickColor();
		}

		// Clearing the flag on release means the next stroke writes a fresh undo record.
		if (Input.GetKeyUp(KeyCode.Mouse0)){
			skinWasChanged = false;
		}else if (Input.GetKey(KeyCode.Mouse0)){
			DrawOnModel();
		}


		if (Input.GetKeyDown (KeyCode.Mouse1)) {
			oldMousePosition = Input.mousePosition;
		}else if (Input.GetKey(KeyCode.Mouse1)){			
			// The delta is old minus new with y negated, so moving the mouse 10 px right and 5 px
			// up gives (-10, 5), which is then scaled by modelRotationSpeed.
			Vector3 deltaMousePosition = oldMousePosition - Input.mousePosition;
			oldMousePosition = Input.mousePosition;
			deltaMousePosition = new Vector3(deltaMousePosition.x, -deltaMousePosition.y, deltaMousePosition.z);
			modelControlMotor.RotateModel(deltaMousePosition * modelRotationSpeed);				
		} 

		// Scroll builds up with deltaTime, and the palette index steps once the total passes
		// 1/scrollSpeed; at 60 that is about 0.0167, so one notch at deltaTime 0.02 adds 0.02 and
		// steps once.
		deltaScroll += Input.mouseScrollDelta.y * Time.deltaTime;
		if (deltaScroll > 1/scrollSpeed){
			deltaScroll = 0;
			palleteControl.ActualCollorIndexUp();
		}else if (-deltaScroll > 1/scrollSpeed){
			deltaScroll = 0;
			palleteControl.ActualCollorIndexDown();
		}
	}

	void PickColor () {
		if(!PickColorFromModel(Input.mousePosition)){
			StartCoroutine(PickColorFromBackGround(Input.mousePosition));
		}
	}

	void DrawOnModel () {
		Ray ray = uiCamera.ScreenPointToRay(Input.mousePosition);

		RaycastHit hit;

		if (!Physics.Raycast (ray, out hit, 20, cursorLayerMask)) {
			return;
		}

		Renderer characterRenderer = hit.collider.transform.GetComponent<Renderer>();

		if (!characterRenderer || !characterRenderer.sharedMaterial)
			return;

		Texture2D skin = characterRenderer.sharedMaterial.mainTexture as Texture2D;

		Vector2 coord = hit.textureCoord;

		// UV runs from 0 to 1, so on a 128-wide texture u = 0.5 gives column 64.
		coord.x *= skin.width;
		coord.y *= skin.height;

		Color pixelActual = skin.GetPixel((int)coord.x, (int)coord.y);
		// A pixel that already has the palette colour is skipped, so no undo record is written for
		// it.
		if(pixelActual == palleteControl.palleteCollor.Color) return;

		bool dif = false;

		// The first changing pixel of a stroke calls Write before the texture is modified.
		if (!skinWasChanged && UndoRedoSkinEditor.instance) {
			skinWasChanged = true;
			UndoRedoSkinEditor.instance.Write();
			dif = true;
		}
		skin.SetPixel((int)coord.x, (int)coord.y, palleteControl.palleteCollor.Color);

		skin.Apply ();

		// If the pixel reads back unchanged, the record is withdrawn and the flag cleared, so a
		// later pixel in this stroke can write again.
		if(dif && pixelActual == skin.GetPixel((int)coord.x, (int)coord.y)){
			skinWasChanged = false;
			UndoRedoSkinEditor.instance.UndoWrite();
		}

		characterRenderer.sharedMaterial.mainTexture = skin;
	}

	bool PickColorFromModel (Vector3 position) {
		Ray ray = uiCamera.ScreenPointToRay(position);

		RaycastHit hit;

		if (!Physics.Raycast (ray, out hit, 20, cursorLayerMask)) {
			return false;
		}

		Renderer characterRenderer = hit.collider.transform.GetComponent<Renderer>();

		if (!characterRenderer || !characterRenderer.sharedMaterial)
			return false;

		Texture2D skin = characterRenderer.sharedMaterial.mainTexture as Texture2D;

		Vector2 coord = hit.textureCoord;

		coord.x *= skin.width;
		coord.y *= skin.height;
		palleteControl.SetColor(skin.GetPixel((int)coord.x, (int)coord.y));

		return true;
	}

	IEnumerator PickColorFromBackGround (Vector3 position) {
		// Waiting for the end of the frame lets ReadPixels copy the cursor's pixel from the
		// finished frame into a 1x1 texture, which is destroyed after use.
		yield return new WaitForEndOfFrame();

		Texture2D backGroundTexture = new Texture2D(1, 1, TextureFormat.RGB24, false);
		backGroundTexture.filterMode = FilterMode.Point;
		backGroundTexture.ReadPixels(new Rect(position.x, position.y, 1, 1), 0, 0, false);

		palleteControl.SetColor(backGroundTexture.GetPixel(0,0));

		Destroy(backGroundTexture);
	}
}
