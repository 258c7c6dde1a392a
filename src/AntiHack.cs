/*
 * Checks that game time keeps pace with the wall clock. timer advances by Time.deltaTime while
 * systemTime follows DateTime.Now.Second, and every 30 frames a gap above tolerance costs the
 * player 30 HP.
 */
using UnityEngine;
using System;

public class AntiHack : MonoBehaviour {

    float systemTime;
    float timer;
    float result;
    public Stats player;
    private float tolerance = 3.5f;

    void Start()
    {
        systemTime = System.DateTime.Now.Second;
        timer = System.DateTime.Now.Second;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
        {
            timer = System.DateTime.Now.Second;
            return;
        }
        // Resyncing at seconds 10 and 50 keeps timer near the clock. After the resync at 50, timer
        // runs past 59 while the clock wraps to 0.
        if (Mathf.Approximately(systemTime, 10) || Mathf.Approximately(systemTime, 50))
        {
            timer = System.DateTime.Now.Second;
        }

        systemTime = System.DateTime.Now.Second;
        timer = timer + Time.deltaTime;
        if (Time.frameCount % 30 == 0)
        {
            result = Mathf.Abs(timer - systemTime);
            // Below second 10 the allowed gap is 60 plus tolerance. For example, timer 62 at
            // second 2 gives a gap of 60, which is under 63.5.
            if (result > tolerance && systemTime > 10f || result > 60 + tolerance && systemTime < 10f)
            {
                Debug.Log("Speed Hack !!!+ result: " + result);
                timer = System.DateTime.Now.Second;
                player.HPMinus(30);
                GameObject.FindObjectOfType<HintManager>().ShowHint(32);
                return;
            }
        }
	}
}
