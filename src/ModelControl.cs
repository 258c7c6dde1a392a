/*
 * Keeps one of the selectors active and moves the model camera to the matching view. E and Q step
 * the selection with wrap-around and key repeat, I/J/K/L rotate the model and R resets the
 * rotation.
 */
using UnityEngine;

public class ModelControl : MonoBehaviour {
	public int selected;
	public GameObject[] selectors;

	public ModelControlMotor modelControlMotor;

	float initCursorMoveTime = 0.3f;
	float cursorMoveTime = 0.15f;

	bool holdCursorMove;

	public void Select (int id) {
		selected = id;
		Select();
	}

	public void SelectNext () {
		selected ++;

		// Stepping past the last selector wraps to 0, and SelectPrevious wraps below 0 to the last
		// one.
		if (selected >= selectors.Length) {
			selected = 0;
		}

		Select ();
	}

	public void SelectPrevious () {
		selected --;

		if (selected < 0) {
			selected = selectors.Length - 1;
		}

		Select ();
	}

	public void Select () {
		for (int i = 0; i < selectors.Length; i++){
			if (i == selected) {
				selectors[i].SetActive (true);
				UpdateView ();
			}else{
				selectors[i].SetActive (false);
			}
		}
	}

	public void UpdateView() {
		// Indexes 0 to 7 each pick one view; any other index changes nothing.
		switch (selected) {
		case 0:
			modelControlMotor.CharacterView();
			break;
		case 1:
			modelControlMotor.HeadView();
			break;
		case 2:
			modelControlMotor.BodyView();
			break;
		case 3:
			modelControlMotor.LegsView();
			break;
		case 4:
			modelControlMotor.RightHandView();
			break;
		case 5:
			modelControlMotor.LeftHandView();
			break;
		case 6:
			modelControlMotor.RightLegView();
			break;
		case 7:
			modelControlMotor.LeftLegView();
			break;			
		}
	}

	// Use this for initialization
	void Start () {
		// Activates the starting selector and its view.
		Select ();
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKey(KeyCode.E) && CaneMoveCursor()){
			Sound.Play(Sound.clip[30]);
			SelectNext();
		}

		if(Input.GetKey(KeyCode.Q) && CaneMoveCursor()){
			Sound.Play(Sound.clip[30]);
			SelectPrevious();
		}


		Vector2 axis = Vector2.zero;
		axis += Input.GetKey (KeyCode.L)?Vector2.right:Vector2.zero;
		axis += Input.GetKey (KeyCode.J)?Vector2.left:Vector2.zero;
		axis += Input.GetKey (KeyCode.K)?Vector2.down:Vector2.zero;
		axis += Input.GetKey (KeyCode.I)?Vector2.up:Vector2.zero;

		if(axis != Vector2.zero){
			modelControlMotor.RotateModel (axis);
		}

		if(Input.GetKeyDown(KeyCode.R)){
			modelControlMotor.ResetRotation();
		}

		// This must run after the key checks, because when neither E nor Q was held this frame,
		// both timers reset.
		ResetMoveCursor ();
	}

	/// <summary>
	/// For key repeat, the first held frame returns true; then the 0.3 s initial delay counts down,
	/// and after that it returns true every 0.15 s, so the first repeat comes after about 0.45 s.
	/// </summary>
	bool CaneMoveCursor(){
		holdCursorMove = true;
		if (initCursorMoveTime < 0) {
			if(cursorMoveTime < 0){
				cursorMoveTime = 0.15f;
				return true;
			}
			cursorMoveTime -= Time.deltaTime; 
			return false;
		}else if(initCursorMoveTime == 0.3f){
			initCursorMoveTime -= Time.deltaTime; 
			return true;
		}else {
			initCursorMoveTime -= Time.deltaTime; 
			return false;
		}
	}

	void ResetMoveCursor(){
		if (!holdCursorMove) {
			initCursorMoveTime = 0.3f;
			cursorMoveTime = 0.15f;
		}
		holdCursorMove = false;
	}
}
