using UnityEngine;

/// <summary>
/// The PSN ranking component that GameState keeps a reference to; the score upload itself goes
/// through Sony.NP.Ranking in GameState.Save.
/// </summary>
public class NP_Ranking : MonoBehaviour
{
}
