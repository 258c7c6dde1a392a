/*
 * Shifts each child along world x at start by a random offset, -0.1505 to 0.301 units with default
 * bounds.
 */
using UnityEngine;

public class Wood : MonoBehaviour 
{
    public float minPower = -1f;
    public float maxPower = 2f;

	void Start()
	{
        float numValue;

		for(int i = 0; i < transform.childCount; ++i)
		{
            numValue = Random.Range(minPower, maxPower);
            transform.GetChild(i).position += new Vector3(numValue * 0.1505f, 0, 0);
		}
	}

	void Update()
	{	
	}
}
