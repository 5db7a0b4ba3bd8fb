/*
 * Shows progress by setting a UI2DSprite's fill amount, which starts empty.
 */
using UnityEngine;

public class IconColorFade : MonoBehaviour {
	UI2DSprite icon;

	void Awake()
	{
		icon = GetComponent<UI2DSprite>();
		icon.fillAmount = 0;
	}

	public void SetColor(float percentage)
	{
		// The argument is used directly as the fill fraction, so 0.5 shows half the icon.
		icon.fillAmount = percentage;
	}
}
