// Stand-in for the NGUI UI kit's tweens: UITweener (timing, play direction, styles, the finished
// callback) and the colour, position and scale tweens built on it.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, PingPong }

	public float duration = 1f;
	public Style style = Style.Once;
	public GameObject eventReceiver;
	public string callWhenFinished;

	float m_Factor;
	float m_Direction = 1f;

	/// <summary>Runs toward 1 (forward) or back toward 0.</summary>
	public void Play(bool forward)
	{
		m_Direction = forward ? 1f : -1f;
		enabled = true;
	}

	public void Play() { Play(true); }
	public void PlayReverse() { Play(false); }

	void Update()
	{
		// Unscaled time keeps UI tweens running while the game is paused.
		m_Factor += (duration > 0f ? Time.unscaledDeltaTime / duration : 1f) * m_Direction;
		bool finished = false;
		if (style == Style.PingPong)
		{
			while (m_Factor > 1f || m_Factor < 0f)
			{
				m_Factor = m_Factor > 1f ? 2f - m_Factor : -m_Factor;
				m_Direction = -m_Direction;
			}
		}
		else
		{
			// A small tolerance, so float steps still end e.g. a 0.1 s tween after five 0.02 s frames.
			if (m_Factor > 0.99999f) m_Factor = 1f;
			else if (m_Factor < 0.00001f) m_Factor = 0f;
			finished = m_Direction > 0f ? m_Factor == 1f : m_Factor == 0f;
		}
		Sample(m_Factor);
		if (!finished) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void Sample(float factor);
}

/// <summary>Tints the UIWidget on its object.</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Sample(float factor)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, factor);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }
}
