/*
 * Keeps the voxel light colour of movable objects in step with the map's lighting. Start samples
 * the block at each object's shifted pivot, stores the colour in mainColor and writes it through
 * renderer.materials, which gives each renderer its own material copies. Update re-samples visible
 * objects every perFrameVoxel frames and writes a colour only when it changed. OnDestroy destroys
 * those copies, but only once Start has made them.
 */
using UnityEngine;

public class MovableGameObjectLight : MonoBehaviour {

	[System.Serializable]
	public struct ObjectsWithMaterial{
		public Renderer renderer;
		public Transform transform;
		public Vector3 pivotShift;
	}

	public ObjectsWithMaterial[] objectsWithMaterial;
	/// <summary>
	/// Last colour written for each entry, indexed the same way as objectsWithMaterial.
	/// </summary>
	Color[] mainColor;
	/// <summary>
	/// Sampling interval in frames; it is the modulo divisor below, so it must be above zero.
	/// </summary>
	public int perFrameVoxel = 10;
	public string voxelColorInShaderName = "_VoxelColor";
	bool destroyMaterials;

	// Use this for initialization
	public void Start () {
		mainColor=new Color[objectsWithMaterial.Length];
		for(int m=0;m<objectsWithMaterial.Length;m++){
			ObjectsWithMaterial oww=objectsWithMaterial[m];
			Color col=mainColor[m]=oww.renderer.sharedMaterials[0].GetColor(voxelColorInShaderName);
			Vector3 pos=oww.transform.TransformPoint(oww.pivotShift);
			Vector3i scaledPos= Vector3i.V3ToV3i(pos);
			var block=Map.instance.GetBlock(scaledPos);
			
			// Only empty or see-through blocks give a light sample; inside a solid block the
			// material's own colour is kept.
			if(block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid()){
				col=LightComputerUtils.GetBlockLight(scaledPos);
			}
			for (int j = 0; j < oww.renderer.sharedMaterials.Length; j++) {
				// Reading materials makes per-renderer copies, so the later writes through
				// sharedMaterials change only this object.
				oww.renderer.materials[j].SetColor(voxelColorInShaderName,col);
			}
			mainColor[m]=col;
		}
		destroyMaterials=true;
	}

	// Update is called once per frame
	void Update () {
		for(int m=0;m<objectsWithMaterial.Length;m++){
			ObjectsWithMaterial oww=objectsWithMaterial[m];
			if(oww.renderer && oww.renderer.isVisible){
				Color col=mainColor[m];
				// With 10, frames 0, 10, 20 and so on sample the map; other frames reuse the
				// stored colour, so nothing is written.
				if((Time.frameCount % perFrameVoxel) == 0){
					Vector3 pos=oww.transform.TransformPoint(oww.pivotShift);
					Vector3i scaledPos= Vector3i.V3ToV3i(pos);
					var block=Map.instance.GetBlock(scaledPos);
					
					if(block.IsEmpty() || block.IsAlpha() || block.IsLeaf() || block.IsFluid()){
						col=LightComputerUtils.GetBlockLight(scaledPos);
					}
				}
				if(col!=mainColor[m]){
					mainColor[m]=col;
					for (int j = 0; j < oww.renderer.sharedMaterials.Length; j++) {
						oww.renderer.sharedMaterials[j].SetColor(voxelColorInShaderName,col);
					}

				}
			}

		}
	}

	void OnDestroy(){
		if(destroyMaterials){

			foreach (var oww in objectsWithMaterial)
			{
				if(!oww.renderer){continue;}
				for(int i=0;i<oww.renderer.sharedMaterials.Length;i++){
					Destroy (oww.renderer.sharedMaterials[i]);
				}
			}
		}
	}
}
