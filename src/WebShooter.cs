/*
 * Fires web projectiles from this object at the player chosen by the parent's SpiderMotherAI, in a
 * timed cycle of two volleys.
 */
using UnityEngine;

public class WebShooter : MonoBehaviour 
{
	public GameObject web;
	float cas;
	SpiderMotherAI smAI;
	
	void Awake () 
	{
		smAI = transform.parent.GetComponent<SpiderMotherAI>();
	}
	
	void Update () 
	{
		if (GameState.IsPause || !GameState.IsPlaying || !GameManager.survival) 
		{
			return;
		}
		
		
		
		// Acts only while smAI.distance is under 900; otherwise the timer does not advance.
		if (smAI.distance < 900) 
		    {
			// When cas is just past 2, a fan of three webs goes out, one straight and two yawed by
			// ±7°, each at 15 units/s; adding 0.4 lifts cas past 2.2, so the fan fires once per
			// cycle.
			if (cas > 2 && cas < 2.2f) 
			    {
                transform.LookAt(smAI.player[smAI.pId].transform.position + Vector3.up);
                Vector3 forward = transform.TransformDirection(Vector3.forward);
	            GameObject webba = Instantiate (web, transform.position, transform.rotation);
	            webba.GetComponent<Rigidbody>().velocity = forward * 15;
				
				GameObject webba1 = Instantiate (web, transform.position, transform.rotation);
	            webba1.transform.eulerAngles += new Vector3(0f,7f,0f);
	            webba1.GetComponent<Rigidbody>().velocity = webba1.transform.TransformDirection(Vector3.forward) * 15;
				
				GameObject webba2 = Instantiate (web, transform.position, transform.rotation);
	            webba2.transform.eulerAngles -= new Vector3(0f,7f,0f);
	            webba2.GetComponent<Rigidbody>().velocity = webba2.transform.TransformDirection(Vector3.forward) * 15;
				cas+=0.4f;
			}
			// Past 3, two webs aimed 2 units above the player's position fire, both pitched by -3°
			// and yawed ±7°, and cas resets, so the cycle repeats roughly every 3 s.
			if (cas > 3) {
	            transform.LookAt(smAI.player[smAI.pId].transform.position + Vector3.up*2);
				
				GameObject webba1 = Instantiate (web, transform.position, transform.rotation);
				webba1.transform.eulerAngles += new Vector3(-3f,7f,0f);
	            webba1.GetComponent<Rigidbody>().velocity = webba1.transform.TransformDirection(Vector3.forward) * 15;
				
				GameObject webba2 = Instantiate (web, transform.position, transform.rotation);
				webba2.transform.eulerAngles -= new Vector3(3f,7f,0f);
	            webba2.GetComponent<Rigidbody>().velocity = webba2.transform.TransformDirection(Vector3.forward) * 15;
				cas = 0;
			} else cas += Time.deltaTime;
		}
	}
}
