/*
 * Pulses the object's scale: it grows by d each frame for vel frames, then shrinks by d for vel
 * frames, and repeats.
 */
using UnityEngine;

public class BtnConfirmBlink : MonoBehaviour {
    int up;
    int down;
    Vector3 d;
    int vel = 15;
    void Start() {
        // Dividing by vel means 15 steps add up to about (0.0111, 0.0198, 0).
        d = new Vector3(0.0111f, 0.0198f, 0) / vel;
    }

    // Update is called once per frame
    void Update() {
        if (up < vel) {
            up += 1;
            if (up == vel) {
                down = 0;
            }
            transform.localScale += d;
        }
        else if (down < vel) {
            down += 1;
            if (down == vel) {
                up = 0;
            }
            transform.localScale -= d;
        }
    }
}
