/*
 * Empty component; adding it also requires a Light on the GameObject.
 */
#pragma warning disable 0618

using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(Light))]
public class RuntimeUpdateLightShadowResolution : MonoBehaviour
{
}
