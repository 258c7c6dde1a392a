/*
 * Holds the key bound to each control as a static field that any code can read or reassign; the
 * values written here are the defaults until something changes them.
 */
using UnityEngine;

/// <summary>
/// Keys of the controls screen, as UpdateControlsNames shows them.
/// </summary>
public static class ChangeButton
{
	public static KeyCode jump = KeyCode.Space;
	public static KeyCode jumpAlt = KeyCode.LeftShift;
	public static KeyCode flyingMode = KeyCode.Mouse2;
	/// <summary>
	/// Flying up and down use the same keys as jump and jumpAlt.
	/// </summary>
	public static KeyCode flyingUp = KeyCode.Space;
	public static KeyCode flyingDown = KeyCode.LeftShift;
	public static KeyCode mine = KeyCode.Mouse1;
	public static KeyCode paddleLeft = KeyCode.LeftArrow;
	public static KeyCode paddleRight = KeyCode.RightArrow;
	public static KeyCode inventory = KeyCode.I;
	public static KeyCode changeView = KeyCode.R;
	public static KeyCode turnGuiCreative = KeyCode.DownArrow;
}
