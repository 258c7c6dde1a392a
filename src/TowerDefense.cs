/*
 * Holds only a static integer mapId, with no logic.
 */
using UnityEngine;

public class TowerDefense : MonoBehaviour {
    public static int mapId;
}
