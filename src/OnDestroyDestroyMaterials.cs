/*
 * When destroyed, destroys every material currently on this object's Renderer, if it has one.
 */
using UnityEngine;

public class OnDestroyDestroyMaterials : MonoBehaviour
{
	private void OnDestroy()
	{
		Renderer rend = GetComponent<Renderer>();
		if ((bool)rend)
		{
			for (int i = 0; i < rend.sharedMaterials.Length; i++)
			{
				Object.Destroy(rend.sharedMaterials[i]);
			}
		}
	}
}
