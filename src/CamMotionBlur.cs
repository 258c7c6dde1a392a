/*
 * Eases MotionBlur's blurAmount toward a target: Set computes a per-frame step and enables the
 * effect, and LateUpdate applies it, disabling the effect when the target is about the minimum.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class CamMotionBlur : MotionBlur {

    int tick = 0;
    float delta;
    float newBlur;

    void LateUpdate() {
        if (tick > 0) {
            tick--;
            blurAmount += delta;
            if (tick == 0 && newBlur <= 0.51f)
                enabled = false;
        }
    }

    public void Set(float blur) {
        // blur 0 gives 0.5 and 1 gives 1.0; going from 0.5 to 1.0 takes 0.5 × 60 + 1 = 31 frames.
        newBlur = 0.5f + blur * 0.5f;
        if (!enabled)
            blurAmount = 0.5f;

        delta = newBlur - blurAmount;
        tick = (int)(Mathf.Abs(delta) * 60f) + 1;
        delta /= tick;

        enabled = true;
    }
}
