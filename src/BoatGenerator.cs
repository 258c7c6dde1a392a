/*
 * Spawns saved boats at scene start and writes them back out as strings. Each record is
 * id#x#y#z#yaw#hp plus an optional seventh flag, with commas between records. Free boats and boats
 * carrying the player are stored in separate strings, and the latter are spawned as
 * MobGenerator.lodka. GetBoats and GetBoat write the same format that Start reads.
 */
using UnityEngine;
using System.Globalization;

public class BoatGenerator : MonoBehaviour {
    public GameObject[] boat;
    public static BoatGenerator instance;
    string loadBoatsStr = string.Empty;
    string loadBoatStr = string.Empty;
    // Use this for initialization
    void Start() {
        instance = this;
        if (GameManager.survival) {
            // The T-suffixed key is read first, with the plain slot key's value passed as its
            // default; "0" is the innermost default for the free-boat string.
            loadBoatsStr = Prefs.GetString("BoatsSlotT" + GameManager.slot, Prefs.GetString("BoatsSlot" + GameManager.slot, "0"));
            loadBoatStr = Prefs.GetString("BoatSlotT" + GameManager.slot, Prefs.GetString("BoatSlot" + GameManager.slot, string.Empty));
            // A one-character string, such as the "0" default, is replaced by preset boats on the
            // listed islands; on other islands the string stays as read.
            if(loadBoatsStr.Length == 1) {
                switch (GameManager.GetIslandID()) {
                    case 8:
                        // Example record: prefab 1 at (98, 20.8, 226), yaw 270, HP 100, flag 1.
                        loadBoatsStr = "1#98#20.8#226#270#100#1,1#98#20.8#218#270#100#1";
                        break;
                    case 18:
                        loadBoatsStr = "1#173#20.8#148#180#100#1,1#173#20.8#142#180#100#1,1#166#20.8#142#180#100#1";
                        break;
                    case 24:
                        loadBoatsStr = "1#73#20.8#221#0#100#1,1#65#20.8#221#0#100#1";
                        break;
                    case 42:
                        loadBoatsStr = "1#208#20.8#202#0#100#1";
                        break;
                    case 44:
                        loadBoatsStr = "1#63#20.8#62#270#100#1,1#63#20.8#57#270#100#1";
                        break;
                    case 45:
                        loadBoatsStr = "1#124#20.8#128#90#100#1,1#124#20.8#135#90#100#1,1#124#20.8#142#90#100#1,1#131#20.8#141#180#100#1,1#137#20.8#141#180#100#1";
                        break;
                    case 47:
                        loadBoatsStr = "1#106#20.8#167#90#100#1,1#106#20.8#171#90#100#1";
                        break;
                }
            }
        }
        else {
            loadBoatsStr = Prefs.GetString("BoatsSlotT" + GameManager.slot, Prefs.GetString("BoatsCreativeSlot" + GameManager.slot, "0"));
            loadBoatStr = Prefs.GetString("BoatSlotT" + GameManager.slot, Prefs.GetString("BoatCreativeSlot" + GameManager.slot, string.Empty));
        }

        // An empty string or "0" means no free boats. The invariant culture makes '.' the decimal
        // separator in every locale, and a malformed field throws FormatException.
        if (loadBoatsStr.Length > 0 && loadBoatsStr != "0") {
            string[] boatsStr = loadBoatsStr.Split(',');
            for (int i = 0; i < boatsStr.Length; i++) {
                string[] variablesStr = boatsStr[i].Split('#');
                int id = int.Parse(variablesStr[0]);
                float posx = float.Parse(variablesStr[1], CultureInfo.InvariantCulture);
                float posy = float.Parse(variablesStr[2], CultureInfo.InvariantCulture);
                float posz = float.Parse(variablesStr[3], CultureInfo.InvariantCulture);
                float angle = float.Parse(variablesStr[4], CultureInfo.InvariantCulture);
                float hp = float.Parse(variablesStr[5], CultureInfo.InvariantCulture);
                // Records with only six fields get flag 0.
                int ciganskeKanoe = variablesStr.Length == 7 ? int.Parse(variablesStr[6]) : 0;
                Spawn(id, new Vector3(posx, posy, posz), angle, hp, ciganskeKanoe, false);
            }
            loadBoatsStr = string.Empty;
        }
        // Boats saved with the player aboard; each is spawned with playerove true.
        if (loadBoatStr.Length > 0) {
            string[] variablesStr = loadBoatStr.Split(',');
            for (int i = 0; i < variablesStr.Length; i++) {
                string[] boatStr = variablesStr[i].Split('#');
                int id = int.Parse(boatStr[0]);
                float posx = float.Parse(boatStr[1], CultureInfo.InvariantCulture);
                float posy = float.Parse(boatStr[2], CultureInfo.InvariantCulture);
                float posz = float.Parse(boatStr[3], CultureInfo.InvariantCulture);
                float angle = float.Parse(boatStr[4], CultureInfo.InvariantCulture);
                float hp = float.Parse(boatStr[5], CultureInfo.InvariantCulture);
                int ciganskeKanoe = boatStr.Length == 7 ? int.Parse(boatStr[6]) : 0;
                Spawn(id, new Vector3(posx, posy, posz), angle, hp, ciganskeKanoe, true);
            }
            loadBoatStr = string.Empty;
        }
    }
    /// <summary>
    /// id must be a valid index into the boat array. Only yaw is applied to the rotation, and the
    /// clone takes the prefab's name, dropping the "(Clone)" suffix Unity adds.
    /// </summary>
    public void Spawn(int id, Vector3 pos, float angle, float hp, int ciganskeKanoe, bool playerove) {
        print("spawn: " + boat[id].transform.name + " " + pos);
        GameObject obj = Instantiate(boat[id]) as GameObject;
        obj.transform.position = pos;
        obj.transform.eulerAngles = new Vector3(0, angle, 0);
        obj.transform.name = boat[id].transform.name;
        obj.GetComponent<Boat>().id = id;
        obj.GetComponent<Boat>().HP = hp;
        // Each playerove spawn overwrites MobGenerator.lodka, so with several records the last one
        // wins.
        if (playerove) {
            MobGenerator.lodka = obj;
        }

        // The flag applies only to boats with a BaseCanoe; any value other than 1 sets it false.
        var script = obj.GetComponent<BaseCanoe>();
        if (script) {
            script.ciganskeKanoe = ciganskeKanoe == 1;
        }
    }
    /// <summary>
    /// Writes out every "boat"-tagged object whose Boat component does not carry the player.
    /// </summary>
    public string GetBoats() {
        string boatStr = string.Empty;
        GameObject[] boats = null;
        boats = GameObject.FindGameObjectsWithTag("boat");
        for (int i = 0; i < boats.Length; i++) {
            if (boats[i]) {
                Boat b = boats[i].GetComponent<Boat>();
                if (b && !b.playerIsOnBoat) {
                    if (boatStr.Length > 0) {
                        boatStr += ",";
                    }
                    boatStr += b.id + "#" + boats[i].transform.position.x.ToString(CultureInfo.InvariantCulture) + "#" + boats[i].transform.position.y.ToString(CultureInfo.InvariantCulture) + "#" + boats[i].transform.position.z.ToString(CultureInfo.InvariantCulture) + "#" + boats[i].transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + "#" + b.HP.ToString(CultureInfo.InvariantCulture);

                    var script = boats[i].GetComponent<BaseCanoe>();
                    if (script) {
                        // The seventh field is written only for BaseCanoe boats, which matches the
                        // seven-field check when loading.
                        boatStr += "#" + (script.ciganskeKanoe ? "1" : "0");
                    }
                }
            }
        }
        return boatStr;
    }
    /// <summary>
    /// Writes out boats carrying the player with one coordinate replaced by direction: "l" sets x
    /// to Map.size - 6.5, "r" sets x to 6.5, "d" sets z to Map.size - 6.5, and "u" sets z to 6.5.
    /// </summary>
    public string GetBoat(string dir) {
        Vector3 position = Vector3.zero;
        if(dir == "l") {
            position = new Vector3(Map.size-6.5f, 0, 0);
        }
        else if (dir == "r") {
            position = new Vector3(6.5f, 0, 0);
        }
        else if (dir == "d") {
            position = new Vector3(0, 0, Map.size - 6.5f);
        }
        else if (dir == "u") {
            position = new Vector3(0, 0, 6.5f);
        }
        string boatStr = string.Empty;
        GameObject[] boats = null;
        boats = GameObject.FindGameObjectsWithTag("boat");
        for(int i=0;i<boats.Length;i++) {
            if (boats[i]) {
                Boat b = boats[i].GetComponent<Boat>();
                if (b && b.playerIsOnBoat) {
                    if (boatStr.Length > 0) {
                        boatStr += ",";
                    }
                    // A zero component keeps the boat's own coordinate, so y is always kept and an
                    // unknown dir keeps all three. If Map.size were 100, "l" would write x as
                    // 93.5.
                    boatStr += b.id + "#" + (position.x == 0 ? boats[i].transform.position.x.ToString(CultureInfo.InvariantCulture) : position.x.ToString(CultureInfo.InvariantCulture)) + "#" + (position.y == 0 ? boats[i].transform.position.y.ToString(CultureInfo.InvariantCulture) : position.y.ToString(CultureInfo.InvariantCulture)) + "#" + (position.z == 0 ? boats[i].transform.position.z.ToString(CultureInfo.InvariantCulture) : position.z.ToString(CultureInfo.InvariantCulture)) + "#" + boats[i].transform.eulerAngles.y.ToString(CultureInfo.InvariantCulture) + "#" + b.HP.ToString(CultureInfo.InvariantCulture);
                    var motor = boats[i].GetComponent<BaseCanoe>();
                    if (motor) {
                        boatStr += "#" + (motor.ciganskeKanoe ? "1" : "0");
                    }
                }
            }
        }
        return boatStr;
    }
}
