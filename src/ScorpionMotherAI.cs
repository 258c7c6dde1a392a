/*
 * Drives the large mother scorpion. Update walks it forward at 0.3 times typ and measures the
 * squared distance to the nearest player to switch between wandering, typ 1, and the aggressive
 * modes 2 and 3. A hit sets typ 3, picks a random escapeLookAngle and refreshes agroTimer. A
 * lethal hit marks kaput, turns on the ragdoll and starts ReSpawn, which drops the whole loot
 * table in survival and destroys the body once the ragdoll allows. It only ever enables the
 * walking motor and requests no replacement mob.
 */
using UnityEngine;
using System.Collections;

public class ScorpionMotherAI : MonoBehaviour, IDamegable, IBotable {

	public float HP;
	public float damage;
	public Block[] item;
	public GameObject _smallCube;
	public GameObject objWithAnim;
	public GameObject[] objWithMat;
	public string runAnim = "run";
	public string attack1Anim = "attack1";
	public string attack2Anim = "attack2";
	public int[] sfx;
	public int sfxHit = -1;
	public int sfxDie = -1;
	public int id;
	public bool pos;
	CharacterMotor movementMotor;
	public CharacterMotorSwimming swimmingMotor;
	/// <summary>
	/// Forward speed is 0.3 times typ: 0.3 when wandering, 0.6 in typ 2 and 0.9 in typ 3; only typ
	/// 1 turns the body here.
	/// </summary>
	public int typ = 1;
	float time;
	float angle;
	public bool kaput;
	float sfxTimer;

	/// <summary>
	/// Found by name in Start; index 1 is read only in multiplayer.
	/// </summary>
	public GameObject[] player;
	public int pId;
	/// <summary>
	/// Squared distance to the nearest player, so the 900 threshold means 30 units and 200 about
	/// 14.1 units.
	/// </summary>
	public float distance;

	float jump;

	public RagdollControl ragdollControl;

	public Animation materialAnimation;

	public GameObject soundSourceParent;
	public Transform hitCollider;
	/// <summary>
	/// Aby sa dalo pohybovat na loďke
	/// </summary>
	[HideInInspector]
	public bool isOnBoat;
	[SerializeField]
	[Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
	private CapsuleCollider colliderForBoats;

  /// <summary>
  /// Set to 15 by hits or when a player comes within about 14.1 units. It counts down only while
  /// the nearest player is beyond 30 units, and wandering resumes once it is at or below zero.
  /// </summary>
  public float agroTimer;
  /// <summary>
  /// Chosen on each hit from Random.Range(0, 7) times 45, giving one of seven headings from 0 to
  /// 270 degrees.
  /// </summary>
  public Vector3 escapeLookAngle;

	void Start () {
		typ = 1;

		sfxTimer = Random.Range(10f, 20f);

		player = new GameObject[2];
		// Player1 is looked up in multiplayer and Player otherwise.
		player[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
		player[1] = GameObject.Find("Player2");
		
		movementMotor = GetComponent<CharacterMotor>();
		swimmingMotor = GetComponent<CharacterMotorSwimming>();
	}

	void Update () {

    if (GameInitializer.generatingMap)
    {
      return;
    }

    if (GameState.IsPause)
    {
      return;
    }

    if (!GameState.IsPlaying)
    {
      return;
    }

    if (kaput)
    {
      return;
    }
    
    // Below y 1 the mob is killed with player 0, so no kill is credited.
    if (transform.position.y < 1)
    {
			Hit (EnemyGenerator.deadHP, 0);
		}

        movementMotor.enabled = true;
      
				Vector3 newDirection = new Vector3 (0, 0, 0.3f*typ);
				movementMotor.inputMoveDirection = transform.TransformDirection (newDirection);

				float dif1 = Vector3.SqrMagnitude (player [0].transform.position - transform.position);
				// In single player dif2 is float.MaxValue, so player[1] is never read and pId
				// stays 0.
				float dif2 = GameManager.mpl ? Vector3.SqrMagnitude (player [1].transform.position - transform.position) : float.MaxValue;

				distance = Mathf.Min (dif1, dif2);
				pId = (!GameManager.mpl || dif1 < dif2) ? 0 : 1;
      
    if (typ > 0)
    {
      // Every 0.5 to 1.5 s a new turn angle is chosen and a 1.5 s jump starts, so the mother hops
      // at each interval in every mode above 0.
      if (time <= 0)
      {
        time = Random.Range(.5f, 1.5f);

        angle = Random.Range(-1.5f, 1.5f);

        movementMotor.inputJump = true;

        jump = 1.5f;
      }
      else
      {
        time -= Time.deltaTime;

        // Example: distance 1000 with agroTimer 0 turns and returns to typ 1. Distance 400 leaves
        // agroTimer unchanged and sets typ 2, but a hit-set 3 is never lowered to 2.
        if (distance > 900 && agroTimer <= 0)
        {
          transform.Rotate(Vector3.up, angle);
          typ = 1;
        }
        else
        {
          if (distance < 200)
          {
            agroTimer = 15f;
          }
          else if (distance > 900)
          {
            agroTimer -= Time.deltaTime;
          }

          if (typ != 3)
          {
            typ = 2;
          }
        }
      }

      // The run clip restarts only when neither it nor either attack clip is playing.
      if (!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim) &&
        !objWithAnim.GetComponent<Animation>().IsPlaying(attack1Anim) &&
        !objWithAnim.GetComponent<Animation>().IsPlaying(attack2Anim))
      {
        objWithAnim.GetComponent<Animation>().Play(runAnim);
      }
    }

		// An ambient sound plays every 10 to 20 s.
		if (sfx.Length > 0) {
			if (sfxTimer > 0) {
				sfxTimer -= Time.deltaTime;
			} else {
				sfxTimer = Random.Range(10f, 20f);
				
        Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent);
      }
		}

		// When the jump timer runs out inputJump is released.
		if (jump > 0) {
			jump -= Time.deltaTime;
			
			if (jump <= 0) {
				if (movementMotor.inputJump) {
					movementMotor.inputJump = false;
				}
			}
		}
	}

