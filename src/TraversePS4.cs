/*
 * Declares a component with no fields or behavior.
 */
using UnityEngine;

public class TraversePS4 : MonoBehaviour
{

}
