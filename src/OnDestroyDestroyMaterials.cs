using UnityEngine;

/// <summary>
/// Frees the material copies of this renderer, which Unity does not destroy with the object.
/// </summary>
public class OnDestroyDestroyMaterials : MonoBehaviour
{
	private void OnDestroy()
	{
		Renderer component = GetComponent<Renderer>();
		if ((bool)component)
		{
			for (int i = 0; i < component.sharedMaterials.Length; i++)
			{
				Object.Destroy(component.sharedMaterials[i]);
			}
		}
	}
}
