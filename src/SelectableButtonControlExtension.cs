using UnityEngine;

/// <summary>
/// A button that can stay pressed: while locked, SetNormal leaves the pressed colour.
/// </summary>
public class SelectableButtonControlExtension : ButtonControlExtension
{
	public bool locked;
	public Color pressedColor = Color.yellow;

	public override void SetNormal()
	{
		if (!locked)
			base.SetNormal();
	}

	public void SetPressed()
	{
		SetColor(pressedColor);
	}
}
