/*
 * Tints this object's materials with the light value of the voxel it stands in, and refreshes that
 * tint when the map raises MapLOD.updateVoxel. A refresh that arrives while the renderer is hidden
 * is put off until it becomes visible. Start must run first: it makes per-renderer material
 * copies, subscribes to the event and sets cloned, which OnDestroy checks before it unsubscribes
 * and frees the copies.
 */
using UnityEngine;

public class MineLight : MonoBehaviour
{
    public Renderer myRenderer;
    public string voxelColorInShaderName = "_VoxelColor";
    private Color voxelColor;
    private bool updateVoxel, cloned;

    // Use this for initialization
    void Start()
    {
        Vector3i pos = Vector3i.V3ToV3i(transform.position);

        // set voxel color
        voxelColor = (Color)LightComputerUtils.GetBlockLight(pos);

        // set voxel on each material
        for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
        {
            // Reading Renderer.materials makes copies for this renderer, so later writes through
            // sharedMaterials reach only this object's copies.
            myRenderer.materials[i].SetColor(voxelColorInShaderName, voxelColor);
        }

        // clone materials
        cloned = true;

        MapLOD.updateVoxel += new MapLOD.UpdateVoxel(UpdateVoxel);
    }

    void OnBecameVisible()
    {
        // UpdateVoxel sets this flag when a change arrived while the renderer was hidden, so the
        // light lookup runs once when it becomes visible.
        if (updateVoxel)
        {
            updateVoxel = false;

            Color newVoxelColor = voxelColor;

            Vector3i pos = Vector3i.V3ToV3i(transform.position);

            // set voxel color
            newVoxelColor = (Color)LightComputerUtils.GetBlockLight(pos);

            // update voxel
            if (voxelColor != newVoxelColor)
            {
                for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
                {
                    myRenderer.sharedMaterials[i].SetColor(voxelColorInShaderName, newVoxelColor);
                }
                voxelColor = newVoxelColor;
            }
        }

    }

    void UpdateVoxel()
    {
        if (myRenderer.isVisible)
        {
            Color newVoxelColor = voxelColor;

            Vector3i pos = Vector3i.V3ToV3i(transform.position);

            // set voxel color
            newVoxelColor = (Color)LightComputerUtils.GetBlockLight(pos);

            // update voxel
            if (voxelColor != newVoxelColor)
            {
                for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
                {
                    myRenderer.sharedMaterials[i].SetColor(voxelColorInShaderName, newVoxelColor);
                }
                voxelColor = newVoxelColor;
            }
        }
        else
        {
            // make update when mesh is visible
            updateVoxel = true;
        }
    }

    void OnDestroy()
    {
        // Before Start runs, sharedMaterials are still the renderer's original assets rather than
        // copies, so they are left alone.
        if (!cloned)
        {
            return;
        }

        MapLOD.updateVoxel -= new MapLOD.UpdateVoxel(UpdateVoxel);

        // destroy materials
        foreach (Material mat in myRenderer.sharedMaterials)
        {
            Destroy(mat);
        }
    }
}
