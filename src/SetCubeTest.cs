/*
 * UpdateCube remaps the shared mesh's UVs into the crack rectangle chosen by crackID, stores them
 * as uv2, and paints every vertex in voxelColor.
 */
using UnityEngine;

public class SetCubeTest : MonoBehaviour
{
    [Range(0, 3)]
    public int crackID;
    public Color voxelColor = Color.white;

    public void UpdateCube()
    {
        MeshFilter filter = GetComponent<MeshFilter>();

        Vector2[] uv = filter.sharedMesh.uv;

        // crackID is limited to 0 to 3 in the Inspector, matching the indexes this reads.
        Rect r = CrackUV.uvs[crackID];

        for (int i = 0; i < uv.Length; i++)
        {
            // Lerp maps 0..1 into the rect, e.g. u 0.5 with xMin 0.25 and xMax 0.5 gives 0.375.
            float newX = Mathf.Lerp(r.xMin, r.xMax, uv[i].x);
            float newY = Mathf.Lerp(r.yMin, r.yMax, uv[i].y);
            uv[i] = new Vector2(newX, newY);
        }

        // Writing sharedMesh changes the mesh asset for every object using it.
        filter.sharedMesh.uv2 = uv;

        int countParticles = filter.sharedMesh.vertices.Length;
        Color[] colors = new Color[countParticles];

        for (int i = 0; i < colors.Length; i++)
        {
            colors[i] = voxelColor;
        }

        filter.sharedMesh.colors = colors;
    }
}
