/*
 * Drives the look of one furnace block: it gives the renderer its own copies of its three
 * materials, tints them with light sampled around a cell above the furnace, swaps crack textures
 * by damage level, and switches fire particles, front emission and the coal object. Changes that
 * arrive while the renderer is off screen are held in flags and applied in OnBecameVisible.
 * MapLOD.updateVoxel events and the public setters feed in new light, on/off state and crack
 * level.
 */
using UnityEngine;
using System.Collections;

public class FurnanceControl : MonoBehaviour
{
    new public const string voxelColorInShaderName = "_VoxelColor";
    public const string crackAOTextureInShader = "_CracksAmbientOclussion";
    public const string crackNormalTextureInShader = "_CracksNormal";
    public const string emissionColorInShader = "_EmissionColor";
    
    /// <summary>
    /// Added to the furnace position before sampling light, so the sampled cell is the one V3ToV3i
    /// gives for a point half a unit above the pivot.
    /// </summary>
    [SerializeField]
    private Vector3 voxelShift = Vector3.up * 0.5f;
    
    /// <summary>
    /// Set once Start has installed per-instance materials and subscribed; OnDestroy does nothing
    /// while it is false.
    /// </summary>
    private bool cloned = false;

    private Material frontSideMaterial;
    private Material sideSideMaterial;
    private Material topButomSideMaterial;
    public Renderer fernanceRenderer;
    public GameObject fireObject;
    public GameObject coalObject;

    [SerializeField]
    private bool turnOn;
    [SerializeField, RangeAttribute(0, 3)]
    private int crack;
    [SerializeField]
    private Texture2D[] frontSideCracksAmbientOclusion;
    [SerializeField]
    private Texture2D[] frontSideCracksNormal;
    [SerializeField]
    private Texture2D[] sideCracksAmbientOclusion;
    [SerializeField]
    private Texture2D[] sideCracksNormal;
    
    /// <summary>
    /// Pending-work flags set by the public setters while the renderer is not visible, and cleared
    /// when the change is finally applied.
    /// </summary>
    private bool tempUpdateTurnOn;
    private bool tempUpdateCracks;
    
    /// <summary>
    /// Last voxel color pushed to the materials; new samples are compared against it so SetColor
    /// runs only on a change.
    /// </summary>
    private Color tempVoxelColor;
    private bool updateVoxel = false;

    private void Start()
    {
        // Reading materials yields this renderer's own material instances, and assigning them back
        // as sharedMaterials means later SetColor and SetTexture calls touch only this furnace.
        // Slot order is fixed at 0 top/bottom, 1 front, 2 sides, so the renderer needs at least
        // three materials.
        Material[] tmp = fernanceRenderer.materials;
        topButomSideMaterial = tmp[0];
        frontSideMaterial = tmp[1];
        sideSideMaterial = tmp[2];
        fernanceRenderer.sharedMaterials = tmp;

        Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position + voxelShift);

        // Start applies the neighbour maximum from GetVoxel around the sampled cell, as later
        // updates do.
        Color tmpVoxelColor = GetVoxel(voxelPosition);
        tempVoxelColor = tmpVoxelColor;

        //set voxel
        frontSideMaterial.SetColor(voxelColorInShaderName, tempVoxelColor);
        sideSideMaterial.SetColor(voxelColorInShaderName, tempVoxelColor);
        topButomSideMaterial.SetColor(voxelColorInShaderName, tempVoxelColor);

        MapLOD.updateVoxel += UpdateVoxel;
        
        cloned = true;
        
        //set cracks
        DataBlock bl = Map.instance.GetBlock(Vector3i.V3ToV3i(transform.position));
        // A data value of 0 skips crack setup, leaving crack at its serialized value and the
        // materials unchanged.
        if (bl.data > 0)
        {
            // data is scaled from a 0 to 15 range onto hp, taken from hp, divided into pukTex
            // bands, truncated after adding 0.2, then capped at pukTex - 1. Example with hp 15 and
            // pukTex 3: data 3 gives (15 - 3) / 5 + 0.2 = 2.6, so crack 2; data 12 gives 0.8, so
            // crack 0, which UpgradeFurnanceCracks ignores.
            crack = Mathf.Min(Builder.pukTex - 1, (int)((bl.block.hp - bl.data/(15f/bl.block.hp))/(bl.block.hp/Builder.pukTex) + 0.2f));
            UpgradeFurnanceCracks();
        }
        