  public void UpdateBoat(params object[] parameters) { }
  public void SetBoat() { isOnBoat = true; }
  public void UnsetBoat() { isOnBoat = false; }
  public Transform myTransform { get { return transform; } }
  public GameObject myGameobject { get { return gameObject; } }
  public bool CaneGoOnBoat { get { return false; } }
  public bool IsPlayer { get { return false; } }
  public bool IsPet { get { return false; } }
  public bool AIDriveMode { get { return false; } }

  /// <summary>
  /// Every call, even after death, lowers HP, sets typ 3 and renews the escape direction and 15 s
  /// agro; kaput lets the death branch run only once. Only the kill counter in Statistika is
  /// updated.
  /// </summary>
  public void Hit(float damage, int player) {
		HP -= damage;

		typ = 3;

    escapeLookAngle = Quaternion.Euler(0, Random.Range(0, 7) * 45, 0) * Vector3.forward;
    agroTimer = 15f;


    if (HP <= 0 && !kaput) {
			if (player > 0) {
				FindObjectOfType<Statistika>().OnKill("ScorpionMother");
			}
			print (transform.name + " kaput");
			if (sfxDie != -1) {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
			kaput = true;

			if (materialAnimation) {
				materialAnimation.Play ("HitMobMaterialAnimationBody");
			}

		    ragdollControl.TurnOn ();

				StartCoroutine (ReSpawn ());
			
		} else {
			if (sfxHit != -1 && player > 0)
      {
        // Random.Range(0, 2) yields 0 or 1, so the clip at sfxHit or the one after it plays.
        Sound.Play(Sound.clip[sfxHit + Random.Range(0, 2)], soundSourceParent);
      }
			
			if (materialAnimation) {
				materialAnimation.Play ("HitMobMaterialAnimationBody");
			}
		}
	}

  /// <summary>
  /// Explosions, radius &gt; 0, centred above hitCollider are ignored entirely. Otherwise it works
  /// like the first Hit, throwing the ragdoll with an explosion at enemy or pushing it horizontally
  /// away from enemy with an upward part of 1.
  /// </summary>
  public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
    if (radius > 0) {
      if (enemy.y > hitCollider.position.y) {
        return;
      }
    }
    HP -= damage;

    typ = 3;

    escapeLookAngle = Quaternion.Euler(0, Random.Range(0, 7) * 45, 0) * Vector3.forward;
    agroTimer = 15f;

    if (HP <= 0 && !kaput)
    {
      if (player > 0)
      {
        FindObjectOfType<Statistika>().OnKill("ScorpionMother");
      }
      print(transform.name + " kaput");
      if (sfxDie != -1)
      {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
      kaput = true;

      if (materialAnimation)
      {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }


      if (radius > 0) {
        Debug.Log("Turn On with explossion");
        ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);

        StartCoroutine(ReSpawn());
      } else {
        Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
        Vector3 finalForce = new Vector3(direction.x, 1, direction.y);

        ragdollControl.TurnOnWithForce(finalForce * force);

        StartCoroutine(ReSpawn());
      }
    }
    else
    {
      if (sfxHit != -1 && player > 0)
      {
        Sound.Play(Sound.clip[sfxHit + Random.Range(0, 2)], soundSourceParent);
      }

      if (materialAnimation)
      {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }
    }
  }

