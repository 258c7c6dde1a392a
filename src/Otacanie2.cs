/*
 * Turns an EnemyBuilderAI's head toward a target and sets the parent's typ and dohraca from
 * distance. Start looks up the player (Player1 in multiplayer), Player2 and the pet tagged
 * mojaOpica, indexed by the parent's pId. Each unpaused frame the head looks at that target. Once
 * the head's local yaw drifts too far from forward, the body turns toward it over 0.25 s, and the
 * cycle then rearms with new random limits. Collisions while swimming also cost a boat HP.
 */
using UnityEngine;

public class Otacanie2 : MonoBehaviour
{
    private GameObject[] target;
    private float t = 2f;
    private float ang;
    private float cas;
    private EnemyBuilderAI parentAI;
    private float distance;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;

    void Start()
    {
        ang = UnityEngine.Random.Range(20f, 50f);
        parentAI = transform.parent.GetComponent<EnemyBuilderAI>();
        target = new GameObject[3];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
    }

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;
        if (parentAI.kaput)
            return;
        distance = parentAI.distance;
        if (parentAI.pasca)
        {
            // While pasca is set the enemy stays in typ 0, and coming within 1.5 of the target
            // clears pasca.
            if (distance < 1.5f)
                parentAI.pasca = false;
            parentAI.typ = 0;
        }
        else
        {
            if (parentAI.typ != 2)
            {
                // typ 2 is left alone. Otherwise a distance under 36 gives typ 0 and anything
                // farther gives typ 1, which stops head tracking below.
                if (distance < 36f)
                    parentAI.typ = 0;
                else
                    parentAI.typ = 1;
            }
            if (parentAI.typ != 1)
            {
                // The pet may not exist at Start, so it is picked up from Inventory when first
                // needed.
                if (parentAI.pId == 2 && target[2] == null)
                    target[2] = Inventory.mojaOpica;
                transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
                if (parentAI.typ == 2 && distance < 4f)
                    parentAI.dohraca = true;
                else
                    parentAI.dohraca = false;
            }
            if (t <= 1f)
            {
                t += Time.deltaTime / 0.25f;
                // t reaches 1 after 0.25 s and is divided by 1 to 2. So the body ends between
                // halfway and fully turned toward the captured head yaw.
                transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / (randomAngleReduction));
            }
            else if (t == 100f)
            {
                float f = transform.localEulerAngles.y;
                if (f < 0f)
                    f += 360f;
                // This fires when the head is more than 60 - ang degrees off forward on either
                // side. For example, with ang 30 any yaw between 30 and 330 starts a body turn.
                if (f > (60f - ang) && f < (300f + ang))
                {
                    t = 0f;
                    bodyRotation = transform.parent.rotation;
                    headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
                }
            }
            else
            {
                // Reached once t passes 1, and on the first frame because t starts at 2, so
                // randomAngleReduction is set before any turn.
                ang = UnityEngine.Random.Range(20f, 50f);
                randomAngleReduction = UnityEngine.Random.Range(1f, 2f);
                t = 100f;
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (parentAI.typ != 1)
        {
            // Each collision that begins while the enemy is in water and within 100 of its target
            // costs the boat 3 HP.
            if (distance < 100f)
                if (transform.parent.GetComponent<CharacterMotorSwimming>().IsInWater())
                    if (col.transform.tag == "boat")
                        col.gameObject.GetComponent<Boat>().HP -= 3f;
        }
    }
}
