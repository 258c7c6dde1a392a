using UnityEngine;

public class RankingControls : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.O)){
			// The sound starts before the level load replaces this scene.
			Sound.Play(Sound.clip[30]);
			Application.LoadLevel ("Main Menu");
		}
		// U plays the same sound as O.
		if (Input.GetKeyDown(KeyCode.U)){
			Sound.Play(Sound.clip[30]);
			UpdateRank();
		}
	}
	
	void UpdateRank()
	{
	}
}
