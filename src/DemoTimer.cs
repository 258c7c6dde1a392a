/*
 * Counts down a static demo time limit that all instances share, shows a hint each time it expires
 * and then repeats every five seconds.
 */
using UnityEngine;

public class DemoTimer : MonoBehaviour
{
	static float timer = 60;
	
	void Start()
	{
		if(!GameManager.demo){
			DestroyImmediate(this);
		}
		// Keeps the lower of the current and saved time, so reloading never extends it.
		timer = Mathf.Min(timer,Prefs.GetFloat("demotime", 60));
	}
	
	void Update()
    {
		if(timer>0) {
			timer -= Time.deltaTime;
		} else {
			timer = 5;
			FindObjectOfType<HintManager>().ShowHint(45);
		}
		print((int)timer);
    }
	
	public static void SaveTime()
	{
		Prefs.SetFloat("demotime", timer);
	}
}
