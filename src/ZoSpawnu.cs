/*
 * Holds a spawn number and a shooting flag as plain serialized data.
 */
using UnityEngine;

public class ZoSpawnu : MonoBehaviour
{
	public int spawn;
	public bool shooting;
}
