/*
 * An empty component; attaching it adds no behavior of its own.
 */
using UnityEngine;

public class BlockViewer : MonoBehaviour
{

}
