/*
 * Points an Aztec shooter's head at its target and periodically rotates the body toward the head's
 * yaw. It uses the turn cycle of the other Otacanie scripts: t at exactly 100 waits, t up to 1
 * interpolates over 0.75 s, and other values re-roll the cone width and reduction.
 */
using UnityEngine;

public class Otacanie20Aztec : MonoBehaviour
{
    private GameObject[] target;
    private float ang;
    private float cas;
    private AztecShooterAI parentAI;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;
    private float t = 2f;

    // Use this for initialization
    void Start()
    {
        ang = Random.Range(20f, 50f);
        parentAI = transform.parent.GetComponent<AztecShooterAI>();
        target = new GameObject[3];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
    }

    // Update is called once per frame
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
            return;
        }

        // Any typ other than 2 is reset to 0 on every frame.
        if (parentAI.typ != 2)
        {
            parentAI.typ = 0;
        }

        if (parentAI.typ != 1)
        {
            if (parentAI.pId == 2 && target[2] == null)
                target[2] = Inventory.mojaOpica;

            transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);
        }

        if (t <= 1f)
        {
            t += Time.deltaTime / 0.75f;

            // The factor t * randomAngleReduction reaches 1 early, e.g. at t = 0.5 for a reduction
            // of 2, and Quaternion.Lerp clamps, so the body completes the full turn and holds
            // there.
            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t * randomAngleReduction);
        }
        else if (t == 100f)
        {
            float l = transform.localEulerAngles.y;
            if (l < 0) l += 360;

            if (l > (60f - ang) && l < (300f + ang))
            {
                t = 0;
                bodyRotation = transform.parent.rotation;
                headRotation = Quaternion.Euler(0f, transform.rotation.eulerAngles.y, 0f);
            }
        }
        else
        {
            ang = Random.Range(20f, 50f);
            randomAngleReduction = Random.Range(1f, 2f);
            t = 100f;
        }
    }
}
