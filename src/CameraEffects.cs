/*
 * Adds post effects to this camera, but only when the active scene is named Game: a Bloom with
 * fixed settings and a vignette through LensAberrations. AddAA adds nothing, so AAInstance is
 * never assigned.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.CinematicEffects;
using UnityStandardAssets.ImageEffects;

public class CameraEffects : MonoBehaviour
{
    private Bloom bloomInstance;
    private LensAberrations lensAbberationsInstance;
    private AntialiasingAsPostEffect AAInstance;

    void Awake()
    {
        if (SceneManager.GetActiveScene().name.Equals("Game"))
        {
            AddBloom();
            AddLensAbberations();
            AddAA();
        }
    }

    void AddBloom()
    {
        gameObject.AddComponent<Bloom>();
        bloomInstance = gameObject.GetComponent<Bloom>();
        // Only brighter pixels pass the 0.7 threshold; the soft knee eases the cutoff.
        bloomInstance.settings.threshold = 0.7f;
        bloomInstance.settings.softKnee = 0.5f;
        bloomInstance.settings.radius = 2f;
        // With intensity 0, the bloom adds no glow as configured here.
        bloomInstance.settings.intensity = 0f;
        bloomInstance.settings.highQuality = true;
        bloomInstance.settings.antiFlicker = false;
    }

    void AddLensAbberations()
    {
        gameObject.AddComponent<LensAberrations>();
        lensAbberationsInstance = gameObject.GetComponent<LensAberrations>();
        // Only the vignette part of LensAberrations is set here.
        lensAbberationsInstance.vignette.enabled = true;
        lensAbberationsInstance.vignette.intensity = 1.15f;
        lensAbberationsInstance.vignette.smoothness = 1f;
        lensAbberationsInstance.vignette.roundness = 1f;
    }

    void AddAA()
    {
    }
}
