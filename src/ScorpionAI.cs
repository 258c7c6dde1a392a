/*
 * Drives a small scorpion mob every frame and handles its damage, death, loot and replacement.
 * Update walks or swims the body through CharacterMotor or CharacterMotorSwimming, with typ as the
 * behaviour mode that scales forward speed and picks the animation. Any Hit switches to typ 2 and
 * plays the hit clip. A lethal hit marks kaput, turns on the ragdoll and starts ReSpawn. ReSpawn
 * drops loot, asks MobGenerator for a new mob and destroys this one once the ragdoll allows it.
 * The jump timer, shared by Update, the boat check and the hit code, raises inputJump briefly and
 * clears it when it runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScorpionAI : MonoBehaviour, IDamegable, IBotable {

  /// <summary>
  /// Hit points. Awake sets them to 19 in multiplayer mode 2, and a hit that leaves them at or
  /// below zero triggers death.
  /// </summary>
  public float HP;
  public int damage;
  /// <summary>
  /// Loot table used by ReSpawn: index 0 drops one or two cubes, any other entry drops one, and
  /// explosive deaths always use the last entry.
  /// </summary>
  public Block[] item;
  public GameObject _smallCube;
  public GameObject objWithAnim;
  public GameObject[] objWithMat;
  public string runAnim = "run";
  /// <summary>
  /// Same clip name as the first attack clip that Update builds from attackAnim plus 1 or 2.
  /// </summary>
  string hitAnim = "attack1";
  string attackAnim = "attack";
  public int[] sfx;
  public int[] sfxHit;
  public int sfxDie = -1;
  public int id;
  public bool pos;
  CharacterMotor movementMotor;
  public CharacterMotorSwimming swimmingMotor;
  /// <summary>
  /// Behaviour mode read by Update: forward speed is 0.8 times typ, 1 wanders, 1 and 3 play the run
  /// clip, 2 plays an attack clip, and -1 leaves the last move direction in place.
  /// </summary>
  public int typ;
  float time;
  float angle;
  /// <summary>
  /// Seconds left before inputJump is released; Update counts it down and CaneJumpInsideBoat
  /// refuses a new jump while it is positive.
  /// </summary>
  float jump;
  public bool kaput;
  float sfxTimer;
  bool mozes;
  /// <summary>
  /// Frame offset for the obstacle raycast, which runs when frameCount modulo 30 equals it, so only
  /// values 0 to 29 ever fire and mobs with different values probe on different frames.
  /// </summary>
  public int magicNumber;
  GameObject hlava;
  public bool pasca;
  public Vector3 pascaPos;
  /// <summary>
  /// Every Stats object in the scene, gathered once in Awake; each gets UpdateKills on a player
  /// kill in multiplayer mode 2.
  /// </summary>
  Stats[] stats;

  public RagdollControl ragdollControl;

  public Animation materialAnimation;

  public GameObject soundSourceParent;
  /// <summary>
  /// Aby sa dalo pohybovat na loďke
  /// </summary>
  [HideInInspector]
  public bool isOnBoat;
  [SerializeField]
  [Tooltip("Collider that collide with boats, because mob layer not collider with boats, that collider copy CharacterCollider")]
  private CapsuleCollider colliderForBoats;
  /// Pre AI. Priznak, že AI je spawnute a naviazané na spawner (v móde Creative)
  public bool spawner;

  /// <summary>
  /// The child named Hlava must exist, because Ides later forwards to its OtacanieScorpion
  /// component.
  /// </summary>
  void Awake() {
    hlava = transform.Find("Hlava").gameObject;

    sfxTimer = Random.Range(2f, 5f);

    typ = 0;
    pasca = false;

    movementMotor = GetComponent<CharacterMotor>();
    swimmingMotor = GetComponent<CharacterMotorSwimming>();

    stats = FindObjectsOfType(typeof(Stats)) as Stats[];

    if (GameManager.mpl && GameManager.mpmode == 2) {
      HP = 19;
    }
  }

  void Update() {

    if (GameInitializer.generatingMap) {
      return;
    }

    if (GameState.IsPause) {
      return;
    }

    if (!GameState.IsPlaying) {
      return;
    }

    if (kaput) {
      return;
    }

    // Falling below y 0 kills the mob with EnemyGenerator.deadHP and player 0, so no kill is
    // credited.
    if (transform.position.y < 0f) {
      Hit(EnemyGenerator.deadHP, 0);
    }

    // In water the swimming motor pushes forward at 0.7 with emersion on, and the walking motor is
    // disabled so only one motor drives the body.
    if (swimmingMotor.IsInWater()) {
      swimmingMotor.enabled = true;
      swimmingMotor.inputEmersion = true;

      movementMotor.enabled = false;

      Vector3 newDirection = new Vector3(0, 0, 0.7f);

      swimmingMotor.inputMoveDirection = transform.TransformDirection(newDirection);
      // A swimmer within one unit of a map edge, x or z below 1 or above Map.size - 1, is killed
      // the same way.
      if (transform.position.x > Map.size - 1 ||
        transform.position.x < 1 ||
        transform.position.z > Map.size - 1 ||
        transform.position.z < 1) {
        Hit(EnemyGenerator.deadHP, 0);
      }
    } else {
      if (mozes) {
        mozes = false;
      }
      swimmingMotor.enabled = false;
      movementMotor.enabled = true;


      // Speed scales with typ: 0 gives no movement, 1 gives 0.8, 2 gives 1.6 and 3 gives 2.4 units
      // forward.
      Vector3 newDirection = new Vector3(0, 0, 0.8f * typ);
      if (typ != -1) {
        movementMotor.inputMoveDirection = transform.TransformDirection(newDirection);
      }

      // On a boat the mob tries a step-up jump, with the sign of the z component giving the
      // direction to test and a 0.2 s jump timer.
      if (newDirection.z != 0 && isOnBoat) {
        if (CaneJumpInsideBoat(newDirection.z > 0 ? 1 : -1)) {
          jump = .2f;
          movementMotor.inputJump = true;
        }
      }
    }

    // Once per 30 frames a 0.5 unit ray from 0.2 above the feet looks straight ahead through the
    // voxel map; a hit starts a jump held for 1.5 s below height 20.5 and 1 s above it.
    if (typ > 0) {
      if (Time.frameCount % 30 == magicNumber) {
        Vector3 direction = transform.TransformDirection(Vector3.forward);
        Ray ray = new Ray(transform.position + Vector3.up * 0.2f, direction);


        if (MapRayIntersection.Raycast(Map.instance, ray, 0.5f)) {
          movementMotor.inputJump = true;
          if (transform.position.y < 20.5f) {
            jump = 1.5f;
          } else {
            jump = 1;
          }
        }
      }
    }

    // Every 0.5 to 1.5 s a new turn of -1.5 to 1.5 degrees is chosen and applied each frame, so
    // the turning speed depends on frame rate.
    if (typ == 1)
    {
      if (time <= 0) {
        time = Random.Range(0.5f, 1.5f);

        angle = Random.Range(-1.5f, 1.5f);
      } else {
        time -= Time.deltaTime;

        transform.Rotate(Vector3.up, angle);

      }
    }


    // The run clip restarts only when neither run nor hit is playing; in typ 2 an attack clip,
    // attack1 or attack2 because the integer Random.Range excludes 3, starts when none of the
    // listed clips is playing.
    if (typ == 1 || typ == 3) {
      if (!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim) &&
        !objWithAnim.GetComponent<Animation>().IsPlaying(hitAnim)) {
        objWithAnim.GetComponent<Animation>().Play(runAnim);
      }
    } else if (typ == 2) {
      if (!objWithAnim.GetComponent<Animation>().IsPlaying(runAnim) &&
        !objWithAnim.GetComponent<Animation>().IsPlaying(hitAnim) &&
        !objWithAnim.GetComponent<Animation>().IsPlaying(attackAnim)) {
        objWithAnim.GetComponent<Animation>().Play(attackAnim + Random.Range(1, 3));
      }
    }

    // When the timer runs out inputJump is released; EndOfHit also releases it after a non-lethal
    // hit.
    if (jump > 0) {
      jump -= Time.deltaTime;
      if (jump <= 0) {
        if (movementMotor.inputJump) {
          movementMotor.inputJump = false;
        }
      }
    }

    // An ambient sound plays every 2 to 5 s, taking a random index from sfx into Sound.clip.
    if (sfx.Length > 0) {
      if (sfxTimer > 0) {
        sfxTimer -= Time.deltaTime;
      } else {
        sfxTimer = Random.Range(2f, 5f);

        Sound.Play(Sound.clip[sfx[Random.Range(0, sfx.Length)]], soundSourceParent);
      }
    }
  }

  /// <summary>
  /// Allows a boat step-up only every 15th frame and only when no jump is in progress. It tests a
  /// box on layer 20 just past the capsule edge, radius + 0.25 ahead and 0.5 up, and the same box
  /// 1.5 higher. True means something blocks the way while the space above is free.
  /// </summary>
  bool CaneJumpInsideBoat(int direction)
  {
    if (jump > 0 || Time.frameCount % 15 != 0)
    {
      return false;
    }

    var novaPOzicia = movementMotor.character.transform.position + transform.rotation * Vector3.forward * direction * (movementMotor.character.radius + 0.25f);
    novaPOzicia.y = novaPOzicia.y + 0.5f;

    var velkostPolozky = new Vector3(movementMotor.character.radius / 2, 0.25f, 0.25f);

    bool kolize = Physics.CheckBox(novaPOzicia, velkostPolozky, transform.rotation, 1 << 20);                                        //neni nic pred mobem ? 20 Layer BoatCollider
    bool paterko = Physics.CheckBox(novaPOzicia + transform.up * 1.5f, velkostPolozky, transform.rotation, 1 << 20, QueryTriggerInteraction.Ignore);     //neni nic nad hlavou melzat sa. 20 Layer false BoatCollider

    return kolize && !paterko;
  }

  /// <summary>
  /// IBotable members: the mob can be flagged as on a boat but reports that it cannot board one and
  /// is neither player nor pet.
  /// </summary>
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
  /// Sets the mozes flag, which Update clears once the mob is out of water.
  /// </summary>
  public void Mozes() {
    mozes = true;
  }

  /// <summary>
  /// Every call, even after death, lowers HP, forces a jump, sets typ 2 and plays the hit clip;
  /// kaput lets the death branch run only once. player &gt; 0 credits the kill and enables the hit
  /// sound; Update's own fall and edge kills pass 0.
  /// </summary>
  public void Hit(float damage, int player) {
    HP -= damage;
    movementMotor.inputJump = true;

    typ = 2;

    objWithAnim.GetComponent<Animation>().Play(hitAnim);

    if (HP <= 0 && !kaput) {
      if (player > 0) {
        FindObjectOfType<Statistika>().OnKill("scorpion");

        if (GameManager.mpl && GameManager.mpmode == 2) {
          foreach (Stats g in stats) {
            g.UpdateKills(player);
          }
        }
      }
      print(transform.name + " kaput");
      if (sfxDie != -1) {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
      kaput = true;

      // In multiplayer mode 2 a TowerDefenceAttack child must exist; it is marked kaput as well.
      if (GameManager.mpl && GameManager.mpmode == 2) {
        GetComponentInChildren<TowerDefenceAttack>().kaput = true;
      }

      // Creative mobs bound to a spawner increment the creative animal count when they die.
      if (!GameManager.survival && spawner) {
        Inventory.pocetAnimalsCretive++;
        Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
      }

      if (materialAnimation) {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }

      ragdollControl.TurnOn();

      StartCoroutine(ReSpawn(false));
    } else {
      if (sfxHit.Length > 0 && !kaput && player > 0)
      {
        Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
      }

      // The jump forced above is released after 0.15 s.
      StartCoroutine(EndOfHit(0.15f));

      if (materialAnimation) {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }
    }
  }

  /// <summary>
  /// Works like the first Hit, but a lethal hit throws the ragdoll. With radius &gt; 0 the force is
  /// an explosion centred on enemy and the loot is the last item; otherwise the body is pushed
  /// horizontally away from enemy with an upward part of 1.
  /// </summary>
  public void Hit(float damage, Vector3 enemy, int player, float force, float radius) {
    HP -= damage;
    movementMotor.inputJump = true;
    typ = 2;

    objWithAnim.GetComponent<Animation>().Play(hitAnim);

    if (HP <= 0 && !kaput) {
      if (player > 0) {
        FindObjectOfType<Statistika>().OnKill("scorpion");

        if (GameManager.mpl && GameManager.mpmode == 2) {
          foreach (Stats g in stats) {
            g.UpdateKills(player);
          }
        }
      }
      print(transform.name + " kaput");
      if (sfxDie != -1) {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
      kaput = true;

      if (GameManager.mpl && GameManager.mpmode == 2) {
        GetComponentInChildren<TowerDefenceAttack>().kaput = true;
      }

      if (!GameManager.survival && spawner) {
        Inventory.pocetAnimalsCretive++;
        Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
      }

      if (materialAnimation) {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }

      if (radius > 0) {
        Debug.Log("Turn On with explossion");
        ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);

        StartCoroutine(ReSpawn(true));
      } else {
        // Example: mob at x 3, z 4 and enemy at the origin give direction (0.6, 0.8) and force
        // (0.6, 1, 0.8) times force, so the lift equals the horizontal push.
        Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
        Vector3 finalForce = new Vector3(direction.x, 1, direction.y);

        ragdollControl.TurnOnWithForce(finalForce * force);

        StartCoroutine(ReSpawn(false));
      }
    } else {
      if (sfxHit.Length > 0 && !kaput && player > 0) {
        Sound.Play(Sound.clip[sfxHit[Random.Range(0, sfxHit.Length)]], soundSourceParent);
      }

      if (materialAnimation) {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }

      StartCoroutine(EndOfHit(0.15f));
    }
  }

  /// <summary>
  /// Kills outright whatever damage is passed: HP becomes 0, typ is untouched and no kill
  /// statistics are recorded. Unlike Hit, the spawner count is incremented in survival as well as
  /// creative.
  /// </summary>
  public void KillOnHit(float damage, Vector3 enemy, int player, float force, float radius) {
    HP = 0f;
    movementMotor.inputJump = true;

    objWithAnim.GetComponent<Animation>().Play(hitAnim);

    if (!kaput) {
      print(transform.name + " kaput");
      if (sfxDie != -1) {
        Sound.Play(Sound.clip[sfxDie], soundSourceParent);
      }
      kaput = true;

      if (GameManager.mpl && GameManager.mpmode == 2) {
        GetComponentInChildren<TowerDefenceAttack>().kaput = true;
      }

      if (materialAnimation) {
        materialAnimation.Play("HitMobMaterialAnimationBody");
      }

      if (spawner)
      {
        Inventory.pocetAnimalsCretive++;
        Inventory.instance.SetAnimalsInCreative(Inventory.pocetAnimalsCretive);
      }

      if (radius > 0) {
        Debug.Log("Turn On with explossion");
        ragdollControl.TurnOnWithExplosiveForce(force, enemy, radius);

        StartCoroutine(ReSpawn(true));
      } else {
        Vector2 direction = new Vector2(transform.position.x - enemy.x, transform.position.z - enemy.z).normalized;
        Vector3 finalForce = new Vector3(direction.x, 1, direction.y);

        ragdollControl.TurnOnWithForce(finalForce * force);

        StartCoroutine(ReSpawn(false));
      }
    }
  }

  IEnumerator EndOfHit(float time) {

    yield return new WaitForSeconds(time);

    movementMotor.inputJump = false;
  }

  /// <summary>
  /// Multiplayer mode 2 skips drops and replacement. In other modes, survival drops loot and after
  /// 1 s requests a new mob with the same id and flipped pos, while creative mobs not bound to a
  /// spawner trigger a new creative spawn.
  /// </summary>
  IEnumerator ReSpawn(bool vybuch) {
    if (!(GameManager.mpl && GameManager.mpmode == 2)) {
      if (GameManager.survival) {

        if (item.Length > 0) {
          int dropIndex;
          if (vybuch) {
            dropIndex = item.Length - 1;
          } else {
            // The int Random.Range excludes the top, so normal deaths never pick the last item;
            // with two items dropIndex is always 0.
            dropIndex = Random.Range(0, item.Length - 1);
          }

          // pocet is 1 or 2 and is used only for item 0.
          int pocet = Random.Range(1, 3);

          if (dropIndex == 0) {
            for (int j = 0; j < pocet; j++) {
              // Each cube lands in the floored block cell, offset by 0.25, 0.5 or 0.75 on x and z
              // and 0.25 up.
              GameObject cube = Instantiate(_smallCube, (Vector3)(Vector3i.Floor(transform.position)) + new Vector3(.25f * Random.Range(1, 4), .25f, .25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
              cube.GetComponent<SmallCubeCollision>().block = item[dropIndex];

              if (!GameManager.mpl) {
                // In single player a pet is sent after the cube when Inventory.opica is set, petId
                // is not 1 and petUpgrade is 0.
                if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                  FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, cube);
                }
              }
            }
          } else {
            GameObject cube = Instantiate(_smallCube, (Vector3)(Vector3i.Floor(transform.position)) + new Vector3(.25f * Random.Range(1, 4), .25f, .25f * Random.Range(1, 4)), new Quaternion(0, 0, 0, 0)) as GameObject;
            cube.GetComponent<SmallCubeCollision>().block = item[dropIndex];

            if (!GameManager.mpl) {
              if (Inventory.opica && Inventory.petId != 1 && Inventory.petUpgrade == 0) {
                FindObjectOfType<Inventory>().PetZaBananom(Inventory.petId, cube);
              }
            }
          }
        }
      }

      yield return new WaitForSeconds(1f);
      if (GameManager.survival) {
        FindObjectOfType<MobGenerator>().Spawn(id, !pos);
      } else if (!spawner) {
        FindObjectOfType<MobGenerator>().SpawnNewInCreative();

      }
    }

    // Polls once per frame until RagdollControl.CaneDestroy returns true; the body then fades over
    // the disappear clip length if materialAnimation exists.
    do {
      yield return null;
    } while (!ragdollControl.CaneDestroy());

    if (materialAnimation) {
      materialAnimation.Play("DisapearMobMaterialAnimationBody");

      Destroy(gameObject, materialAnimation.GetClip("DisapearMobMaterialAnimationBody").length);
    } else {
      Destroy(gameObject);
    }

    Debug.Log("Destroy " + name);
  }

  /// <summary>
  /// Forwards to the OtacanieScorpion on the head found in Awake.
  /// </summary>
  public void Ides() {
    hlava.GetComponent<OtacanieScorpion>().Ides();
  }


  public bool Kaput { get { return kaput; } set { kaput = value; } }
  public bool Pasca { get { return pasca; } set { pasca = value; } }
}
