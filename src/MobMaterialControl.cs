/*
 * Tints each listed renderer with the voxel light at a pivot point and drives its fade and
 * hit-flash values. Start makes per-renderer material instances by reading Renderer.materials, so
 * sharedMaterials in Update and OnDestroy refers to those copies. Update handles visible renderers
 * only: it re-samples light every perFrameVoxel frames and writes colour and lerp only on change.
 * OnDestroy destroys the copies.
 */
using System;
using UnityEngine;

public class MobMaterialControl : MonoBehaviour
{
	[Serializable]
	public struct ObjectsWithMaterial
	{
		public Renderer renderer;

		public Transform transform;

		public Vector3 pivotShift;
	}

	public ObjectsWithMaterial[] objectsWithMaterial;

	public float hitAlbedoLerp;

	public float hitEmissionLerp;

	/// <summary>
	/// Last colour written per entry, with the same index as objectsWithMaterial; Update compares
	/// against it to skip redundant writes.
	/// </summary>
	private Color[] mainColor;

	private float[] actualHitAlbedoLerp;

	/// <summary>
	/// Set at the start of Start, so a component that never started skips destroying materials.
	/// </summary>
	private bool createMaterialInstances;

	public float desapear = 1f;

	/// <summary>
	/// Light is sampled when frameCount is a multiple of this value, so it must be positive. With
	/// 10, sampling happens on frames 0, 10, 20, and so on.
	/// </summary>
	public int perFrameVoxel = 10;

	public string voxelColorInShaderName = "_VoxelColor";

	public void Start()
	{
		createMaterialInstances = true;
		mainColor = new Color[objectsWithMaterial.Length];
		actualHitAlbedoLerp = new float[objectsWithMaterial.Length];
		for (int i = 0; i < objectsWithMaterial.Length; i++)
		{
			ObjectsWithMaterial objectsWithMaterial = this.objectsWithMaterial[i];
			// The first material's colour is kept when the pivot lies inside a solid block. In
			// empty, alpha, leaf or fluid cells, the block light replaces it.
			Color color = (mainColor[i] = objectsWithMaterial.renderer.sharedMaterials[0].GetColor(voxelColorInShaderName));
			Vector3 position = objectsWithMaterial.transform.TransformPoint(objectsWithMaterial.pivotShift);
			Vector3i vector3i = Vector3i.V3ToV3i(position);
			DataBlock block = Map.instance.GetBlock(vector3i);
			if (block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid())
			{
				color = LightComputerUtils.GetBlockLight(vector3i);
			}
			color = new Color(color.r, color.g, color.b, desapear);
			for (int j = 0; j < objectsWithMaterial.renderer.sharedMaterials.Length; j++)
			{
				// Reading materials[j] makes the renderer switch to instanced copies, so later
				// colour writes affect only this renderer.
				objectsWithMaterial.renderer.materials[j].SetColor(voxelColorInShaderName, color);
			}
			mainColor[i] = color;
			actualHitAlbedoLerp[i] = hitAlbedoLerp;
		}
	}

	private void Update()
	{
		for (int i = 0; i < objectsWithMaterial.Length; i++)
		{
			ObjectsWithMaterial objectsWithMaterial = this.objectsWithMaterial[i];
			if ((bool)objectsWithMaterial.renderer && objectsWithMaterial.renderer.isVisible)
			{
				// Between samples, the colour starts from the last written one, so the previous
				// light holds until the next sample frame.
				Color color = mainColor[i];
				if (actualHitAlbedoLerp[i] != hitAlbedoLerp)
				{
					for (int j = 0; j < objectsWithMaterial.renderer.sharedMaterials.Length; j++)
					{
						objectsWithMaterial.renderer.sharedMaterials[j].SetFloat("_LerpOnHitColor", hitAlbedoLerp);
					}
					actualHitAlbedoLerp[i] = hitAlbedoLerp;
				}
				if (Time.frameCount % perFrameVoxel == 0)
				{
					Vector3 position = objectsWithMaterial.transform.TransformPoint(objectsWithMaterial.pivotShift);
					Vector3i vector3i = Vector3i.V3ToV3i(position);
					DataBlock block = Map.instance.GetBlock(vector3i);
					if (block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid())
					{
						color = LightComputerUtils.GetBlockLight(vector3i);
					}
				}
				color = new Color(color.r, color.g, color.b, desapear);
				// A change in desapear alone also triggers a rewrite, because it is the alpha of
				// the compared colour.
				if (color != mainColor[i])
				{
					mainColor[i] = color;
					for (int k = 0; k < objectsWithMaterial.renderer.sharedMaterials.Length; k++)
					{
						objectsWithMaterial.renderer.sharedMaterials[k].SetColor(voxelColorInShaderName, color);
					}
				}
			}
		}
	}

	private void OnDestroy()
	{
		if (!createMaterialInstances)
		{
			return;
		}
		ObjectsWithMaterial[] array = objectsWithMaterial;
		foreach (ObjectsWithMaterial objectsWithMaterial in array)
		{
			if (!objectsWithMaterial.renderer)
			{
				continue;
			}
			for (int j = 0; j < objectsWithMaterial.renderer.sharedMaterials.Length; j++)
			{
				// Destroys the per-renderer copies made in Start; renderers that are already gone
				// are skipped.
				UnityEngine.Object.Destroy(objectsWithMaterial.renderer.sharedMaterials[j]);
			}
		}
	}
}
