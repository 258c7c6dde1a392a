/*
 * Each frame samples the block light one unit above this object and, only when that color changes,
 * writes it to the named color property of every shared material on the enabled renderers.
 */
using UnityEngine;

public class Player_voxel : MonoBehaviour {
	[SerializeField]
	private Renderer[] renderers;
	[SerializeField]
	private string voxelColorName = "_VoxelColor";

	private Color voxelColor = Color.white;

	private void Update() {
		Color newVoxelColor = LightComputerUtils.GetBlockLight( Vector3i.V3ToV3i( transform.position + Vector3.up ) );

		if ( newVoxelColor == voxelColor ) {
			return;
		}
		voxelColor = newVoxelColor;


		foreach ( var renderer in renderers ) {
			if ( renderer.enabled ) {
				foreach ( var material in renderer.sharedMaterials ) {
					material.SetColor( voxelColorName, newVoxelColor );
				}
			}
		}
	}
}
