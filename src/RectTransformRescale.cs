/*
 * Scales a UI element's position and size from a 1920x1080 layout to the current screen, using the
 * values captured on the first run as the baseline. It works on a RectTransform or, failing that,
 * on a GUITexture's pixelInset.
 */
using UnityEngine;
using System.Collections;

public class RectTransformRescale : MonoBehaviour {
	Rect defRect = new Rect();
	Vector3 defPos = new Vector3();
	/// <summary>
	/// Defaults are captured only once, so repeated rescales scale the original values and do not
	/// compound.
	/// </summary>
	bool setDef = true;

	void OnEnable() {
		StartCoroutine(RescaleIE(false));
	}

	public void Rescale() {
		StartCoroutine(RescaleIE(true));
	}

	IEnumerator RescaleIE(bool waitFrame) {
		// Rescale applies one frame late, while OnEnable applies at once.
		if (waitFrame) {
			yield return 0;
		}

		// On a 1280x720 screen both factors are about 0.667, so a width of 300 becomes 200.
		Vector2 scale = new Vector2(Screen.width / 1920f, Screen.height / 1080f);
		RectTransform rTransform = GetComponent<RectTransform>();
		if (rTransform != null) {
			if (setDef) {
				defRect = rTransform.rect;
				defPos = rTransform.position;
				setDef = false;
			}
			rTransform.position = new Vector2(defPos.x * scale.x, defPos.y * scale.y);
			rTransform.sizeDelta = new Vector2(defRect.width * scale.x, defRect.height * scale.y);
		}
		else {
			GUITexture gTranform = GetComponent<GUITexture>();
			if (gTranform != null) {
				if (setDef) {
					defRect = gTranform.pixelInset;
					setDef = false;
				}
				gTranform.pixelInset = new Rect(defRect.x * scale.x, defRect.y * scale.y, defRect.width * scale.x, defRect.height * scale.y);
			}
		}


		if (!waitFrame) {
			yield return 0;
		}
	}
}
