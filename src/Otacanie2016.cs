/*
 * Turns an enemy archer's head toward its current target each frame and, after a random delay,
 * swings the body after the head whenever the head's local yaw leaves a randomly sized forward
 * cone. On island 24 it also picks a movement target in target[3]. That target is the player, or
 * the nearest free canoe flagged ciganskeKanoe while the player is in water or on a boat, and the
 * choice drives stopOnBoat, the boat's aiDriveTarget and the motor velocity on parentAI. The canoe
 * list is static and so shared by every instance. Each Start nulls it, so the next island-24
 * Update rebuilds it from objects tagged boat.
 */
using UnityEngine;
using System.Collections.Generic;

public class Otacanie2016 : MonoBehaviour
{
	/// <summary>
	/// Indices 0 to 2 hold the player, the second player and the mojaOpica-tagged object, chosen by
	/// parentAI.pId; index 3 is the island-24 movement target, either a canoe or the same object as
	/// target[0].
	/// </summary>
	public GameObject[] target;
    private float ang;
    private float cas;
    private EnemyShooterAI16 parentAI;
    private float bodyRotation;
    private float headRotation;
    /// <summary>
    /// Divisor in [1,2] applied to the turn progress, so a body turn ends somewhere between halfway
    /// and fully toward the head's yaw.
    /// </summary>
    private float randomAngleReduction;
	/// <summary>
	/// Turn-cycle state: values up to 1 mean a body turn is running, exactly 100 means waiting for
	/// the head to leave the cone, and anything else re-rolls the random values; starting at 2
	/// makes the first Update re-roll.
	/// </summary>
	private float t = 2f;
    private float rotationTime = 0.75f;
    private static List<BaseCanoe> canoes;

    // Use this for initialization
    void Start ()
    {
        ang = Random.Range (20f, 50f);
        parentAI = transform.parent.GetComponent<EnemyShooterAI16> ();
        target = new GameObject[4];
		target[0] = GameObject.Find (GameManager.mpl ? "Player1" : "Player");
		target[1] = GameObject.Find ("Player2");
		target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        canoes = null;
	}
	
