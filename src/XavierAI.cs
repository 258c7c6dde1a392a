/*
 * Drives a mob that idles with occasional sounds and, once hit, enters a second phase that drops
 * an item and then kills itself. Hit lowers HP, forces a jump and sets typ to 2. In that phase
 * Update counts cas up, drops item[0] and pushes the body at 5 s, and at 7 s calls Hit with
 * EnemyGenerator.deadHP. Death marks kaput and tweens the body over. ReSpawn then destroys the
 * object 0.75 s later and may drop a random item first.
 */
using UnityEngine;
using System.Collections;

public class XavierAI : MonoBehaviour,IDamegable 
{
	public float HP;
	public int damage;
	float cas;
	bool itemDropped;
	public bool kaput;
	public Block[] item;
	public GameObject _smallCube;
    public GameObject objWithAnim;
    public GameObject[] objWithMat;
    public Animation materialAnimation;
	public int sfx = -1;
	public int sfxDie = -1;
	float sfxTimer;
	public GameObject player;
	public int pId;
	Stats[] stats;
    
	private CharacterMotor movementMotor;
	private CharacterMotorSwimming swimmingMotor;
	private CharacterCollider collider;
	
	public bool dohraca;
	public int typ = 1;
	float jump;
	
	
	void Awake () 
	{
	// A random delay of 1 to 3 s before the first idle sound.
	sfxTimer = Random.Range (1f,3f);
	
	player = GameObject.Find ("Player");
	
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
		collider = GetComponent<CharacterCollider>();
		
		dohraca = false;
		
		cas = 0;
		jump = 1;
		
		stats = FindObjectsOfType<Stats>();
	}
	
	void Update () 
	{
		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying || kaput) 
		{
			return;
		}
		
		// The motors are swapped so that one drives the character at a time: swimming in water,
		// walking otherwise.
		if (swimmingMotor.IsInWater()) 
		{
			if(!swimmingMotor.enabled) 
			{
				swimmingMotor.inputEmersion = true;
				swimmingMotor.enabled = true;
				movementMotor.enabled = false;
			}
		} 
		else 
		{
			swimmingMotor.enabled = false;
			movementMotor.enabled = true;
		}
		
		if(typ == 2) 
		{
		 // This sound plays once, on the frame when cas is still exactly 0.
		 if(sfxDie != -1 && cas == 0) Sound.Play(Sound.clip[sfxDie],"xavierSound",1f);
		 cas += Time.deltaTime;
		
		 // The 0.2 second window lets the push repeat on every frame within it; the drop happens once.
		 if(cas > 5f && cas < 5.2f) 
		  {
		    if(item.Length > 0 && !itemDropped) 
			{
			itemDropped = true;
			// Drops the item at the floored block position plus 0.25, 0.5 or 0.75 on x and z,
			// because an int Random.Range(1,4) yields 1 to 3.
			GameObject bloos = Instantiate (_smallCube, (Vector3) Vector3i.Floor(transform.position) + new Vector3 (0.25f * Random.Range(1,4), 0.25f, 0.25f * Random.Range(1,4)), new Quaternion (0, 0, 0, 0));
			bloos.GetComponent<SmallCubeCollision>().block = item[0];
				if(GameManager.survival && !GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, bloos);
			}  
		 
		 transform.TransformDirection(new Vector3(0,10,-25));
		
		 // Scaled by frame time, this lifts the body about 2 units over the 0.2 s window, since 10
		 // × 0.2 = 2.
		 collider.Move(new Vector3(0,10,-25)*Time.deltaTime);
		}
		
		 // Passing deadHP makes the death path skip the ReSpawn drop, and player 0 skips the
		 // experience reward.
		 if(cas > 7f) 
		 {
		  FindObjectOfType<Statistika>().OnKill("Xavier");
		  Hit ((float)EnemyGenerator.deadHP, 0);
		 }
		
		}
		
		// In typ 2 the jump input is held, then released each time the countdown runs out, after
		// which the countdown restarts at 1 s; outside typ 2 the countdown runs out once unless
		// Hit set the input.
		if (jump > 0) {
			if (typ == 2) movementMotor.inputJump = true;
			jump -= Time.deltaTime;
			if(jump <= 0 && movementMotor.inputJump) 
			{
				movementMotor.inputJump = false;
				jump = 1;
			}
		}
	
		
	