        if (!GameManager.survival)
        {
            // Outside survival the furnace is switched on and its coal shown at the end of the
            // frame in which Start ran.
            StartCoroutine(UpdateFurnanceInCreative());
        }
    }

    private IEnumerator UpdateFurnanceInCreative()
    {
        yield return new WaitForEndOfFrame();
        turnOn = true;
        SetFurnanceActive(true);
        SetFurnanceActive2(true);
    }
    
    private void OnDestroy()
    {
        if (!cloned)
            return;
        
        MapLOD.updateVoxel -= UpdateVoxel;

        // sharedMaterials now holds the copies made in Start, so only this furnace's materials are
        // destroyed.
        foreach (Material mat in fernanceRenderer.sharedMaterials)
        {
            Destroy(mat);
        }
    }

    private void OnBecameVisible()
    {
        // Deferred on/off visuals are applied from the current turnOn value, not from the value
        // passed when the change was requested.
        if (tempUpdateTurnOn)
        {
            if (turnOn)
            {
                SetFurnanceActive();
            } else
            {
                SetFurnanceinactive();
            }
        }
        if (tempUpdateCracks)
        {
            UpgradeFurnanceCracks();
        }

        // Light events raised while hidden collapse into this single resample.
        if (updateVoxel)
        {
            updateVoxel = false;
            Color voxelColor = tempVoxelColor;
            Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position + voxelShift);
            voxelColor = GetVoxel(voxelPosition);

            if (tempVoxelColor != voxelColor)
            {
                frontSideMaterial.SetColor(voxelColorInShaderName, voxelColor);
                sideSideMaterial.SetColor(voxelColorInShaderName, voxelColor);
                topButomSideMaterial.SetColor(voxelColorInShaderName, voxelColor);

                tempVoxelColor = voxelColor;
            }
        }

        if (fireObject.activeSelf)
        {
            fireObject.GetComponent<ParticleSystem>().Play();
        }
    }

    private void OnBecameInvisible()
    {
        if (fireObject.activeSelf)
        {
            fireObject.GetComponent<ParticleSystem>().Pause();
        }
    }

    /// <summary>
    /// Takes the largest red and green over the six face neighbours, starting from 0 so negative
    /// channels never pass; blue and alpha are always 0 and the cell itself is not read. Example:
    /// up (0.2, 0.6), down (0.5, 0.1), others zero gives (0.5, 0.6, 0, 0).
    /// </summary>
    private Color GetVoxel(Vector3i v3i)
    {
        float r = 0f;
        float g = 0f;
        Color col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.up);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;
        
        col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.down);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;
        
        col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.right);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;
        
        col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.left);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;
        
        col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.forward);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;
        
        col = (Color) LightComputerUtils.GetBlockLight(v3i + Vector3i.back);
        if (r < col.r) r = col.r;
        if (g < col.g) g = col.g;

        return new Color(r, g, 0f, 0f);
    }
    
    public void SetFurnanceActive(bool active)
    {
        Debug.Log("SetFurnanceActive("+active+")");
        // The glow light is rebuilt at once with 5 when on and 0 when off, even when the visuals
        // are deferred.
        MapBuilder.RebuildGlowLight(Map.instance, Vector3i.Floor(transform.position), active ? 5 : 0);
        turnOn = active;
        if (fernanceRenderer.isVisible)
        {
            if (active)
            {
                SetFurnanceActive();
            } else
            {
                SetFurnanceinactive();
            }
        } else
        {
            tempUpdateTurnOn = true;
        }
    }

    /// <summary>
    /// crack indexes all four texture arrays, so each must have more than crack entries.
    /// </summary>
    public void SetFurnanceCracks(int crack)
    {
        this.crack = crack;

        if (fernanceRenderer.isVisible)
        {
            UpgradeFurnanceCracks();
        } else
        {
            tempUpdateCracks = true;
        }
    }

    public void SetFurnanceActive2(bool active)
    {
        coalObject.SetActive(active);
    }
    
    private void UpdateVoxel()
    {
        // Handler for MapLOD.updateVoxel: a visible furnace resamples at once, a hidden one sets
        // updateVoxel for OnBecameVisible.
        if (fernanceRenderer.isVisible)
        {
            Color voxelColor = tempVoxelColor;
            Vector3i voxelPosition = Vector3i.V3ToV3i(transform.position + voxelShift);
            voxelColor = GetVoxel(voxelPosition);

            if (tempVoxelColor != voxelColor)
            {
                frontSideMaterial.SetColor(voxelColorInShaderName, voxelColor);
                sideSideMaterial.SetColor(voxelColorInShaderName, voxelColor);
                topButomSideMaterial.SetColor(voxelColorInShaderName, voxelColor);

                tempVoxelColor = voxelColor;
            }
        }
        else
        {
            updateVoxel = true;
        }
    }

    private void SetFurnanceActive()
    {
        fireObject.SetActive(true);
        fireObject.GetComponent<ParticleSystem>().Play();
        frontSideMaterial.SetColor(emissionColorInShader, Color.white);
        tempUpdateTurnOn = false;
    }

    private void SetFurnanceinactive()
    {
        fireObject.SetActive(false);
        frontSideMaterial.SetColor(emissionColorInShader, Color.black);
        tempUpdateTurnOn = false;
    }

    public void UpgradeFurnanceCracks()
    {
        // Crack 0 returns early, so textures already on the materials stay and tempUpdateCracks
        // stays set, making OnBecameVisible call this again on each later showing.
        if (crack == 0)
            return;

        frontSideMaterial.SetTexture(crackAOTextureInShader, frontSideCracksAmbientOclusion[crack]);
        frontSideMaterial.SetTexture(crackNormalTextureInShader, frontSideCracksNormal[crack]);

        sideSideMaterial.SetTexture(crackAOTextureInShader, sideCracksAmbientOclusion[crack]);
        sideSideMaterial.SetTexture(crackNormalTextureInShader, sideCracksNormal[crack]);

        // Top and bottom reuse the side crack textures; only the front has its own set.
        topButomSideMaterial.SetTexture(crackAOTextureInShader, sideCracksAmbientOclusion[crack]);
        topButomSideMaterial.SetTexture(crackNormalTextureInShader, sideCracksNormal[crack]);

        tempUpdateCracks = false;
    }
}
