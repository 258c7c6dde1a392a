/*
 * Unity component whose only state is a public on flag.
 */
using UnityEngine;

public class ExplosiveBlockAc : MonoBehaviour {
	public bool on;
}
