/*
 * Runs the same head-tracking and body-turning cycle for an EnemyShooterAI, but without distance
 * checks. Unless pasca is set or typ is 2, typ is set to 0 and the head follows the target chosen
 * by pId. A body turn here lasts up to 0.75 s, and the random factor multiplies progress instead
 * of dividing it.
 */
using UnityEngine;

public class Otacanie20 : MonoBehaviour
{
    private GameObject[] target;
    private float t = 2f;
    private float ang;
    private float cas;
    private EnemyShooterAI parentAI;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;

    void Start()
    {
        ang = UnityEngine.Random.Range(20f, 50f);
        parentAI = transform.parent.GetComponent<EnemyShooterAI>();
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
        if (parentAI.pasca)
        {
            if (parentAI.distance < 1.5f)
                parentAI.pasca = false;
            parentAI.typ = 0;
        }
        else
        {
            // typ never becomes 1 here, so the head tracks the target on every frame while pasca
            // is clear.
            if (parentAI.typ != 2)
                parentAI.typ = 0;
            if (parentAI.typ != 1)
            {
                if (parentAI.pId == 2 && target[2] == null)
                    target[2] = Inventory.mojaOpica;
                transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
            }
            if (t <= 1f)
            {
                t += Time.deltaTime / 0.75f;
                // Progress is multiplied by 1 to 2, and Lerp clamps above 1. A factor of 2
                // completes the turn at t 0.5, after 0.375 s; a factor of 1 completes it after
                // 0.75 s.
                transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
            }
            else if (t == 100f)
            {
                float f = transform.localEulerAngles.y;
                if (f < 0f)
                    f += 360f;
                if (f > (60f - ang) && f < (300f + ang))
                {
                    t = 0f;
                    bodyRotation = transform.parent.rotation;
                    headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
                }
            }
            else
            {
                ang = UnityEngine.Random.Range(20f, 50f);
                randomAngleReduction = UnityEngine.Random.Range(1f, 2f);
                t = 100f;
            }
        }
    }
}
