/*
 * Tints every material on a main renderer and on a list of extra renderers with the light value at
 * the object's own cell, and retints them when MapLOD.updateVoxel fires. Updates that arrive while
 * the main renderer is hidden are deferred to OnBecameVisible, and OnDestroy unsubscribes and
 * destroys the materials.
 */
using UnityEngine;

public class GameObjectLight : MonoBehaviour
{    
    public string voxelColorInShaderName = "_VoxelColor";
    
    public Renderer myRenderer;
    public Renderer[] otherRenderers;
    
    Color voxelColor;
    
    /// <summary>
    /// Set when a light event arrives while myRenderer is hidden.
    /// </summary>
    private bool updateVoxel = false;

    void Start()
    {
        Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position);

        // Only the object's own cell is sampled, not its neighbours.
        voxelColor = (Color) LightComputerUtils.GetBlockLight(voxelPosition);

        for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
        {
            // Going through materials gives each renderer its own copies, so the later
            // sharedMaterials writes and the Destroy calls in OnDestroy affect only this object.
            myRenderer.materials[i].SetColor(voxelColorInShaderName, voxelColor);
        }
        for (int j = 0; j < otherRenderers.Length; j++)
        {                
            for (int i = 0; i < otherRenderers[j].sharedMaterials.Length; i++)
            {
                otherRenderers[j].materials[i].SetColor(voxelColorInShaderName, voxelColor);
            }
        }
        
        MapLOD.updateVoxel += UpdateVoxel;
    }

    private void OnBecameVisible()
    {
        // Events raised while hidden collapse into this one resample.
        if (updateVoxel)
        {
            updateVoxel = false;
            Color col = voxelColor;
            Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position);
            col = (Color) LightComputerUtils.GetBlockLight(voxelPosition);
            
            // Materials are written only when the sampled color differs from the stored one.
            if (voxelColor != col)
            {
                for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
                {
                    myRenderer.sharedMaterials[i].SetColor(voxelColorInShaderName, col);
                }
                for (int j = 0; j < otherRenderers.Length; j++)
                {                
                    for (int i = 0; i < otherRenderers[j].sharedMaterials.Length; i++)
                    {
                        otherRenderers[j].sharedMaterials[i].SetColor(voxelColorInShaderName, col);
                    }
                }
                voxelColor = col;
            }
        }
    }
    
    private void UpdateVoxel()
    {
        // Visibility is judged by myRenderer alone; otherRenderers are updated or deferred along
        // with it.
        if (myRenderer.isVisible)
        {
            Color col = voxelColor;
            Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position);
            col = (Color) LightComputerUtils.GetBlockLight(voxelPosition);
            
            if (voxelColor != col)
            {
                for (int i = 0; i < myRenderer.sharedMaterials.Length; i++)
                {
                    myRenderer.sharedMaterials[i].SetColor(voxelColorInShaderName, col);
                }
                for (int j = 0; j < otherRenderers.Length; j++)
                {                
                    for (int i = 0; i < otherRenderers[j].sharedMaterials.Length; i++)
                    {
                        otherRenderers[j].sharedMaterials[i].SetColor(voxelColorInShaderName, col);
                    }
                }
                voxelColor = col;
            }
        }
        else
        {
            updateVoxel = true;
        }
    }
    
    private void OnDestroy()
    {        
        MapLOD.updateVoxel -= UpdateVoxel;

        // Destroys the copies created by the materials access in Start.
        foreach (Material mat in myRenderer.sharedMaterials)
        {
            Destroy(mat);
        }
        foreach (Renderer rend in otherRenderers)
        {
            foreach (Material mat in rend.sharedMaterials)
            {
                Destroy(mat);
            }
        }
    }
}
