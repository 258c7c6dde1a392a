/*
 * Shows a multiplayer hint 5 seconds after map generation ends. If ShowHint returns false it is
 * called once more, and the object is destroyed either way.
 */
using UnityEngine;

public class HintMpl : MonoBehaviour
{
    float cas;

    public int hintId;

    void Awake()
    {
        cas = 0f;
    }

    void Update()
    {
        if (!GameInitializer.generatingMap)
        {
            if (cas < 5f)
            {
                cas += Time.deltaTime;
            }
            else
            {
                if (!FindObjectOfType<HintManager>().ShowHint(hintId))
                {
                    FindObjectOfType<HintManager>().ShowHint(hintId);
                }
                Destroy(gameObject);
            }
        }
    }
}
