/*
 * Makes a child GUIText and its shadow blink by stepping their alpha up and then blanking them.
 */
using UnityEngine;

public class BlinkText : MonoBehaviour 
{
	float time;
	GUIText blinkText;
	GUIText blinkTextShadow;
	
	// Use this for initialization
	void Start () 
	{
		blinkText = transform.GetChild(2).gameObject.GetComponent<GUIText>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		time += Time.deltaTime;
		
		// Every 0.1 s the alpha rises by 0.1 in white, so about ten steps fade it in before both
		// reset to transparent black.
		if(time > 0.1f) 
		{
			time=0;
			
			if(blinkTextShadow == null) blinkTextShadow = blinkText.transform.GetChild(0).GetComponent<GUIText>();
						
			if(blinkText.color.a < 1) 
			{	
				float opacity = blinkText.color.a;
				opacity += 0.1f;
				
				blinkText.color = new Color (1, 1, 1, opacity);
				blinkTextShadow.color = new Color (1, 1, 1, opacity);
			}
			else 
			{
				blinkText.color = new Color (0, 0, 0, 0);
				blinkTextShadow.color = new Color (0, 0, 0, 0);
			}
			
		}
	}
}
