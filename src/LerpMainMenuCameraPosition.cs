/*
 * Moves the main camera between menu viewpoints while blending the TenkokuModule clock, and at
 * start sets up sky, fog, weather, ocean, light intensity and bloom for the menu scene. Each
 * Set...Position method takes the camera's current pose and clock as the start, picks a target
 * transform and target time, and resets t to zero. Update then advances t by frame time over
 * lerpingTime, shaping both blends with movementCurve, and when t reaches 1 it snaps to the target
 * and activates any pending object once. Start must run before any Set... call, since it fills
 * stimes and finds tenkokuModule.
 */
using UnityEngine;
using UnityEngine.PostProcessing;
using Ceto;
using Tenkoku.Core;

public class LerpMainMenuCameraPosition : MonoBehaviour
{
    public Transform mainMenuPosition;
    public Transform startNewGamePosition;
    public Transform crateveGamePosition;
    public Transform rankingMenuPosition;

    /// <summary>
    /// At 1 or above no move is running and Update holds the target; any value below 1 makes Update
    /// interpolate.
    /// </summary>
    float t = 1;
    Vector3 fromPositon;
    Vector3 toPosition;
    Quaternion fromRotation;
    Quaternion toRotation;
    public float lerpingTime = 1;

    public AnimationCurve movementCurve;

    public GameObject skinName;

    GameObject enableGameObject;

    /// <summary>
    /// Each entry holds hours, minutes and seconds in x, y and z; the Set... methods read index 0
    /// for the main menu, 1 for a new game and 2 for creative mode.
    /// </summary>
    public Vector3[] times;
    float[] stimes;
    float flormTime;
    float toTime;

    /// <summary>
    /// Static copy of pleasWait, assigned in Start, so other code can reach it without a reference
    /// to this component.
    /// </summary>
    public static PWscreen pwInstance;

    public PWscreen pleasWait;

    public Quaternion MenuTenkokuRotation;
    TenkokuModule tenkokuModule;
    [Range(0, 1)]
    public float ceto_BRDFLightIntenzityInMenu = 1;

    // Use this for initialization
    void Start()
    {
        pwInstance = pleasWait;
        tenkokuModule = (TenkokuModule)FindObjectOfType(typeof(TenkokuModule));
        tenkokuModule.gameObject.transform.rotation = MenuTenkokuRotation;
        tenkokuModule.timeCompression = 0;
        TenkokuWeatherControl.instance.Tenkoku_SetNormalWeather();
        tenkokuModule.fogAtmosphere = 150;
        tenkokuModule.fogDistance = 250;
        tenkokuModule.currentDay = 1;

        if (!Ocean.Instance.gameObject.activeSelf)
        {
            Ocean.Instance.gameObject.SetActive(true);
        }

        WaveOverlay clearOverlay = new WaveOverlay(); //creates an temporal overlay
        Ocean.Instance.OverlayManager.Add(new WaveOverlay()); //add an overlay
        Ocean.Instance.OverlayManager.Update(); //update the overlays to aply it in the ocean
        clearOverlay.Kill = true;//sets the temporal overlay to be deleted
        Ocean.Instance.level = 20.7f;
        Shader.SetGlobalFloat("Ceto_BRDFLightIntenzity", ceto_BRDFLightIntenzityInMenu);

        Options1.instance.postProcessingProfile.bloom.settings = BloomModel.Settings.NewSettingsWithIntensizy(0.5f, Options1.instance.postProcessingProfile.bloom.settings);

        // Clears the particles of an object named fxRain, if it exists and has a particle system.
        GameObject game = GameObject.Find("fxRain");

        if (game)
        {

            ParticleSystem ps = game.GetComponent<ParticleSystem>();
            if (ps)
            {
                ps.Clear();
            }
        }

        // Start and target both equal the current pose with t at 1, so Update keeps the camera
        // where it is until a Set... call.
        fromPositon = toPosition = Camera.main.transform.position;
        fromRotation = toRotation = Camera.main.transform.rotation;
        t = 1;

        stimes = new float[times.Length];

        for (int i = 0; i < times.Length; i++)
        {
            // Converts to seconds of the day, e.g. (6, 30, 15) gives 15 + 30*60 + 6*3600 = 23415.
            stimes[i] = times[i].z + times[i].y * 60 + times[i].x * 3600;

        }

        // times needs at least one entry here, and three for the new game and creative moves.
        flormTime = toTime = stimes[0];
    }

