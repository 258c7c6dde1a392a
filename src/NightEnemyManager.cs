/*
 * Runs a round-robin over a static list of enemy objects, sending one entry at a time a
 * CheckTargetsStart message and then waiting while check is false. The wait ends when that entry
 * becomes null or its parent's IDamegable reports Kaput, which removes it and sets check again.
 * CheckDistance separately spreads a target to other listed enemies near a given enemy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NightEnemyManager : MonoBehaviour
{

    public static List<GameObject> goGroup;
    public static bool check;
    int id = -1;

    void Awake()
    {
        goGroup = new List<GameObject>();
        check = true;
    }

    void Update()
    {
        if(GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
        {
            return;
        }
        if(goGroup.Count == 0)
        {
            return;
        }
        if(check)
        {
            id++;
            // Wrapping to zero keeps the visits cycling through the list.
            if(id >= goGroup.Count)
                id = 0;
            if(goGroup [id] != null)
            {
                check = false;
                goGroup [id].SendMessage("CheckTargetsStart", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                goGroup.RemoveAt(id);
                // Stepping back makes the next increment land on the entry that shifted into the
                // removed slot.
                id--;
            }
        }
        else
        {
            if(id < goGroup.Count)
            {
                if(goGroup[id] == null || goGroup[id].GetComponentInParent<IDamegable>().Kaput)
                {
                    goGroup.RemoveAt(id);
                    id--;
                    check = true;
                }
            }
        }


    }
    public static IEnumerator CheckDistance(GameObject enemy, GameObject target)
    {
        for(int i=0; i<goGroup.Count; i++)
        {
            yield return new WaitForSeconds(Random.Range(0.5f, 1.5f));
            // The list can change during each wait, so the index is rechecked; 169 is a squared
            // distance, meaning within 13 units.
            if(i < goGroup.Count && goGroup[i] != null && goGroup[i] != enemy && Vector3.SqrMagnitude(goGroup[i].transform.position - enemy.transform.position) < 169f)
                goGroup[i].SendMessage("SetTarget", target, SendMessageOptions.DontRequireReceiver);
        }
    }
    void OnDestroy()
    {
        goGroup.Clear();
    }

}
