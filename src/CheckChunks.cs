/*
 * Inspector debugging aid: ticking check or checkInstances in the Inspector runs OnValidate, which
 * scans every cell of MapLOD.mapChunks. Each flag resets itself at once, so it works like a
 * button. check lists chunks without a mesh. checkInstances counts cells that share a GameObject
 * or a renderer mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class CheckChunks : MonoBehaviour {
    public bool check = false;
    public List<GameObject> incorectChunks = new List<GameObject>();

    public bool checkInstances = false;
    public int instancesCountMeshes = 0;
    public int instancesCountGameObjects = 0;

    void OnValidate() {
        if (check) {
            check = false;
            // The list is rebuilt on each run, but name suffixes added to chunks on earlier runs
            // stay.
            incorectChunks.Clear();
            GameObject chunk;
            GameObject[,,] c = MapLOD.mapChunks;
            int x = c.GetLength(0);
            int y = c.GetLength(1);
            int z = c.GetLength(2);
            for (int xx = 0; xx < x; xx++) {
                for (int yy = 0; yy < y; yy++) {
                    for (int zz = 0; zz < z; zz++) {
                        chunk = c[xx, yy, zz];
                        if (chunk) {
                            // A chunk is listed when its MeshFilter has no mesh or its
                            // ChunkRenderer's mesh instance has no mesh.
                            if (!chunk.GetComponent<MeshFilter>().mesh || chunk.GetComponent<ChunkRenderer>().rendererMeshInstance.mesh == null) {
                                chunk.name += !chunk.GetComponent<MeshFilter>().mesh ? "No Mesh" : ("" + chunk.GetComponent<ChunkRenderer>().rendererMeshInstance.mesh) == null ? "NoMeshData" : "";
                                incorectChunks.Add(chunk);
                            }
                        }
                    }
                }
            }
        }
        if (checkInstances) {
            checkInstances = false;
            // Every ordered pair of distinct occupied cells is compared, so one shared object adds
            // 2 to a count, and the work grows with the square of the cell count.
            instancesCountGameObjects = instancesCountMeshes = 0;
            for (int i = 0; i < MapLOD.mapChunks.GetLength(0); i++) {
                for (int j = 0; j < MapLOD.mapChunks.GetLength(1); j++) {
                    for (int k = 0; k < MapLOD.mapChunks.GetLength(2); k++) {
                        if (MapLOD.mapChunks[i, j, k]) {
                            for (int i2 = 0; i2 < MapLOD.mapChunks.GetLength(0); i2++) {
                                for (int j2 = 0; j2 < MapLOD.mapChunks.GetLength(1); j2++) {
                                    for (int k2 = 0; k2 < MapLOD.mapChunks.GetLength(2); k2++) {
                                        if (MapLOD.mapChunks[i2, j2, k2] && (i != i2 || j != j2 || k != k2)) {
                                            instancesCountGameObjects += MapLOD.mapChunks[i, j, k].GetInstanceID() == MapLOD.mapChunks[i2, j2, k2].GetInstanceID() ? 1 : 0;
                                            // Counts pairs whose renderers point at the same mesh
                                            // instance.
                                            instancesCountMeshes += MapLOD.mapChunks[i, j, k].GetComponent<ChunkRenderer>().rendererMeshInstance.mesh.GetInstanceID() == MapLOD.mapChunks[i2, j2, k2].GetComponent<ChunkRenderer>().rendererMeshInstance.mesh.GetInstanceID() ? 1 : 0;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
