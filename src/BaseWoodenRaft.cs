/*
 * An auto boat that shows hint 17 on boarding. In survival mode, its destruction plays a sound and
 * may drop one raft part block near the hull before the base destruction runs.
 */
using UnityEngine;
using System;

public class BaseWoodenRaft : BaseAutoBoat {
	
	protected override void OnBoatEnter()
	{
		HintManager.instance.ShowHint(17);
		
		base.OnBoatEnter();
	}
	
	protected override void OnDamageBoatDestroy()
	{
		if(GameManager.survival)
		{
			Sound.Play(Sound.clip[198], Sound.LISTENER.TV);
			string blockName;
			// Range(0, 18) yields 0 to 17, and only cases 0 to 5 name a block. A drop therefore
			// happens one time in three.
			switch (UnityEngine.Random.Range(0, 18))
			{
				case 0:
					blockName = "Shark Fin";
					break;
				case 1:
					blockName = "Palm Log";
					break;
				case 2:
					blockName = "Rudder";
					break;
				case 3:
					blockName = "Sail";
					break;
				case 4:
					blockName = "Raft";
					break;
				case 5:
					blockName = "Rope";
					break;
				default:
					blockName = string.Empty;
					break;
			}
				
			if(blockName != string.Empty)
			{
				var cube = GameObject.Instantiate(Builder.instance._smallCube, transform.position + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 1.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
				cube.GetComponent<SmallCubeCollision>().block = BlockSet.instance.FindBlock(blockName);
			}
		}
		
		base.OnDamageBoatDestroy();
	}
}
