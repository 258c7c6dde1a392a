/*
 * Builds the water faces of game-object blocks and updates the crack state of furnace and
 * fireplace objects. Build adds a top and a bottom face only for a water block at row 4 of a chunk
 * at height 1. BuildPuklina adds two undamaged crack UVs under the same test to keep the UV list
 * aligned. For damaged blocks with ID 59 or 423, it finds the scene object by a name built from
 * the block's world position and sets its crack stage with CubeBuilder's formula.
 */
using UnityEngine;

public class GameObjectBuilder
{
	public GameObjectBuilder ()
	{
	}

	public static void Build(MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {

		GameObjectBlock gameObject = (GameObjectBlock) block.block;
		BlockDirection dir = block.direction;
		
		float hp = block.block.hp;
		byte data = block.data;

		Vector3i blockPos = WorldPosition.ToWorldPosition (chunk.position, pos);

		if (block.water) {
			if (chunk.position.y == 1) {
				if (pos.y == 4) {
					BuildFace (builder, 4, gameObject.waterTop, dir, pos);
					BuildFace (builder, 5, gameObject.waterBottom, dir, pos);
				}
			}
			
		}
	}

	public static void BuildPuklina (MeshBuilder builder, DataBlock block, LocalPosition pos, int index, Chunk chunk) {
		float hp = block.block.hp;
		byte data = block.data;
		Vector3i blockPos = WorldPosition.ToWorldPosition (chunk.position, pos);
		
		if (data > 0) {
			if(block.BlockID == 59) { // Furnace
				GameObject furnace = GameObject.Find("Furnace#" + blockPos.x + "#" + blockPos.y + "#" + blockPos.z);
				FurnanceControl control = furnace.GetComponentInChildren<FurnanceControl>();
				control.SetFurnanceCracks(Mathf.Min (Builder.pukTex - 1, (int)((hp - data / (15.0f / hp) ) / ( hp / Builder.pukTex) + 0.2f)));
			} else if(block.BlockID == 423) { // Fireplace
				GameObject furnace = GameObject.Find("Fireplace#" + blockPos.x + "#" + blockPos.y + "#" + blockPos.z);
				FurnanceControl control = furnace.GetComponentInChildren<FurnanceControl>();
				control.SetFurnanceCracks(Mathf.Min (Builder.pukTex - 1, (int)((hp - data / (15.0f / hp) ) / ( hp / Builder.pukTex) + 0.2f)));
			}
		}
		
		if (block.water) {
			if (chunk.position.y == 1) {
				if (pos.y == 4) {
					builder.AddTexCoords2 (CrackUV.uvs [0]);
					builder.AddTexCoords2 (CrackUV.uvs [0]);
				}
			}
			
		}
	}
	
	
	/// <summary>
	/// An even index means the top side and an odd one the bottom, which chooses the FluidBuilder
	/// offset side and a y shift of -0.2 or +0.8. Both LODs share one rect and one material.
	/// </summary>
	private static void BuildFace(MeshBuilder builder, int index, Face face, BlockDirection direction, LocalPosition pos) {
		Rect uv = FluidBuilder.Offset (new Rect (0, 0, 1, 1), (CubeSide)((index % 2 == 0) ? 4 : 5), pos);
		CubeBuilder.BuildFace (builder,index, uv, uv, face.materialID, face.materialID, new Vector3(pos.x, pos.y + ((index % 2 == 0) ? -0.2f : 0.8f), pos.z));
	}
}
