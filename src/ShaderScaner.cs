/*
 * Holds a shader, a reference count and lists of materials and shaders, with no logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShaderScaner : MonoBehaviour
{
    public Shader shader;
    public int referncesCount;
    public List<Material> referencesInMaterials;
    public List<Shader> shadersInFiles;
}
