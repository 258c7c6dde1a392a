/*
 * Empty component with no fields or methods; it does nothing.
 */
#pragma warning disable 0618

using UnityEngine;
using UnityEngine.Rendering;

public class RuntimeUpdateMoreLightsShadowResolution : MonoBehaviour
{

}
