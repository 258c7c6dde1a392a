/*
 * Single-pivot version: one light sample at pivotShift on the assigned Transform tints every
 * material of every renderer, with desapear as alpha. Start makes material copies through
 * Renderer.materials. Update runs only while the first renderer is visible, samples light every
 * perFrameVoxel frames, and writes colour and hit lerp only on change. OnDestroy destroys the
 * copies.
 */
using UnityEngine;

public class MobMaterialSimpleControl : MonoBehaviour
{
	/// <summary>
	/// This field hides the component's own transform property; the pivot uses whatever Transform
	/// is assigned here.
	/// </summary>
	public Transform transform;

	public Vector3 pivotShift;

	public Renderer[] renderers;

	public float hitAlbedoLerp;

	public float hitEmissionLerp;

	private Color mainColor;

	private float actualHitAlbedoLerp;

	private float actualHitEmissionLerp;

	public float desapear = 1f;

	public int perFrameVoxel = 10;

	public string voxelColorInShaderName = "_VoxelColor";

	public void Start()
	{
		actualHitAlbedoLerp = hitAlbedoLerp;
		actualHitEmissionLerp = hitEmissionLerp;
		Vector3 position = transform.TransformPoint(pivotShift);
		Vector3i vector3i = Vector3i.V3ToV3i(position);
		DataBlock block = Map.instance.GetBlock(vector3i);
		// The base colour comes from the first renderer's first material and is used for all
		// renderers.
		mainColor = renderers[0].sharedMaterials[0].GetColor(voxelColorInShaderName);
		if (block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid())
		{
			mainColor = LightComputerUtils.GetBlockLight(vector3i);
		}
		mainColor = new Color(mainColor.r, mainColor.g, mainColor.b, desapear);
		Renderer[] array = renderers;
		foreach (Renderer renderer in array)
		{
			for (int j = 0; j < renderer.sharedMaterials.Length; j++)
			{
				renderer.materials[j].SetColor(voxelColorInShaderName, mainColor);
			}
		}
	}

	private void Update()
	{
		// Visibility is taken from renderers[0] alone; other renderers are skipped with it.
		if (!renderers[0].isVisible)
		{
			return;
		}
		Color color = mainColor;
		if (Time.frameCount % perFrameVoxel == 0)
		{
			Vector3 position = transform.TransformPoint(pivotShift);
			Vector3i vector3i = Vector3i.V3ToV3i(position);
			DataBlock block = Map.instance.GetBlock(vector3i);
			if (block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid())
			{
				color = LightComputerUtils.GetBlockLight(vector3i);
			}
		}
		color = new Color(color.r, color.g, color.b, desapear);
		if (color != mainColor)
		{
			Renderer[] array = renderers;
			foreach (Renderer renderer in array)
			{
				for (int j = 0; j < renderer.sharedMaterials.Length; j++)
				{
					renderer.sharedMaterials[j].SetColor(voxelColorInShaderName, color);
				}
			}
		}
		// A change in hitEmissionLerp also triggers the write, but only hitAlbedoLerp is written.
		// Start writes no lerp, so the first write happens at the first change.
		if (actualHitAlbedoLerp != hitAlbedoLerp || actualHitEmissionLerp != hitEmissionLerp)
		{
			Renderer[] array = renderers;
			foreach (Renderer renderer2 in array)
			{
				for (int k = 0; k < renderer2.sharedMaterials.Length; k++)
				{
					renderer2.sharedMaterials[k].SetFloat("_LerpOnHitColor", hitAlbedoLerp);
				}
			}
		}
		// The trackers are updated on every visible frame, whether or not anything was written.
		mainColor = color;
		actualHitAlbedoLerp = hitAlbedoLerp;
		actualHitEmissionLerp = hitEmissionLerp;
	}

	private void OnDestroy()
	{
		Renderer[] array = renderers;
		foreach (Renderer renderer in array)
		{
			for (int j = 0; j < renderer.sharedMaterials.Length; j++)
			{
				Object.Destroy(renderer.sharedMaterials[j]);
			}
		}
	}
}
