/*
 * Runs its public Load and Save methods one after another through Tasks.InvokeASync from a
 * coroutine, logging each start and finish.
 */
using System.Collections;
using UnityEngine;

public class Test : MonoBehaviour {
    void Start () {
        StartCoroutine(RunMethodOnBackground(new string[] { "Load", "Save" }));
    }
	
	void Update () {
	
	}

    IEnumerator RunMethodOnBackground(string[] methodNames)
    {
        foreach (var methodName in methodNames)
        {
            Debug.Log(methodName + " START !");
            // The lambda captures wait, and the loop yields one frame at a time until the invoked
            // method returns and clears it.
            bool wait = true;
            Tasks.InvokeASync(() => {
                // GetMethod finds only public methods by name. Load and Save each run an empty
                // loop of 100,000,000 iterations.
                GetType().GetMethod(methodName).Invoke(this, null);
                wait = false;
            });

            while (wait)
                yield return null;

            Debug.Log(methodName + " DONE !");
        }

        Debug.Log("DONE !");
    }

    public void Load()
    {
        for (int i = 0; i < 100000000; i++)
        {
            
        }
    }

    public void Save()
    {
        for (int i = 0; i < 100000000; i++)
        {

        }
    }
}
