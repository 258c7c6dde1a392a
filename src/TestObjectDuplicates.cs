/*
 * Declares a serializable named list of GameObjects, defaulting to "unNamed" and empty.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ObjectDuplicates
{
	public string name;

	public List<GameObject> duplicates;

	public ObjectDuplicates()
	{
		name = "unNamed";
		duplicates = new List<GameObject>();
	}
}

public class TestObjectDuplicates : MonoBehaviour
{
}
