using UnityEngine;

/// <summary>
/// The enabled look of a button: enabled shows its widgets in their normal colour, disabled
/// greys them. The button stays clickable; callers read isEnabled.
/// </summary>
public class UIButtonState : MonoBehaviour
{
	public bool isEnabled = true;
	public Color enabledColor = Color.white;
	public Color disabledColor = new Color(0.4f, 0.4f, 0.4f, 1f);

	public void SetEnable(bool enable)
	{
		isEnabled = enable;
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true)) {
			sprite.color = enable ? enabledColor : disabledColor;
		}
	}
}
