/*
 * Drives menu buttons told apart by object name: Awake strips buttons the game mode excludes,
 * Update answers submit and back on the yes and no buttons during a sector traversal prompt, and
 * the arrow buttons page the creative inventory with a short flash.
 */
using UnityEngine;
using System.Collections;

public class Btn : MonoBehaviour {
	
	void Awake ( ) {
		if (transform.name == "btn_rain") {
			if (GameManager.survival || GameManager.mpl) {
				DestroyImmediate(gameObject);
				return ;
			}
		}
		// In demo mode, flagged buttons are deactivated and lose this component, so they stop
		// responding.
		if (GameManager.demo && demoOffBtn) {
			ActiveBtn.Set (gameObject, false);
			DestroyImmediate (this);
		}
		pw = GameObject.Find ("pleasewait");
	}

	public bool demoOffBtn ;
	public bool demoMsg ;
	public GameObject pw ;

	void Start ( ) {
		if (pw && Application.loadedLevelName != "Game" && transform.name != "btn_skip") {
			pw.SetActive (false);
		}
	}

	void Update () {

		if (SectorLoader.traverse) {
			if (Options1.instance.MenuSubmit_KeyUp()) {
				if (transform.name == "btn_yes"){
					Sound.Play(Sound.clip[30]);
					if (GameManager.GetIslandID() == 6) {
						if (!GameObject.FindGameObjectWithTag("SpiderMother") ) {
							FindObjectOfType<SpiderMotherGenerator>().Spawn(new Vector3(UnityEngine.Random.Range(130, 170), 0, UnityEngine.Random.Range(120, 110)));
						}
					}
					pw.SetActive (true);
					// ticker is static and shared by every button, and it is cleared after the
					// first save.
					if (ticker == true || GameState.savnute == true) {
						FindObjectOfType<GameState>().SaveSector();
						ticker = false;
					}
				}
			} else if (Options1.instance.MenuBack_KeyUp()) {
				if (transform.name == "btn_no"){
					Sound.Play(Sound.clip[30]);
					FindObjectOfType<GameState>().HideMenu2();
				}
			}
		}
	}

	public static int tick = -1 ;
	public static bool ticker = true ;
	private int tick2 = 0 ;
	private float time ;

	void OnMouseDown(){
		if (transform.name == "sipka_l") {
			Inventory.instance.CreativeSipka(false);
			StartCoroutine(FadeButton(0.5f));
		}else if (transform.name == "sipka_r") {
			Inventory.instance.CreativeSipka(true);
			StartCoroutine(FadeButton(0.5f));
		}
	}

	IEnumerator FadeButton(float fadeValue) {
		// time doubles as a busy flag: a second click during a fade restarts it from full dim.
		if (time > 0)
		{
			time = 1;
			yield break;
		}
		GUITexture gt = GetComponent<GUITexture>();
		if (!gt)
		{
			time = 0;
			yield break;
		}
		time = 1;

		Color oldColor = gt.color;
		Color previousColor = oldColor;
		// Every channel is scaled, alpha included, so white at 0.5 becomes (0.5, 0.5, 0.5, 0.5).
		Color FadeColor = oldColor * fadeValue;
		do
		{
			yield return null;
			
			if (previousColor != gt.color)
			{
				//Interrupted, it arose from a new fade.
				oldColor = gt.color;
			}
			gt.color = Color.Lerp(oldColor, FadeColor, time);
			previousColor = gt.color;
			// time falls from 1 to 0 in about a quarter second, easing from the dimmed colour back
			// to the base colour.
			time -= Time.deltaTime * 4;
		} while (time > 0);
		gt.color = oldColor;
	}
	
}