	// Update is called once per frame
	void Update () {

		if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
			return;

		if (parentAI.kaput)
			return;

		// Stays float.MaxValue unless the canoe branch measures a squared XZ distance this frame,
		// so the layer-29 fast-turn test below can only pass on such frames.
		float dist = float.MaxValue;

		if (parentAI.pasca)
		{
			if (parentAI.distance < 1.5f)
				parentAI.pasca = false;
			parentAI.typ = 0;
			return;
		}

        // Ak je ostrov s preklapanelniami
        if (parentAI.island == 24)
        {
            // Vyhladanie cigankych kanoi
            if (canoes == null)
            {
                GameObject[] golist = null;

                golist = GameObject.FindGameObjectsWithTag("boat");

                canoes = new List<BaseCanoe>();

                foreach (GameObject g in golist)
                {
                    BaseCanoe b = g.GetComponent<BaseCanoe>();

                    if (b && b.ciganskeKanoe)
                        canoes.Add(b);
                }
            }

            // Keep chasing the player when there are no canoes, or when close (distance ≤ 144) or
            // already on the player, except on every 60th frame; e.g. at frame 120 with distance
            // 100 the canoe branch runs again.
            if (canoes.Count == 0 ||
                ((parentAI.distance <= 144f ||
                    target[3] == target[0]) &&
                    Time.frameCount % 60 != 0))
            {
                target[3] = target[0];
            }
            else if (
                parentAI.playerSwimming.IsInWater() ||
                Stats.instance.onBoat
            ) {
                Vector2 selfPos = new Vector2(
                    transform.parent.position.x,
                    transform.parent.position.z
                );

                // target[3] may hold the player, which has no BaseCanoe, so it is dropped and a
                // scan follows; a canoe is also dropped if it lost its flag or carries a different
                // archer.
                if (target[3])
                {
                    BaseCanoe b = target[3].GetComponent<BaseCanoe>();
                    if (!b || !b.ciganskeKanoe ||
                        b.archerIsOnBoat && b.archer.myGameobject != transform.parent.gameObject)
                        target[3] = null;
                }

                if (!target[3])
                {
                    int i = 0;

                    // Prunes destroyed or unflagged canoes from the shared list in place; i only
                    // advances when nothing was removed, so the entry that shifts down is not
                    // skipped.
                    while (i < canoes.Count)
                    {
                        if (canoes[i] == null || !canoes[i].ciganskeKanoe)
                            canoes.RemoveAt(i);
                        else
                        {
                            // Only free canoes, or the one this archer already rides, are
                            // candidates; the nearest by squared XZ distance wins.
                            if (!canoes[i].archerIsOnBoat ||
                                canoes[i].archer.myGameobject == transform.parent.gameObject)
                            {
                                float d = (
                                    new Vector2(canoes[i].transform.position.x, canoes[i].transform.position.z) -
                                    selfPos
                                ).sqrMagnitude;

                                if (d < dist)
                                {
                                    target[3] = canoes[i].gameObject;
                                    dist = d;
                                }
                            }

                            ++i;
                        }
                    }
                }

                if (!target[3])
                {
                    parentAI.stopOnBoat = false;
                    target[3] = target[0];
                }
                else
                {
                    Vector2 cikPos = new Vector2(
                        target[3].transform.position.x,
                        target[3].transform.position.z
                    );

                    Vector2 d = cikPos - selfPos;

                    // A kept canoe skipped the scan, so its distance is measured here instead.
                    dist = dist == float.MaxValue ? d.sqrMagnitude : dist;

                    if (parentAI.boat != null &&
                        parentAI.boat.gameObject == target[3]
                    ) {
                        // Aboard this canoe and within 0.5 units (squared 0.25), the archer stops,
                        // retargets the player, loses horizontal velocity and any jump input, and
                        // the boat is driven toward the player.
                        if (dist < 0.25f)
                        {
                            parentAI.stopOnBoat = true;
                            target[3] = target[0];
                            parentAI.movementMotor.character.velocity = new Vector3(
                                0, parentAI.movementMotor.character.velocity.y, 0
                            );
                            parentAI.jump = 0;
                            parentAI.movementMotor.inputJump = false;
                            parentAI.movementMotor.holdingInputJump = false;
                            parentAI.boat.aiDriveTarget = target[0].transform;
                        }
                        else
                        {
                            Vector2 fwd = new Vector2(
                                parentAI.transform.forward.x,
                                parentAI.transform.forward.z
                            );

                            // A dot below 0.7 means the canoe lies more than about 45.6° off the
                            // archer's forward, so it halts and turns first; otherwise it keeps
                            // moving, with the boat not driving in either case.
                            if (Vector2.Dot(fwd.normalized, d.normalized) < 0.7f)
                            {
                                parentAI.boat.aiDriveTarget = null;
                                parentAI.stopOnBoat = true;
                            }
                            else
                            {
                                parentAI.boat.aiDriveTarget = null;
                                parentAI.stopOnBoat = false;
                            }
                        }
                    }
                    else if(!parentAI.movementMotor.IsGrounded())
                    {
                        // While airborne above the canoe, horizontal velocity is cleared within
                        // 0.5 units so the archer stays over it.
                        if(transform.parent.position.y > target[3].transform.position.y)
                        {
                            if (dist < 0.25f)
                            {
                                parentAI.stopOnBoat = true;
                                parentAI.movementMotor.character.velocity = new Vector3(
                                    0, parentAI.movementMotor.character.velocity.y, 0
                                );
                            }
                            else
                            {
                                parentAI.stopOnBoat = false;
                            }
                        }
                    }
                }
            }
        }

        // In multiplayer mode 2, typ is forced to 2 every frame.
        if (GameManager.mpl && GameManager.mpmode == 2)
            parentAI.typ = 2;

        // The mojaOpica object may not exist at Start, so it is fetched from Inventory once pId
        // selects it.
        if (parentAI.pId == 2 && target[2] == null)
            target[2] = Inventory.mojaOpica;

        // The head faces the target 1.5 units above its pivot; the body follows through the turn
        // cycle below.
        transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);

        if (t <= 1f)
        {
            t += Time.deltaTime / rotationTime;

            float body = bodyRotation;
            float head = headRotation;

            // The parent's localEulerAngles are relative to the grandparent, so the grandparent's
            // world yaw is subtracted from both stored world yaws.
            if (transform.parent.parent)
            {
                float parentRotation = transform.parent.parent.eulerAngles.y;
                body -= parentRotation;
                head -= parentRotation;
            }

            // Mathf.LerpAngle clamps its factor, so t / randomAngleReduction at t = 1 with a
            // reduction of 2 leaves the body halfway to the head yaw.
            transform.parent.localEulerAngles = new Vector3(0, Mathf.LerpAngle(body, head, t / randomAngleReduction), 0);
        }
        else if (t == 100f)
        {
            // With ang = 30, a normal turn starts when the head's local yaw is between 30° and
            // 330°, that is, more than 30° off to either side.
            float l = transform.localEulerAngles.y;
            if (l < 0) l += 360;

            // Stopped on a boat, or near (dist < 36) a layer-29 target while far from the player,
            // forces a quick 0.1 s turn regardless of the cone.
            if (
                parentAI.stopOnBoat ||
                target[3] && target[3].layer == 29 &&
                    dist < 36f && parentAI.distance > 144f
            )
            {
                rotationTime = 0.1f;
                t = 0;
                bodyRotation = transform.parent.eulerAngles.y;
                headRotation = transform.eulerAngles.y;
            }
            else if (l > (60f - ang) && l < (300f + ang))
            {
                rotationTime = 0.75f;
                t = 0;
                bodyRotation = transform.parent.eulerAngles.y;
                headRotation = transform.eulerAngles.y;                
            }
        }
        else
        {
            // Reached after a finished turn or on the first frame: re-roll the cone width and
            // reduction, then wait.
            ang = Random.Range(20f, 50f);
            randomAngleReduction = Random.Range(1f, 2f);
            t = 100f;
        }
    }
}
