/*
 * An empty component that adds no behaviour to its GameObject.
 */
using UnityEngine;

public class OdrazCNew : MonoBehaviour
{
}
