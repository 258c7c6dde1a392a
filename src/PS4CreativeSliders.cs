/*
 * Adjusts DayNight.Cas with the menu keys while submit is held: down raises it, up lowers it, one
 * per frame for the first two seconds of a hold, then by twice the held time per frame, about
 * four, since the timer stops growing at 2.
 */
using UnityEngine;

public class PS4CreativeSliders : MonoBehaviour {
	bool wantSlide;
	float timeMore;
	float timeLess;
	void Start () {
	
	}
	
	void Update () {
		if (Options1.instance.MenuSubmit_KeyDown()){
			wantSlide = true;
		} else if (Options1.instance.MenuSubmit_KeyUp()){
			wantSlide = false;
		}

		if (wantSlide) {
			if (Options1.instance.MenuDown_Key() && DayNight.Cas < 1440f) {
					if (timeMore < 2) {
						timeMore += Time.deltaTime;
						++DayNight.Cas;
					} else {
						DayNight.Cas += timeMore * 2;
					}
			} else if (Options1.instance.MenuUp_Key() && DayNight.Cas > 0f) {
					if (timeLess < 2) {
						timeLess += Time.deltaTime;
						--DayNight.Cas;
					} else {
						DayNight.Cas -= timeLess * 2;
					}
			} else if (Options1.instance.MenuDown_KeyUp()) {
				// A hold timer resets only when its key is released while submit is still held.
				timeMore = 0f;
			} else if (Options1.instance.MenuUp_KeyUp()) {
				timeLess = 0f;
			}
		}
	}
}
