/*
 * A motor-driven boat on BaseAutoBoat that drives a looping motor sound, splash emitters and a fan
 * animation from its forward, backward and neutral control hooks. The sound's pitch follows
 * motorSoundTime. CaneControlBoat also stores its result in playMotorSound, which PlayBoatSounds
 * reads to keep or wind down the sound. When the boat turns, the motor transform eases toward one
 * of three fixed poses. In survival mode it takes timed damage while moving, stops responding at 5
 * HP or less, and drops an Engine block when destroyed.
 */
using UnityEngine;
using System;

public class BaseMotorBoat : BaseAutoBoat, IDamegable
{
	/// <summary>
	/// This is static, so every BaseMotorBoat shares this pitch value.
	/// </summary>
	public static float motorSoundTime = 0.6f;
	/// <summary>
	/// These are the fixed motor poses: centered, and 45 degrees either way on the middle Euler
	/// angle.
	/// </summary>
	private static Quaternion center = Quaternion.Euler(270f, 0f, 180f);
	private static Quaternion left = Quaternion.Euler(270f, 45f, 180f);
	private static Quaternion right = Quaternion.Euler(270f, -45f, 180f);
	
	const float minMotorTime = 0.6f;
	const float maxMotorTime = 1.5f;
	
	private GameObject motorSound;
	
	[Header("MotorBoat Objects")]
	public Animation fanAnimation;
	[SerializeField] private GameObject motorObject;
	[SerializeField] private ParticleEmitter[] motorBoatSplash = new ParticleEmitter[3];
	[SerializeField] protected GameObject boatMotorChunks;
	[SerializeField] protected Transform motor;
	private bool playMotorSound;

	/// <summary>
	/// A value of 1 or more means no motor ease is running, and OnBoatRotate resets it to 0.
	/// </summary>
	private float motorT = 1;
	private Quaternion startAngle = Quaternion.Euler(270f, 0f, 180f);
	private Quaternion endAngle = Quaternion.Euler(270f, 0f, 180f);
	
	private float oldAngle = 0;
	
	public  BoatTrigger[] boatTriggers;
	
	protected override bool CaneControlBoat()
	{
		if(GameManager.survival)
		{
			// At 5 HP or less the boat is forced to Neutral and reports no control.
			bool kaput = HP <= 5;
			
			if(kaput)
			{
				moveType = MoveType.Neutral;
			}
			
			playMotorSound = base.CaneControlBoat() && !kaput;
		}
		else
		{
			playMotorSound = base.CaneControlBoat();
		}
		
		return playMotorSound;
	}

	protected override void OnBoatControlForward()
	{
		base.OnBoatControlForward();
		PlayMotor();
		
		motorBoatSplash[0].emit = true;
		motorBoatSplash[1].emit = true;
		motorBoatSplash[2].emit = true;
		
		// Pitch rises 0.3 per second while driving, so going from 0.6 to the 1.5 cap takes 3 s.
		// Neutral lowers it by 1 per second.
		motorSoundTime = Mathf.Clamp(motorSoundTime + 0.3f * Time.deltaTime, minMotorTime, maxMotorTime );
	}

	protected override void OnBoatControlBackward()
	{
		base.OnBoatControlBackward();
		PlayMotor();
		
		motorBoatSplash[0].emit = true;
		motorBoatSplash[1].emit = false;
		motorBoatSplash[2].emit = false;
		
		motorSoundTime = Mathf.Clamp(motorSoundTime + 0.3f * Time.deltaTime, minMotorTime, maxMotorTime );
	}

	protected override void OnBoatControlNeutral()
	{
		motorBoatSplash[0].emit = false;
		motorBoatSplash[1].emit = false;
		motorBoatSplash[2].emit = false;
		
		motorSoundTime = Mathf.Clamp(motorSoundTime - 1f * Time.deltaTime, minMotorTime, maxMotorTime );
	}

	protected void PlayMotor()
	{
		if(!fanAnimation.isPlaying)
		{
			fanAnimation.Play("run");
		}
		
		motorBoatSplash[0].emit = true;
	}
	
	protected override void OnPause()
	{
		// Only the sound object is destroyed here, and PlayBoatSounds creates a new one once
		// control resumes.
		Destroy(motorSound);
	}

	protected override void OnBoatEnter()
	{
		HintManager.instance.ShowHint(17);
		
		base.OnBoatEnter();
	}
	
