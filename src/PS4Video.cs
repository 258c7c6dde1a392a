/*
 * Holds a movie path, an image target and static play/end flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class PS4Video : MonoBehaviour
{
	public string MoviePath2;
	public static bool play = false;
	public static bool end;
	public Image fmvTarget1;
}
