/*
 * Every 30th frame on island 24, pairs canoes that have ciganskeKanoe set with Otacanie2016
 * scripts under "shooter16" objects, storing cannon-to-boat pairs in the static result. Both lists
 * are gathered once by tag. If either is empty, result becomes null and the component turns itself
 * off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoatFinder : MonoBehaviour {
    private List<BaseCanoe> controlableCanoes;
    private List<Otacanie2016> rotationScripts;
    public static Hashtable result;

    void Start() {
        result = new Hashtable();
    }

    void Update() {
        // Disabling stops only later frames; the rest of this call still runs.
        if (GameManager.GetIslandID() != 24) {
            enabled = false;
        }
        if (GameState.IsPause || !GameState.IsPlaying || GameInitializer.generatingMap || Time.frameCount % 30 != 0) {
            return;
        }
        if (controlableCanoes == null) {
            controlableCanoes = new List<BaseCanoe>();
            GameObject[] boats = GameObject.FindGameObjectsWithTag("boat");
            foreach(GameObject go in boats) {
                BaseCanoe c = go.GetComponent<BaseCanoe>();
                if (c && c.ciganskeKanoe) {
                    controlableCanoes.Add(c);
                }
            }
            rotationScripts = new List<Otacanie2016>();
            GameObject[] cannons = GameObject.FindGameObjectsWithTag("shooter16");
            foreach(GameObject go in cannons) {
                Otacanie2016 script = go.GetComponentInChildren<Otacanie2016>();
                if (script != null) {
                    rotationScripts.Add(script);
                }
            }
        }
        if (controlableCanoes.Count == 0 || rotationScripts.Count == 0) {
            result = null;
            enabled = false;
            return;
        }

        // Works on copies with destroyed objects removed, since Unity's == null is true for them;
        // the cached lists stay as first gathered.
        List<BaseCanoe> boats2 = new List<BaseCanoe>(controlableCanoes);
        List<Otacanie2016> rotationScripts2 = new List<Otacanie2016>(rotationScripts);
        boats2.RemoveAll(b => b == null);
        rotationScripts2.RemoveAll(r => r == null);
        result.Clear();
        // Greedy pairing: each pass takes the closest remaining pair, and squared distance ranks
        // pairs the same as distance. With 3 boats and 2 cannons, 2 pairs form and one boat is
        // left out.
        while (boats2.Count > 0 && rotationScripts2.Count > 0) {
            BaseCanoe tempBoat = boats2[0];
            Otacanie2016 tempCannon = rotationScripts2[0];
            float minR2 = float.MaxValue;
            foreach (BaseCanoe b in boats2) {
                foreach (Otacanie2016 r in rotationScripts2) {
                    float r2 = (b.transform.position - r.transform.position).sqrMagnitude;
                    if (r2 < minR2) {
                        minR2 = r2;
                        tempBoat = b;
                        tempCannon = r;
                    }
                }
            }
            result.Add(tempCannon, tempBoat);
            boats2.Remove(tempBoat);
            rotationScripts2.Remove(tempCannon);
        }
    }
}