	protected override void OnDamageBoatDestroy()
	{
		if(GameManager.survival)
		{
			// Random.Range(0, 2) yields 0 or 1, so one of two consecutive clips plays. The cube
			// offsets are 0.25, 0.5 or 0.75 on x and z.
			Sound.Play(Sound.clip[67 + UnityEngine.Random.Range(0, 2)], transform.position, 100);
			
			var cube = GameObject.Instantiate(Builder.instance._smallCube, transform.position + new Vector3(0.25f * UnityEngine.Random.Range(1, 4), 1.25f, 0.25f * UnityEngine.Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
			cube.GetComponent<SmallCubeCollision>().block = BlockSet.instance.FindBlock("Engine");
			Sound.Play(Sound.clip[198], Sound.LISTENER.TV);
		}
		
		base.OnDamageBoatDestroy();
	}

	protected override void CreateChunks()
	{
		if(!boatChunks)
		{
			return;
		}
		
		GameObject go = (GameObject)Instantiate(boatChunks, transform.position, transform.rotation);
		Sound.Play(Sound.clip[135], go, 1);
		Destroy(go, 40);
		
		// Motor chunks are spawned only after hull chunks, because a missing boatChunks returns
		// early. Both chunk sets are destroyed after 40 s.
		if(!boatMotorChunks)
		{
			return;
		}
		
		go = (GameObject)Instantiate(boatMotorChunks, transform.position, transform.rotation);
		Destroy(go, 40);
	}

	protected override void PlayBoatSounds()
	{
		if(playMotorSound)
		{
			if(!motorSound)
			{
				Sound.Play(Sound.clip[206], gameObject, "mbSound", motorSoundTime, true, out motorSound);
			}
			else
			{
				motorSound.GetComponent<AudioSource>().pitch = motorSoundTime;
			}
		}
		else
		{
			// With control off, pitch falls at 1 per second while above 0.6 or while a sound
			// exists. At 0.6 the sound is destroyed and all splashes stop, so from 1.5 this takes
			// 0.9 s.
			if(motorSoundTime > minMotorTime || motorSound)
			{
				motorSoundTime -= Time.deltaTime;
				
				if(motorSoundTime <= minMotorTime)
				{
					Destroy(motorSound);
					
					motorBoatSplash[0].emit = false;
					motorBoatSplash[1].emit = false;
					motorBoatSplash[2].emit = false;
				}
				else if(!motorSound)
				{
					Sound.Play(Sound.clip[206], gameObject, "mbSound", motorSoundTime, true, out motorSound);
				}
				else
				{
					motorSound.GetComponent<AudioSource>().pitch = motorSoundTime;
				}
			}
		}

		base.PlayBoatSounds();
	}
	
	protected override void DamageBoatOnMove()
	{
		if(!GameManager.survival)
		{
			return;
		}
		
		// At most one damage tick happens per call. Only one period is subtracted, so any leftover
		// time carries into the next tick.
		if(damageBoatPer < damageMoveTimer)
		{
			damageMoveTimer -= damageBoatPer;
			HP -= damageBoatBy;
			SetHPBar();
			HitWithoutReduction(damageBoatBy,0);
		}
		
		damageMoveTimer += Time.deltaTime;
	}
	
	protected override void ControlBoat()
	{	
		base.ControlBoat();
		
		// motorT rises 4 per second, so each motor ease lasts about 0.25 s.
		if (motorT < 1)
		{
			motor.localRotation = Quaternion.Lerp(startAngle, endAngle, motorT);
			motorT += Time.deltaTime * 4;
		}
	}
	
	
	protected override void OnBoatRotate(float angle)
	{
		base.OnBoatRotate(angle);
		
		// Only a changed angle restarts the ease, which starts from the motor's current pose.
		// Positive angles use right, negative use left and zero uses center.
		if(oldAngle != angle)
		{
			oldAngle = angle;
			motorT = 0;
			startAngle = motor.localRotation;
			endAngle = angle == 0 ? center : angle > 0 ? right : left;
		}
	}
	
	public void OnTriggerEnterSolver(Collider col)
	{
		foreach(var b  in boatTriggers)
		{
			// Objects listed in any BoatTrigger's triggersObjects are not forwarded, and only
			// unlisted ones reach OnTriggerEnter.
			if(b.triggersObjects.Contains(col.gameObject))
			{
				return;
			}
		}
		OnTriggerEnter(col);
	}
	
	public void OnTriggerExitSolver(Collider col)
	{
		foreach(var b  in boatTriggers)
		{
			if(b.triggersObjects.Contains(col.gameObject))
			{
				return;
			}
		}
		OnTriggerExit(col);
	}
}
