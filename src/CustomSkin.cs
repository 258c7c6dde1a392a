/*
 * Lets the player paint a character texture one pixel at a time by clicking on the model, pick
 * colors from a palette object or from the model itself, and isolate one enlarged body part for
 * closer painting. Start loads the current slot's texture into the texture used by Player1's
 * SkinnedMeshRenderer, either from a Base64 PNG stored in Prefs or from a default texture. It also
 * records each body part's local position so that ToDefault can restore the layout later. OnGUI
 * sets the shared paint color from three sliders every frame, and Update turns keys and mouse
 * clicks into rotation, zoom, picking or painting. ApplyChanges writes the edited texture back to
 * Prefs under the same slot key and then shows a status message for a short time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomSkin : MonoBehaviour {

	public GUISkin skinR;

	public GUISkin skinG;

	public GUISkin skinB;

	public Material color_mat;
	public GameObject ramcekPicker;
	public GameObject ramcekZoom;
	public GameObject information;

	public GameObject[] bodyParts;
	/// <summary>
	/// Filled in Start with one entry per bodyParts index, so ToDefault can only run after Start
	/// has finished.
	/// </summary>
	private Vector3[] bodyPartsDefaultPosition;

	[SerializeField]
	private Texture2D[] defaultTexture;
	/// <summary>
	/// Index into defaultTexture, taken from Skin.actualSkin when a slot has no saved skin.
	/// </summary>
	private int actualdefaultSkin;

	[SerializeField]
	private Camera cam;
	private Color color;
	[SerializeField]
	private Texture2D customskinTex;
	/// <summary>
	/// The texture that gets painted and saved: the Player1 texture after loading, then whichever
	/// texture the last click hit.
	/// </summary>
	private Texture2D tex;
	private Transform player;
	private bool colorpickerMode;
	/// <summary>
	/// Set when a pixel is painted or a saved slot is loaded, and cleared when ChangeSkinId
	/// switches slots.
	/// </summary>
	private bool skinChange;

	public SkinBackQuestion skinbackquestion;

	public bool isBigger;

	private bool zoomMode;
	/// <summary>
	/// 0 means the whole model is shown; 1 to 6 is the bodyParts index of the isolated part,
	/// matching the order in Zoom.
	/// </summary>
	private byte toogleMode;

	public  GameObject templates;

	public bool fromTemplates;


	/// <summary>
	/// The setter also shows or hides ramcekPicker, so assign through the property when the frame
	/// must follow the mode.
	/// </summary>
	public bool ColorpickerMode
	{
		get
		{
			return this.colorpickerMode;
		}
		set
		{
			this.colorpickerMode = value;
			this.ramcekPicker.SetActive (this.colorpickerMode);
		}
	}
		
	/// <summary>
	/// Turning zoom on while a part is isolated restores the full layout instead and leaves zoom
	/// off.
	/// </summary>
	public bool ZoomMode
	{
		get
		{
			return this.zoomMode;
		}
		set
		{
			this.zoomMode = value;

			if (this.zoomMode) {
				if (toogleMode != 0) {
					ToDefault ();
					this.zoomMode = false;
					ramcekZoom.SetActive (false);
					return;
				}

				this.ramcekZoom.SetActive (true);
			}
			else
			{
				this.ramcekZoom.SetActive (false);
			}
		}
	}
		
	// Use this for initialization
	private void Start () {

		color_mat.color = Color.black;
		this.zoomMode = true;

		fromTemplates = false;

		this.toogleMode = 0;

		this.isBigger = false;

		this.actualdefaultSkin = 0;

		skinChange = false;

		this.color = Color.black;

		this.information.SetActive(false);

		this.information.GetComponent<UpdateText>().UpdateName(string.Empty);

		// The slot key is "CustomSkin" plus the 1-based slot, e.g. Skin.actualSkin 0 reads
		// "CustomSkin1"; ChangeSkinId and ApplyChanges use the same key.
		string savedSkin = Prefs.GetString ("CustomSkin"+(Skin.actualSkin+1));

		this.tex = this.customskinTex;


		if (!string.IsNullOrEmpty (savedSkin)) {

			byte[] data = Convert.FromBase64String (savedSkin);

			GameObject player1 = GameObject.Find ("Player1");

			// When Player1 exists, its material's texture is overwritten in place by LoadImage, so
			// the model shows the loaded skin; otherwise customskinTex is used.
			if (player1) {
				this.tex = (Texture2D)player1.GetComponentInChildren<SkinnedMeshRenderer> ().material.mainTexture;
			}
			this.tex.LoadImage (data);
			this.tex.Apply ();

		} else {

			GameObject player1 = GameObject.Find ("Player1");

			if (player1) {
				this.tex = (Texture2D)player1.GetComponentInChildren<SkinnedMeshRenderer> ().material.mainTexture;
			}
			actualdefaultSkin = Skin.actualSkin;
			// Encoding the default texture to PNG and loading it into tex copies its pixels, so
			// painting never alters defaultTexture itself.
			this.tex.LoadImage (this.defaultTexture[actualdefaultSkin].EncodeToPNG ());
			this.tex.Apply ();
		}

		this.player = GameObject.Find ("Player1").transform;

		this.ramcekPicker.SetActive (false);

		this.ramcekZoom.SetActive (false);

		this.colorpickerMode = false;
		this.zoomMode = false;

		GameObject skinNumberButton = GameObject.Find ("btn_skinnumber");
		if (skinNumberButton != null && skinNumberButton.GetComponent<GUITextBtn>() != null ) {
			// The label is built from the slot plus 6, e.g. slot 0 gives "skin6".
			skinNumberButton.GetComponent<GUITextBtn>().UpdateName("skin"+(6+Skin.actualSkin));
		}

		// These saved positions are what ToDefault puts back after a part has been isolated and
		// moved.
		this.bodyPartsDefaultPosition = new Vector3[this.bodyParts.Length];
		for (int i = 0; i < this.bodyParts.Length; i++) {
			this.bodyPartsDefaultPosition[i] = this.bodyParts[i].transform.localPosition;
		}
	}

	/// <summary>
	/// Each slider first swaps its own styles into the shared GUI.skin, because the last assignment
	/// before a draw call decides its look; sliders sit at 79%, 85% and 91% of screen width.
	/// </summary>
	private void OnGUI()
	{
		GUI.skin.verticalSlider = this.skinR.verticalSlider;
		GUI.skin.verticalSliderThumb = this.skinR.verticalSliderThumb;
		this.color.r = GUI.VerticalSlider (new Rect (Screen.width * 0.79f, Screen.height * 0.2f, Screen.width * 0.05f, Screen.height * 0.17f), this.color.r, 0f, 1f);

		GUI.skin.verticalSlider = this.skinG.verticalSlider;
		GUI.skin.verticalSliderThumb = this.skinG.verticalSliderThumb;
		this.color.g = GUI.VerticalSlider (new Rect (Screen.width * 0.85f, Screen.height * 0.2f, Screen.width * 0.05f, Screen.height * 0.17f), this.color.g, 0f, 1f);

		GUI.skin.verticalSlider = this.skinB.verticalSlider;
		GUI.skin.verticalSliderThumb = this.skinB.verticalSliderThumb;
		this.color.b = GUI.VerticalSlider (new Rect (Screen.width * 0.91f, Screen.height * 0.2f, Screen.width * 0.05f, Screen.height * 0.17f), this.color.b, 0f, 1f);

		this.color_mat.color = this.color;
	}

	public void SetZoom()
	{
		this.zoomMode = true;
	}

	/// <summary>
	/// Starts at index 1 because index 0 is the root that enlargeBody scales. A hit matches a part
	/// when the collider's parent is that part, or for the head also the collider itself; e.g. a
	/// collider under bodyParts[3] calls ToogleRightArm.
	/// </summary>
	private void Zoom(Transform obj)
	{
		for (int i = 1; i < this.bodyParts.Length; i++) {
			if (this.bodyParts [i].transform == obj.parent || (i == 1 && this.bodyParts [i].transform == obj.transform)) {
				switch (i) {
				case 1:
					this.ToogleHead ();
					break;
				case 2:
					this.ToogleBody ();
					break;
				case 3:
					this.ToogleRightArm ();
					break;
				case 4:
					this.ToogleLeftArm ();
					break;
				case 5:
					this.ToogleRightLeg ();
					break;
				case 6:
					this.ToogleLeftLeg ();
					break;
				}
				break;
			}
		}
	}

	private void ZoomIn()
	{
		if(this.toogleMode == 0)
		{
			this.bodyParts [0].transform.localScale = Vector3.one * 1.5f;
		}
	}

	private void ZoomOut()
	{
		if(this.toogleMode == 0)
		{
			this.bodyParts [0].transform.localScale = Vector3.one;
		}
	}

	/// <summary>
	/// Rotations are 1.5 degrees per frame: W/S tilt the player's first child, A/D turn the player
	/// about the up axis.
	/// </summary>
	private void Update () {
		if (Input.GetKey(KeyCode.W)) {
			this.player.GetChild (0).Rotate (Vector3.right, 1.5f);
		}
		if (Input.GetKey(KeyCode.S)) {
			this.player.GetChild (0).Rotate (Vector3.right, -1.5f);
		}
		if (Input.GetKey(KeyCode.A)) {
			this.player.Rotate (Vector3.up, 1.5f);
		}
		if (Input.GetKey(KeyCode.D)) {
			this.player.Rotate (Vector3.up, -1.5f);
		}

		if (Input.GetMouseButton(0))
		{

			// fromTemplates is only cleared in the release branch below, so a press that starts
			// while it is set does nothing until the button is let go.
			if (fromTemplates) {

				return;
			}

			if (!Physics.Raycast(this.cam.ScreenPointToRay(Input.mousePosition), out RaycastHit raycastHit))
			{
				return;
			}
			Renderer hitRenderer = raycastHit.collider.transform.GetComponent<Renderer>();
			if (hitRenderer == null || hitRenderer.sharedMaterial == null)
			{
				return;
			}
			Texture2D hitTex = (hitRenderer.material.mainTexture as Texture2D);
			// RaycastHit.textureCoord is a 0..1 UV, so it is scaled to pixels; e.g. u 0.5 on a
			// 64-pixel-wide texture gives x 32.
			Vector2 textureCoord = raycastHit.textureCoord;
			textureCoord.x *= hitTex.width;
			textureCoord.y *= hitTex.height;
			// Hitting the palette object only samples its pixel as the new color and never paints
			// it.
			if (raycastHit.collider.transform.name == "ColorPaleta")
			{
				this.color = hitTex.GetPixel((int)textureCoord.x, (int)textureCoord.y);
				this.color_mat.color = this.color;
				return;
			}
			// Remembering the hit texture lets ApplyChanges save whatever was painted last.
			this.tex = hitTex;
			if (!this.colorpickerMode)
			{
				// In zoom mode a click isolates the hit part instead of painting; if a part is
				// already isolated, the click is ignored.
				if (this.zoomMode && this.toogleMode == 0) {
					this.Zoom (raycastHit.collider.transform);
					return;
				} else if (this.toogleMode != 0 && this.zoomMode) {
					return;
				}
				this.skinChange = true;
				// Paints exactly one pixel per frame while the button is held; Apply uploads the
				// change so it becomes visible.
				this.tex.SetPixel((int)textureCoord.x, (int)textureCoord.y, this.color);
				this.tex.Apply();
				hitRenderer.material.mainTexture = this.tex;
			}
			else
			{
				// Picker mode samples the model's pixel, then leaves picker mode through the
				// property so ramcekPicker hides as well.
				this.color = this.tex.GetPixel((int)textureCoord.x, (int)textureCoord.y);
				this.color_mat.color = this.color;
				this.ColorpickerMode = false;
			}
		} else {			
			// On release, zoom is switched off if a part is isolated, so the next click paints
			// instead of being ignored.
			if (this.toogleMode != 0 && this.zoomMode) {
				this.zoomMode = false;
			} 
			fromTemplates = false;
		}
	}

	public void SetColor(Color color)
	{
		this.color = color;
		this.color_mat.color = this.color;

	}

	/// <summary>
	/// Only the left arm is toggled.
	/// </summary>
	public void ToogleArms()
	{
		this.ToogleLeftArm ();
	}

	/// <summary>
	/// The root's rotation is cleared while parts are reset and then put back, so the reset keeps
	/// the current rotation. Child 1 of bodyParts[2] is re-enabled here because the arm views hide
	/// it.
	/// </summary>
	private void ToDefault()
	{
		Quaternion rot = this.bodyParts [0].transform.rotation;
		this.bodyParts [0].transform.rotation = Quaternion.Euler (Vector3.zero);
		for (int i = 0; i < this.bodyParts.Length; i++) {
			this.bodyParts [i].SetActive (true);
			this.bodyParts [i].transform.localPosition = this.bodyPartsDefaultPosition [i];
			this.bodyParts [i].transform.localScale = Vector3.one;
			if (i == 2) {
				this.bodyParts [i].transform.GetChild (1).gameObject.SetActive (true);
			}
		}
		this.bodyParts [0].transform.rotation = rot;
		this.toogleMode = 0;
	}

	/// <summary>
	/// Doubles the root's scale and moves it to the world origin; each caller then sets its own
	/// local offset.
	/// </summary>
	private void enlargeBody()
	{
		this.bodyParts [0].transform.localScale = Vector3.one * 2f;
		this.bodyParts [0].transform.position = new Vector3 (0f,0f,0f);
	}

	/// <summary>
	/// Returns true after restoring the full model when the requested mode is already active, so
	/// calling the same toggle twice switches it off.
	/// </summary>
	private bool toogleSomething(int mode) {
		if (this.toogleMode == mode) {
			this.toogleMode = 0;
			this.ToDefault ();
			return true;
		}
		return false;
	}

	public void ToogleHead()
	{
		// Any other isolation is undone first, then every part from index 2 on is hidden, leaving
		// only the head, with the root raised 0.6; this is the only toggle that also clears
		// zoomMode.
		if (!this.toogleSomething(1) && this.toogleMode != 1) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 2; i < this.bodyParts.Length; i++) {
				this.bodyParts [i].SetActive (false);
			}
			this.bodyParts [1].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.6f, 0f);
			this.bodyParts [1].transform.localPosition = Vector3.zero;
			this.toogleMode = 1;
			this.zoomMode = false;
		}
	}

	public void ToogleBody()
	{
		// Hides every part except the body, then raises the root 0.55 and drops the body 0.25.
		if (!this.toogleSomething(2) && this.toogleMode != 2) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 1; i < this.bodyParts.Length; i++) {
				if (i != 2) {
					this.bodyParts [i].SetActive (false);
				}
			}
			this.bodyParts [2].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.55f, 0f);
			this.bodyParts [2].transform.localPosition = new Vector3 (0f, -0.25f, 0f);
			this.toogleMode = 2;
		}
	}

	public void ToogleRightArm()
	{
		// Keeps the body and the right arm active but hides the body's child 1, and shifts the arm
		// 0.2 along x.
		if (!this.toogleSomething(3) && this.toogleMode != 3) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 1; i < this.bodyParts.Length; i++) {
				if (i != 2 && i != 3) {
					this.bodyParts [i].SetActive (false);
				}
			}
			this.bodyParts [2].transform.GetChild (1).gameObject.SetActive (false);
			this.bodyParts [3].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.6f, 0f);
			this.bodyParts [3].transform.localPosition = new Vector3 (0.2f, 0f, 0f);
			this.toogleMode = 3;
		}
	}

	public void ToogleLeftArm()
	{
		// Same layout as the right arm, for bodyParts[4].
		if (!this.toogleSomething(4) && this.toogleMode != 4) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 1; i < this.bodyParts.Length; i++) {
				if (i != 2 && i != 4) {
					this.bodyParts [i].SetActive (false);
				}
			}
			this.bodyParts [2].transform.GetChild (1).gameObject.SetActive (false);
			this.bodyParts [4].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.6f, 0f);
			this.bodyParts [4].transform.localPosition = new Vector3 (0.2f, 0f, 0f);
			this.toogleMode = 4;
		}
	}

	public void ToogleRightLeg()
	{
		// Unlike the arm views, the body is hidden too, leaving only the leg, which is raised 0.2.
		if (!this.toogleSomething(5) && this.toogleMode != 5) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 1; i < this.bodyParts.Length; i++) {
				if (i != 5) {
					this.bodyParts [i].SetActive (false);
				}
			}
			this.bodyParts [5].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.55f, 0f);
			this.bodyParts [5].transform.localPosition = new Vector3 (0f, 0.2f, 0f);
			this.toogleMode = 5;
		}
	}

	public void ToogleLeftLeg()
	{
		// Same layout as the right leg, for bodyParts[6].
		if (!this.toogleSomething(6) && this.toogleMode != 6) {
			if (this.toogleMode != 0) {
				this.ToDefault ();
			}
			for (int i = 1; i < this.bodyParts.Length; i++) {
				if (i != 6) {
					this.bodyParts [i].SetActive (false);
				}
			}
			this.bodyParts [6].transform.localPosition = Vector3.zero;

			this.enlargeBody ();

			this.bodyParts [0].transform.localPosition = new Vector3 (0f, 0.55f, 0f);
			this.bodyParts [6].transform.localPosition = new Vector3 (0f, 0.2f, 0f);
			this.toogleMode = 6;
		}
	}
		
	/// <summary>
	/// Opens the templates panel, hides Player1 and disables this component, which stops its Update
	/// and OnGUI until it is enabled again.
	/// </summary>
	public void GetDefault()
	{
		this.templates.GetComponent<TemplateSkin>().showObject(false);
		this.templates.SetActive (true);

		GameObject player1 = GameObject.Find ("Player1");

		if (player1) {
			player1.SetActive (false);
		}

		this.enabled = false;
	}

	public void ChangeSkinId()
	{

		// Cycles through slots 0, 1 and 2, then loads that slot the same way Start does.
		Skin.actualSkin = (Skin.actualSkin + 1) % 3;
		skinChange = false;

		string savedSkin = Prefs.GetString ("CustomSkin"+(Skin.actualSkin+1),string.Empty);

		actualdefaultSkin = Skin.actualSkin;

		if (savedSkin != string.Empty) {


			byte[] data = Convert.FromBase64String (savedSkin);

			GameObject player1 = GameObject.Find ("Player1");

			if (player1) {
				this.tex = (Texture2D)player1.GetComponentInChildren<SkinnedMeshRenderer> ().material.mainTexture;
			}
			this.tex.LoadImage (data);
			this.tex.Apply ();
			skinChange = true;
		} else {
			
			GameObject player1 = GameObject.Find ("Player1");

			if (player1) {
				this.tex = (Texture2D)player1.GetComponentInChildren<SkinnedMeshRenderer> ().material.mainTexture;
			}

			this.tex.LoadImage (this.defaultTexture[actualdefaultSkin].EncodeToPNG ());
			this.tex.Apply ();
		}
	}

	/// <summary>
	/// A coroutine: without a texture it ends at once; otherwise the PNG is stored as Base64 under
	/// the slot key before SaveWiiU.Save runs.
	/// </summary>
	public IEnumerator ApplyChanges()
	{
		if (this.tex == null) {
			yield break;
		}

		byte[] data = this.tex.EncodeToPNG ();
		string skindata = System.Convert.ToBase64String (data);

		Prefs.SetString ("CustomSkin"+ (Skin.actualSkin+1),skindata);

		this.information.SetActive(true);

		this.information.GetComponent<UpdateText>().UpdateName(GetName.GetText("pleasewait..."));

		// The wait puts the "please wait" text on screen before Save is called.
		yield return new WaitForSeconds (0.05f);

		SaveWiiU.Save ();

		this.information.GetComponent<UpdateText>().UpdateName(GetName.GetText("texturesaved"));

		print ("Texture Saved!!");

		StartCoroutine (HideText ());
	}

	/// <summary>
	/// Clears and hides the status text 1.5 seconds after a save.
	/// </summary>
	IEnumerator HideText(){

		yield return new WaitForSeconds (1.5f);

		this.information.GetComponent<UpdateText>().UpdateName(string.Empty);

		this.information.SetActive (false);
	}
}