	// The idle sound plays only before the second phase starts, while cas stays 0, and repeats
	// every 6 to 10 s.
	if(sfx != -1 && cas == 0) 
	{
		if(sfxTimer > 0) 
		   {
			sfxTimer-=Time.deltaTime;
		   }
		else 
		   {
			sfxTimer = Random.Range(6f,10f);
			Sound.Play (Sound.clip[sfx],transform.position + Vector3.up);
		   }
   
	  } 
	
	}
	
	public void Hit (float damage, Vector3 enemy, int player, float force, float radius) 
	{
	    Hit (damage, player);
	}
	
	/// <summary>
	/// Every hit sets typ to 2 and forces a jump; EndOfHit releases the jump input 0.15 s later.
	/// </summary>
	public void Hit (float damage, int player) 
	{
		HP -= damage;
		movementMotor.inputJump = true;
		jump = 0.5f;
		typ = 2;
		
		if (HP <= 0 && !kaput) 
		{
			
			
			// A positive player index records the kill and grants 350 experience.
			if (player > 0) 
			{
				FindObjectOfType<Statistika>().OnKill("enemy");
				FindObjectOfType<Level>().AddExp(350);
				
			}	
			print (transform.name + " kaput");
			kaput = true;
			// Rolls to -90 or +90 degrees at random, so the body lands on one side or the other.
			iTween.RotateTo(gameObject,iTween.Hash("z",-90f + Random.Range(0,2)*180, "time",0.75f, "delay",0.1f));
	        iTween.MoveAdd(gameObject,iTween.Hash("y",0.5f, "time",0.1f));
			
			if(materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
			StartCoroutine(EndOfHit(0.15f));
			
			if(damage==EnemyGenerator.deadHP) StartCoroutine(ReSpawn (false));
			else StartCoroutine(ReSpawn (true));
		}
		else 
		{
			if(materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
			StartCoroutine(EndOfHit(0.15f));
		}
	}
	
	
	/// <summary>
	/// Follows the same death path as Hit, but sets HP straight to 0 and leaves typ and the kill
	/// statistics untouched.
	/// </summary>
	public void KillOnHit (float damage, Vector3 enemy, int player, float force, float radius) 
	{
		HP = 0;
		movementMotor.inputJump = true;
		jump = 0.5f;
		
		if (!kaput) 
		{
			
			print (transform.name + " kaput");
			kaput = true;
			iTween.RotateTo(gameObject,iTween.Hash("z",-90f + Random.Range(0,2)*180, "time",0.75f, "delay",0.1f));
	        iTween.MoveAdd(gameObject,iTween.Hash("y",0.5f, "time",0.1f));
			
			
			if(materialAnimation) materialAnimation.Play("HitMobMaterialAnimationBody");
			StartCoroutine(EndOfHit(0.15f));
			
			if(damage==EnemyGenerator.deadHP) StartCoroutine(ReSpawn (false));
			else StartCoroutine(ReSpawn (true));
		}
	}
	
	IEnumerator EndOfHit (float time) 
	{
		yield return new WaitForSeconds(time);
		movementMotor.inputJump = false;
	}
	
	IEnumerator ReSpawn (bool itemOn) 
	{
		yield return new WaitForSeconds(0.75f);
		// An int Random.Range excludes its upper bound, so any index from 0 to item.Length - 1 can
		// be picked.
		if(GameManager.survival && item.Length > 0 && itemOn) 
		{
		  int i = Random.Range(0, item.Length);
		  
		  GameObject bloos = Instantiate (_smallCube, (Vector3) Vector3i.Floor(transform.position) + new Vector3 (0.25f * Random.Range(1,4), 0.25f, 0.25f * Random.Range(1,4)), new Quaternion (0, 0, 0, 0));
	      bloos.GetComponent<SmallCubeCollision>().block = item[i];
		  if(!GameManager.mpl && Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, bloos);
		}
		
		if(GameObject.FindGameObjectWithTag("xavierSound")) 
		{
		 foreach(GameObject g in GameObject.FindGameObjectsWithTag("xavierSound")) Destroy(g);
		}
		Destroy (gameObject);
	}
	
	public bool Kaput
	{
		get { return kaput; }
		set { kaput = value; }
	}
	
	/// <summary>
	/// Always reads false and ignores writes.
	/// </summary>
	public bool Pasca
	{
		get { return false; }
		set {  }
	}
}
