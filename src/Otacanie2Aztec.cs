/*
 * Moves an Aztec builder along iTween paths and switches it to chasing while the island's attack
 * flag is set (Utok2 on island 47, Utok elsewhere). The path name is built from the island and
 * parentAI.typRoad, with a plain and a Night variant; percent is the position along the path and
 * smer the direction. At the night path's end, outside the 200–1200 clock window, the builder
 * snaps into place and sets spanok. That flag idles Update until the window returns or an attack
 * starts. Head aiming and the body-turn cycle match the other Otacanie scripts, with a wider
 * random cone.
 */
using UnityEngine;
using System;
using System.Globalization;

public class Otacanie2Aztec : MonoBehaviour
{
    private GameObject[] target;
    private int tId;
    private float ang;
    private float cas;
    private AztecBuilderAI parentAI;
	private float distance;
	/// <summary>
	/// true walks toward percent 1, false back toward 0.
	/// </summary>
	public bool smer;
    public bool nightRoad;
    public bool spanok;
    private DayNight den;
    private Vector3[] path;
    private float pathLength;
    /// <summary>
    /// Path position from 0 to 1; walking starts at 0.02 rather than 0.
    /// </summary>
    public float percent;
    private Vector3 point;
    private int island;
    private Quaternion bodyRotation;
    private Quaternion headRotation;
    private float randomAngleReduction;
    private float t = 2f;

    void Awake()
    {
        smer = true;
        spanok = false;
        nightRoad = false;
        percent = 0.02f;
    }

