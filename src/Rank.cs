/*
 * Declares two empty MonoBehaviour classes, NotConnected and Rank, without members.
 */
using UnityEngine;

public class NotConnected:MonoBehaviour{

}

public class Rank : MonoBehaviour
{

}
