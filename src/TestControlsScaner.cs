/*
 * Holds inspector-assigned arrays of toggles, sliders and texts with no logic.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestControlsScaner : MonoBehaviour
{
   public Toggle[] toggles;
   public Slider[] sliders;
   public Text[] texts;
}
