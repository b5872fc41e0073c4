/// <summary>
/// Names the kinds of visual effect and the easing curve applied to them.
/// </summary>
public enum EchoET
{
	SCROLL_ECHOUV,
	SCROLL_SECTION_ECHOUV,
	CELLANIM_ECHOUV,
	CELLANIM_UVSET,
	CELLANIM_BLEND,
	RANDOM_ECHOUV,
	ANIMATE_TILING,
	SHIELD_ON,
	SHIELD_OFF,
	SHIELD_DOWN,
	SHIELD_HIT,
	FUSION,
	ECHORGBA,
	ECHOALPHA,
	ECHOSCALE,
	DISSOLVE,
	RANDOM_MIX,
	BLINK_ECHOUV,
	BLINK_UVSET,
	SHAKE_OBJECT,
	CUSTOM
}


/// <summary>
/// Curve shapes, from linear to squared, cubed, sine and square root.
/// </summary>
public enum EchoFilter
{
	LINEAR,
	SINE,
	SQUARED,
	CUBED,
	SQRT
}
