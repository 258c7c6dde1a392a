/*
 * Animates two torch textures in place by copying the next frame's pixels into a fixed block of
 * each original texture. Update alternates between the small and the normal torch on each tick, so
 * each torch advances every other tick. Nothing changes while a map is generating, while the game
 * is paused or while it is not playing.
 */
using UnityEngine;

public class TorchAnim : MonoBehaviour {
    public Texture2D smallTorchOrig, normalTorchOrig;
    public Texture2D[] smallTorch, normalTorch;

    int stId, ntId;
    bool tSwitch;
    float time;

    void Update()
    {
        if (GameInitializer.generatingMap || GameState.IsPause || !GameState.IsPlaying)
            return;

        // A tick fires once more than 0.07 s has built up. time then restarts at 0 without adding
        // that frame's delta.
        if (time > 0.07f)
        {
            time = 0;
            if (tSwitch)
            {
                if (stId >= smallTorch.Length)
                    stId = 0;

                // This writes a 4 × 6 block at (7, 6), so each small frame supplies 24 pixels.
                // Apply(false) uploads the change without rebuilding mipmaps.
                smallTorchOrig.SetPixels(7, 6, 4, 6, smallTorch[stId].GetPixels());
                smallTorchOrig.Apply(false);
                stId++;
            }
            else
            {
                if (ntId >= normalTorch.Length)
                    ntId = 0;

                // The normal torch block is 4 × 10, so each frame supplies 40 pixels.
                normalTorchOrig.SetPixels(7, 6, 4, 10, normalTorch[ntId].GetPixels());
                normalTorchOrig.Apply(false);
                ntId++;
            }
            tSwitch = !tSwitch;
        }
        else time += Time.deltaTime;
    }
}
