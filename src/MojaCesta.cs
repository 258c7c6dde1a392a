/*
 * Holds one public string, cesta, and has no behaviour of its own.
 */
using UnityEngine;

public class MojaCesta : MonoBehaviour
{
    public string cesta;
}
