/*
 * Copies each rendered camera frame to the screen through the assigned material's shader.
 */
using UnityEngine;

public class BinocularPostEffect : MonoBehaviour {
    public Material effect;

    void OnRenderImage(RenderTexture source, RenderTexture destination) {
        Graphics.Blit(source, destination, effect);
    }
}
