using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows each hint once (text from TextData.hintTexts by id) and remembers which were shown; the
/// list goes to the "Hints" key through GetHints. Several rules read ShowHint's answer: the first
/// offence only warns (true), a later one, with the hint already shown, gives false.
/// </summary>
public class HintManager : MonoBehaviour
{
	public static HintManager instance;

	/// <summary>Hint labels of the gamepad (or only) screen and of the TV screen.</summary>
	public UpdateText hint;
	public UpdateText hintTV;
	public float showTime = 8f;
	public int sfxHint = -1;

	private List<int> shown = new List<int>();
	private float timer;

	void Awake()
	{
		instance = this;
		foreach (string s in Prefs.GetString("Hints", string.Empty).Split(','))
		{
			int id;
			if (int.TryParse(s, out id) && !shown.Contains(id))
				shown.Add(id);
		}
	}

	void Update()
	{
		if (timer > 0 && (timer -= Time.deltaTime) <= 0)
		{
			DestroyHints();
			DestroyHintsTV();
		}
	}

	/// <summary>True when the hint is new (it is shown now if hints are allowed), false when it was shown before.</summary>
	public bool ShowHint(int id)
	{
		if (shown.Contains(id))
			return false;
		shown.Add(id);
		if (Options1.instance.allowHints && TextData.hintTexts != null && id < TextData.hintTexts.Length)
		{
			Show(hint, id);
			if (GameManager.mpl)
				Show(hintTV, id);
			timer = showTime;
			if (sfxHint != -1)
				Sound.Play(Sound.clip[sfxHint], "hintSound");
		}
		return true;
	}

	private void Show(UpdateText label, int id)
	{
		if (!label)
			return;
		label.gameObject.SetActive(true);
		label.UpdateName(TextData.hintTexts[id].Trim());
	}

	public bool GetHint(int id)
	{
		return shown.Contains(id);
	}

	/// <summary>The shown hint ids, comma separated.</summary>
	public string GetHints()
	{
		return string.Join(",", shown);
	}

	public static void DestroyHints()
	{
		if (instance && instance.hint)
			instance.hint.gameObject.SetActive(false);
	}

	public static void DestroyHintsTV()
	{
		if (instance && instance.hintTV)
			instance.hintTV.gameObject.SetActive(false);
	}
}
