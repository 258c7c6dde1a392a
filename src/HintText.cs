using UnityEngine;

/// <summary>
/// Marks the hint label; UpdateText strips it from the label's shadow copy.
/// </summary>
public class HintText : MonoBehaviour
{
}
