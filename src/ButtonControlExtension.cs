using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a menu button's state by the colour of its label (or of the graphic set in target).
/// </summary>
public class ButtonControlExtension : MonoBehaviour
{
	public Graphic target;
	public Color normalColor = Color.white;
	public Color currentColor = Color.white;
	public Color disabledColor = Color.gray;

	protected void SetColor(Color color)
	{
		if (!target)
			target = GetComponentInChildren<Text>();
		target.color = color;
	}

	public virtual void SetNormal()
	{
		SetColor(normalColor);
	}

	public void SetCurrent()
	{
		SetColor(currentColor);
	}

	public void SetDisabled()
	{
		SetColor(disabledColor);
	}
}
