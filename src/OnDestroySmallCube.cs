/*
 * Frees every shared material on this object's renderer when the object is destroyed.
 */
using UnityEngine;

public class OnDestroySmallCube : MonoBehaviour {			
	void OnDestroy()
	{
		MeshRenderer rend = gameObject.GetComponent<MeshRenderer>();

		for (int i=0; i<rend.sharedMaterials.Length; i++)
		{
			Destroy(rend.sharedMaterials[i]);			
 		}
	}
}
