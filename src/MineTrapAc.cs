/*
 * Holds the on flag that MineTrap raises when its explosion starts, so triggers skip a mine that
 * is already going off.
 */
using UnityEngine;

public class MineTrapAc : MonoBehaviour
{
	public bool on;
}