  /// <summary>
  /// Uses the same height filter for explosions, then subtracts damage rather than zeroing HP and
  /// runs the death branch once whatever HP remains; typ is untouched and no kill is credited.
  /// </summary>
  public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {
    if (radius > 0)
    {
      if (enemy.y > hitCollider.position.y)
      {
        return;
      }
    }

    HP -= damage;

    if (!kaput)
    {
      print(transform.name + " kaput");
      if (sfxDie != -1)
      {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
      kaput = true;

      if (materialAnimation)
      {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }

      if (radius > 0)
      {
        Debug.Log("Turn On with explossion");
        ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);

        StartCoroutine(ReSpawn());
      }
      else
      {
        Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
        Vector3 finalForce = new Vector3(direction.x, 1, direction.y);

        ragdollControl.TurnOnWithForce(finalForce * force);

        StartCoroutine(ReSpawn());
      }
    }
  }

  void EndOfHit () {

	}

	/// <summary>
	/// Survival drops every table entry: item 0 once and each later item one or two times, with
	/// pocet rolled per item.
	/// </summary>
	IEnumerator ReSpawn()
	{
		if (GameManager.survival)
		{

			for (int i = 0; i < item.Length; i++)
			{
				int pocet = Random.Range(1, 3);
				if (i > 0)
				{
					for (int j = 0; j < pocet; j++)
					{
						// Each cube lands in the floored block cell, offset by 0.25, 0.5 or 0.75
						// on x and z and 0.25 up.
						GameObject cube = Instantiate(_smallCube, (Vector3)(Vector3i.Floor(transform.position)) + new Vector3(.25f * Random.Range(1, 4), .25f, .25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
						cube.GetComponent<SmallCubeCollision>().block = item[i];

						// In single player a pet is sent after the cube when Inventory.opica is
						// set, petId is not 1 and petUpgrade is 0.
						if (GameManager.survival && !GameManager.mpl)
						{
							if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
								FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, cube);
							}
						}
					}
				}
				else
				{
					GameObject cube = Instantiate(_smallCube, (Vector3)(Vector3i.Floor(transform.position)) + new Vector3(.25f * Random.Range(1, 4), .25f, .25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
					cube.GetComponent<SmallCubeCollision>().block = item[i];

					if (GameManager.survival && !GameManager.mpl) {
						if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
							FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, cube);
						}
					}
				}
			}
		}

		// Polls once per frame until the ragdoll reports it can be destroyed, then fades over the
		// disappear clip or destroys the object at once.
		do
		{
			yield return null;
		} while (!ragdollControl.CaneDestroy());

		if (materialAnimation)
		{
			materialAnimation.Play("DisapearMobMaterialAnimationBody");

			Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
		}
		else
		{
			Destroy(gameObject);
		}
	}

	public bool Kaput { get { return kaput; } set { kaput = value; } }
	/// <summary>
	/// Pasca always reads false and ignores writes.
	/// </summary>
	public bool Pasca { get { return false; } set { } }
}
