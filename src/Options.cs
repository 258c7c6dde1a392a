/*
 * Switches menu panels, each backed by a flag and two methods. The toggle flips the flag and, when
 * turning on, first calls HideAll with that panel so every other panel closes. The bool overload
 * sets only its own flag and panel and leaves the others alone. Start hides every panel and sets
 * the time scale to 1.
 */
using UnityEngine;

public class Options : MonoBehaviour {
	public GameObject credits;
	public GameObject con_btns;
	public GameObject opt_btns;
	public GameObject controls1;
	public GameObject controls2;
	public GameObject controls3;
	public GameObject options1;
	public GameObject options2;
	public GameObject options3;

	bool showCredits;
	bool showCon_btns;
	bool showOpt_btns;
	bool showControls;
	bool showControls2;
	bool showControls3;
	bool showOptions;
	bool showOptions2;
	bool showOptions3;

	/// <summary>
	/// Static, so it is shared across instances; Start clears it to false.
	/// </summary>
	public static bool bolaZmena;

	void Start(){
		bolaZmena = false;
		// Null matches no panel, so every panel and its flag are switched off.
		HideAll (null);
		Time.timeScale = 1f;
	}
	

	public  void ShowCredits(){
		showCredits=!showCredits;
		if(showCredits){
			// HideAll skips credits itself, so the flag just set is not reset.
			HideAll(credits);
		}
		credits.SetActive(showCredits);
	}

	public void ShowCredits(bool onoff){
		showCredits=onoff;
		credits.SetActive(onoff);
	}




	public void ShowCon_btns(){
		showCon_btns=!showCon_btns;
		if(showCon_btns){
			HideAll(con_btns);
		}
		con_btns.SetActive(showCon_btns);
	}

	public void ShowCon_btns(bool onoff){
		showCon_btns=onoff;
		con_btns.SetActive(onoff);
	}

	public void ShowOpt_btns(){
		// Toggles options1; opt_btns changes only through the bool overload or HideAll.
		ShowOptions();
	}

	public void ShowOpt_btns(bool onoff){
		showOpt_btns=onoff;
		opt_btns.SetActive(onoff);
	}




	public void ShowControls(){
		showControls=!showControls;
		if(showControls){
			HideAll(controls1);
		}
		controls1.SetActive(showControls);
	}
	
	public void ShowControls(bool onoff){
		showControls=onoff;
		controls1.SetActive(onoff);
	}

	public void ShowControls2(){
		showControls2=!showControls2;
		if(showControls2){
			HideAll(controls2);
		}
		controls2.SetActive(showControls2);
	}
	
	public void ShowControls2(bool onoff){
		showControls2=onoff;
		controls2.SetActive(onoff);
	}

	public void ShowControls3(){
		showControls3=!showControls3;
		if(showControls3){
			HideAll(controls3);
		}
		controls3.SetActive(showControls3);
	}
	
	public void ShowControls3(bool onoff){
		showControls3=onoff;
		controls3.SetActive(onoff);
	}




	public void ShowOptions(){
		showOptions=!showOptions;
		if(showOptions){
			HideAll(options1);
		}
		options1.SetActive(showOptions);
	}

	public void ShowOptions(bool onoff){
		showOptions=onoff;
		options1.SetActive(onoff);

	}

	public void ShowOptions2(){
		showOptions2=!showOptions2;
		if(showOptions2){
			HideAll(options2);
		}
		options2.SetActive(showOptions2);
	}
	
	public void ShowOptions2(bool onoff){
		showOptions2=onoff;
		options2.SetActive(onoff);
	}

	public void ShowOptions3(){
		showOptions3=!showOptions3;
		if(showOptions3){
			HideAll(options3);
		}
		options3.SetActive(showOptions3);
	}
	
	public void ShowOptions3(bool onoff){
		showOptions3=onoff;
		options3.SetActive(onoff);
	}


	/// <summary>
	/// Compares by reference and switches off every panel except go, along with its flag. For
	/// example, HideAll(controls2) turns off the other eight panels, and HideAll(null) turns off
	/// all nine.
	/// </summary>
	public void HideAll(GameObject go){
		if (go != credits) {
			ShowCredits (false);
		}
		if (go != con_btns) {
			ShowCon_btns (false);
		}
		if (go != opt_btns) {
			ShowOpt_btns(false);
		}
		if (go != controls1) {
			ShowControls(false);
		}
		if (go != controls2) {
			ShowControls2(false);
		}
		if (go != controls3) {
			ShowControls3(false);
		}
		if (go != options1) {
			ShowOptions(false);
		}
		if (go != options2) {
			ShowOptions2(false);
		}
		if (go != options3) {
			ShowOptions3(false);
		}
	}
}
