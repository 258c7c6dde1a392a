/*
 * Pushes two inspector values into the assigned material: hitAlbedoLerp into _LerpOnHitColor, and
 * desapear as the alpha of a fixed green voxel colour. Start writes both, and Update rewrites each
 * one only when it differs from the last value sent.
 */
using UnityEngine;

public class KrakenMaterialControl : MonoBehaviour
{
	public Material krakenMaterial;

	public float hitAlbedoLerp;

	private float actualHitAlbedoLerp;

	private float actualDesapear;

	public float desapear = 1f;

	public string voxelColorInShaderName = "_VoxelColor";

	private void Start()
	{
		krakenMaterial.SetColor(voxelColorInShaderName, new Color(0.06f, 1f, 0f, desapear));
		krakenMaterial.SetFloat("_LerpOnHitColor", hitAlbedoLerp);
		actualHitAlbedoLerp = hitAlbedoLerp;
		actualDesapear = desapear;
	}

	private void Update()
	{
		if (actualHitAlbedoLerp != hitAlbedoLerp)
		{
			actualHitAlbedoLerp = hitAlbedoLerp;
			krakenMaterial.SetFloat("_LerpOnHitColor", hitAlbedoLerp);
		}
		if (actualDesapear != desapear)
		{
			actualDesapear = desapear;
			krakenMaterial.SetColor(voxelColorInShaderName, new Color(0.06f, 1f, 0f, desapear));
		}
	}
}
