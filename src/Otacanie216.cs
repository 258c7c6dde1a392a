/*
 * Aims an enemy builder's head at its target, sets parentAI.dohraca when typ is 2 and distance is
 * under 4, and turns the body toward the head with the shared turn cycle, here over 0.25 s. While
 * the builder is swimming and distance is under 100, every collision with an object tagged boat
 * takes 3 HP from that Boat unless typ is 1.
 */
using UnityEngine;

public class Otacanie216 : MonoBehaviour 
{
    private GameObject[] target;
    private float ang;
    private float cas;
	private EnemyBuilderAI16 parentAI;
	private float distance;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;
    private float t = 2f;
	
    // Use this for initialization
    void Start ()
	{
        ang = Random.Range(20f, 50f);
		parentAI = transform.parent.GetComponent<EnemyBuilderAI16>();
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

		distance = parentAI.distance;

		if (parentAI.pasca)
		{
			if (distance < 1.5f)
				parentAI.pasca = false;
			parentAI.typ = 0;
			return;
		}

		if (parentAI.pId == 2 && target[2] == null)
            target[2] = Inventory.mojaOpica;

		transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);

        // dohraca is recomputed on every unpaused frame, so it clears as soon as typ changes or
        // distance reaches 4.
        if (parentAI.typ == 2 && distance < 4f)
		    parentAI.dohraca = true;
        else
            parentAI.dohraca = false;

        if (t <= 1f)
        {
            t += Time.deltaTime / 0.25f;

            // t * randomAngleReduction reaches 1 before t does, and Quaternion.Lerp clamps, so the
            // body completes the turn, e.g. within 0.125 s for a reduction of 2.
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

    void OnCollisionEnter(Collision col)
    {
		if(parentAI.typ != 1 && distance < 100f && transform.parent.GetComponent<CharacterMotorSwimming>().IsInWater() && col.transform.tag == "boat")
		{
			col.gameObject.GetComponent<Boat>().HP -= 3f;
		}
    }
}