    // Use this for initialization
    void Start()
    {
        ang = UnityEngine.Random.Range(20f, 50f);
        parentAI = transform.parent.GetComponent<AztecBuilderAI>();
        den = FindObjectOfType<DayNight>();
        target = new GameObject[3];
        target[0] = GameObject.Find(GameManager.mpl ? "Player1" : "Player");
        target[1] = GameObject.Find("Player2");
        target[2] = GameObject.FindGameObjectWithTag("mojaOpica");
        island = GameManager.GetIslandID();
        // nightRoad and spanok are public and are read here after Awake reset them, so values set
        // between Awake and Start take effect.
        if (nightRoad)
            path = iTweenPath.GetPath(island == 44 ? "AztecNight" + parentAI.typRoad : (island == 47 ? "DownAztecNight" + parentAI.typRoad : "SmallAztecNight" + parentAI.typRoad));
        else
            path = iTweenPath.GetPath(island == 44 ? "Aztec" + parentAI.typRoad : (island == 47 ? "DownAztec" + parentAI.typRoad : "SmallAztec" + parentAI.typRoad));
        PathLength();
        point = iTween.PointOnPath(path, percent);

        // A sleeping builder faces a fixed yaw by typRoad: 1 gives 0°, 4 gives 90°, 2, 3 or 6 give
        // 270°, and anything else 180°.
        if (spanok)
        {
            if (parentAI.typRoad == 1)
                transform.parent.eulerAngles = new Vector3(0, 0, 0);
            else
                if (parentAI.typRoad == 4)
                    transform.parent.eulerAngles = new Vector3(0, 90, 0);
                else
                    if (parentAI.typRoad == 2 || parentAI.typRoad == 3 || parentAI.typRoad == 6)
                        transform.parent.eulerAngles = new Vector3(0, 270, 0);
                    else
                        transform.parent.eulerAngles = new Vector3(0, 180, 0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        if (parentAI.kaput)
            return;

        if (spanok)
        {
            // Wakes inside the clock window or on attack, then walks the night path backward from
            // its end.
            if ((den.GetTime() > 200 && den.GetTime() < 1200) || (island == 47 && AztecAI.Utok2 || island != 47 && AztecAI.Utok))
            {
                nightRoad = true;
                path = iTweenPath.GetPath(island == 44 ? "AztecNight" + parentAI.typRoad : (island == 47 ? "DownAztecNight" + parentAI.typRoad : "SmallAztecNight" + parentAI.typRoad));
                PathLength();
                percent = 1.0f;
                smer = false;
                spanok = false;
            }
            else
                return;
        }

        if (island == 47 && AztecAI.Utok2 || island != 47 && AztecAI.Utok)
        {
            distance = parentAI.distance;

            if (parentAI.pasca)
            {
                if (distance < 1.5f)
                    parentAI.pasca = false;
                parentAI.typ = 0;
                return;
            }

            // Unless typ is already 2, distance under 36 gives typ 0 and anything else typ 1.
            if (parentAI.typ != 2)
            {
                if (distance < 36f)
                    parentAI.typ = 0;
                else
                    parentAI.typ = 1;
            }

            if (parentAI.typ != 1)
            {
                if (parentAI.pId == 2 && target[2] == null)
                    target[2] = Inventory.mojaOpica;

                if (target[parentAI.pId])
                    transform.LookAt(target[parentAI.pId].transform.position + Vector3.up * 1.5f);

                if (parentAI.typ == 2 && distance < 2.25f)
                    parentAI.dohraca = true;
                else
                    parentAI.dohraca = false;
            }
        }
        else
        {
            parentAI.typ = 1; // cielová cesta
            // Within 2 units in XZ (squared 4) of the current point, percent steps by
            // 1/pathLength, about one path unit; e.g. pathLength 90 gives 0.0111 per step, and the
            // point is refreshed only while percent stays above 0.
            if (Vector2.SqrMagnitude(new Vector2(point.x, point.z) - new Vector2(transform.parent.position.x, transform.parent.position.z)) < (4f))
            {
                if (smer)
                {
                    percent += 1f / pathLength;
                }
                else
                {
                    percent -= 1f / pathLength;
                }

                if (percent > 0)
                {
                    point = iTween.PointOnPath(path, percent);
                }
            }

            // Past the end inside the clock window: typRoad 4 on island 44 restarts at 0.02, and
            // other plain paths turn back.
            if (percent > 1f)
            {
                if (den.GetTime() < 1200 && den.GetTime() > 200)
                {
                    if (nightRoad) // chyba !!!!!
                        print("Something is wrong !!!!!!!!!!!!");
                    else
                        if (parentAI.typRoad == 4 && island == 44)
                        percent = 0.02f;
                    else
                        smer = false;
                }
                else
                {
                    // Outside the window, the night path ends in sleep, while the plain path hands
                    // over to the start of the night path.
                    if (nightRoad)
                    {
                        parentAI.typ = 0;
                        transform.parent.position = iTween.PointOnPath(path, 1.0f);
                        if (parentAI.typRoad == 1)
                            transform.parent.eulerAngles = new Vector3(0, 0, 0);
                        else
                            if (parentAI.typRoad == 4)
                                transform.parent.eulerAngles = island == 44 ? new Vector3(0, 90, 0) : new Vector3(0, 270, 0);
                            else
                                if (parentAI.typRoad == 2 || parentAI.typRoad == 3 || parentAI.typRoad == 6)
                                transform.parent.eulerAngles = island == 44 ? new Vector3(0, 270, 0) : new Vector3(0, 180, 0);
                        else
                            transform.parent.eulerAngles = new Vector3(0, 180, 0);
                        spanok = true;
                        return;
                    }
                    nightRoad = true;
                    path = iTweenPath.GetPath(island == 44 ? "AztecNight" + parentAI.typRoad : (island == 47 ? "DownAztecNight" + parentAI.typRoad : "SmallAztecNight" + parentAI.typRoad));
                    PathLength();
                    percent = 0.02f;
                }
            }
            else if (percent <= 0)
            {
                // Back at the start, the night path returns to the end of the plain path walking
                // backward, while the plain path simply turns forward again.
                if (nightRoad)
                {
                    nightRoad = false;
                    path = iTweenPath.GetPath(island == 44 ? "Aztec" + parentAI.typRoad : (island == 47 ? "DownAztec" + parentAI.typRoad : "SmallAztec" + parentAI.typRoad));
                    PathLength();
                    percent = 1f;
                    smer = false;
                }
                else
                {
                    smer = true;
                }
            }
            // The head looks at the waypoint, so the turn cycle swings the body along the path.
            transform.LookAt(point + Vector3.up * 1.5f);
        }

        if (t <= 1f)
        {
            t += Time.deltaTime / 0.25f;
            transform.parent.rotation = Quaternion.Lerp(bodyRotation, headRotation, t / randomAngleReduction);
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
            // A 40–60 range puts the cone edges at 0°–20° and 340°–360°, so turns start at small
            // head offsets.
            ang = UnityEngine.Random.Range(40f, 60f);
            randomAngleReduction = UnityEngine.Random.Range(1f, 2f);
            t = 100f;
        }
    }
    /// <summary>
    /// A zero length falls back to 45, so the 1/pathLength step stays finite.
    /// </summary>
    public void PathLength()
    {
        pathLength = iTween.PathLength(path);
        if (pathLength == 0)
            pathLength = 45;
    }

    /// <summary>
    /// Serialises state as #nightRoad#percent#smer#spanok, with bools as True or False and percent
    /// in invariant culture, so the decimal separator is always a period.
    /// </summary>
    public string GetInfo()
    {
        return "#" + nightRoad + "#" + percent.ToString(CultureInfo.InvariantCulture) + "#" + smer + "#" + spanok;
    }
}
