/*
 * Holds a boat's id, HP and riders. The player and pet on board are tracked by whether their
 * references are set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Boat : MonoBehaviour {
    [Header("Boat Base")]
    [Tooltip("raft = 0, canoe = 1, motorboat = 2")]
    public int id;
    public IBotable player;
    public IBotable pet;
    private static GameObject boatSound;
    public float HP = 100;

    public bool playerIsOnBoat { get { return player != null; } }
    public bool petIsOnBoat { get { return pet != null; } }

    public static bool IsExistBoatSound {
        get {
            if (boatSound)
                return false;
            boatSound = GameObject.FindGameObjectWithTag("boatSound");
            return !boatSound;
        }
    }

    /// <summary>
    /// Counts the points whose map block is not fluid and returns true only when there are none.
    /// With allPoints false, it returns false at the first solid point, with count still 0.
    /// </summary>
    public static bool Test (bool allPoints, Vector3i[] points, out int count) {
        count = 0;
        Map map = Map.instance;
        foreach (Vector3i position in points) {
            if (!map.GetBlock(position).IsFluid()) {
                if (allPoints == false)
                    return false;
                count++;
            }
        }
        return count == 0;
    }
}
