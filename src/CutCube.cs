using System;
using UnityEngine;

/// <summary>
/// Throws the small pieces of a broken block (when the small cubes option is on). The scene's
/// instance offers its spawn method through createCutCube, which is null while none exists.
/// </summary>
public class CutCube : MonoBehaviour {
	public static Action<Vector3, string> createCutCube;

	/// <summary>
	/// The pieces: children with renderers, which ChangeAlpha tints and throws apart.
	/// </summary>
	public GameObject cutCubePrefab;

	void Awake() {
		createCutCube = Create;
	}

	void OnDestroy() {
		if (createCutCube == (Action<Vector3, string>)Create) createCutCube = null;
	}

	/// <summary>
	/// Spawns the pieces at the cell centre, drawn with the broken block's preview material.
	/// </summary>
	void Create(Vector3 position, string blockName) {
		GameObject pieces = Instantiate(cutCubePrefab, position, Quaternion.identity);
		Block block = BlockSet.instance ? BlockSet.instance.FindBlock(blockName) : null;
		Face face = block ? block.GetPreviewFace() : null;
		if (face == null || face.materialID < 0 || face.materialID >= BlockSet.instance.GetMaterialsLOD1().Count) return;
		Material material = BlockSet.instance.GetMaterialsLOD1()[face.materialID];
		foreach (MeshRenderer r in pieces.GetComponentsInChildren<MeshRenderer>()) r.sharedMaterial = material;
	}
}