    void Update()
    {
        if (t < 1)
        {
            Camera.main.transform.position = Vector3.Lerp(fromPositon, toPosition, movementCurve.Evaluate(t)); //moves the camera
            Camera.main.transform.rotation = Quaternion.Lerp(fromRotation, toRotation, movementCurve.Evaluate(t));

            // The blended seconds are split back into clock fields, e.g. 23415 gives hour 6,
            // minute 30, second 15.
            int seconds = (int)Mathf.Lerp(flormTime, toTime, movementCurve.Evaluate(t));
            tenkokuModule.currentSecond = seconds % 60;
            tenkokuModule.currentMinute = (seconds % 3600) / 60;
            tenkokuModule.currentHour = seconds / 3600;

            // With lerpingTime 2, t grows by half the frame time, so the move lasts about two
            // seconds; t can end above 1, and the else branch then snaps to the target.
            t += Time.deltaTime / lerpingTime;
        }
        else
        {
            Camera.main.transform.position = toPosition;
            Camera.main.transform.rotation = toRotation;

            int seconds = (int)toTime;
            tenkokuModule.currentSecond = seconds % 60;
            tenkokuModule.currentMinute = (seconds % 3600) / 60;
            tenkokuModule.currentHour = seconds / 3600;

            // The pending object is switched on once and then cleared, so later frames do not
            // repeat it.
            if (enableGameObject)
            {
                enableGameObject.SetActive(true);
                enableGameObject = null;
            }
        }

    }

    /// <summary>
    /// Cancels a pending activation, so the object is not switched on when the current move ends.
    /// </summary>
    public void ResetEnableObject()
    {
        enableGameObject = null;
    }

    public void SetMainMenuPosition()
    {
        fromPositon = Camera.main.transform.position;
        fromRotation = Camera.main.transform.rotation;
        // The start time is read back from the module's clock, so a move that interrupts another
        // continues from the time currently shown.
        flormTime = tenkokuModule.currentSecond + tenkokuModule.currentMinute * 60 + tenkokuModule.currentHour * 3600;

        toPosition = mainMenuPosition.position;
        toRotation = mainMenuPosition.rotation;
        toTime = stimes[0];
        enableGameObject = null;
        t = 0;
    }
    public void SetStartGamePosition()
    {
        fromPositon = Camera.main.transform.position;
        fromRotation = Camera.main.transform.rotation;
        flormTime = tenkokuModule.currentSecond + tenkokuModule.currentMinute * 60 + tenkokuModule.currentHour * 3600;
        toPosition = startNewGamePosition.position;
        toRotation = startNewGamePosition.rotation;
        toTime = stimes[1];
        enableGameObject = null;
        t = 0;
    }
    public void SetCreativeGamePosition()
    {
        fromPositon = Camera.main.transform.position;
        fromRotation = Camera.main.transform.rotation;
        flormTime = tenkokuModule.currentSecond + tenkokuModule.currentMinute * 60 + tenkokuModule.currentHour * 3600;
        toPosition = crateveGamePosition.position;
        toRotation = crateveGamePosition.rotation;
        toTime = stimes[2];
        // Only this move has a pending object: skinName is switched on when the camera arrives.
        enableGameObject = skinName;
        t = 0;
    }

    public void SetRankingMenuPosition()
    {
        fromPositon = Camera.main.transform.position;
        fromRotation = Camera.main.transform.rotation;

        // Both ends take the previous target time and toTime is left as it was, so the clock stays
        // fixed while only the camera moves.
        flormTime = toTime;
        toPosition = rankingMenuPosition.position;
        toRotation = rankingMenuPosition.rotation;
        enableGameObject = null;
        t = 0;
    }

}
