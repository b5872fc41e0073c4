// Stand-in for the NGUI UI kit's widgets and containers: UIWidget (colour, alpha, depth, size),
// UILabel, UISprite, UISlider, UIPanel, UIAnchor, UIDraggablePanel and UIGrid. Nothing is drawn;
// each widget keeps the state the scripts set and the layout parts move their transforms.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	/// <summary>The colour's alpha, kept within 0..1.</summary>
	public float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }
}

public class UILabel : UIWidget
{
	[SerializeField] string m_Text = string.Empty;

	public string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
}

public class UISprite : UIWidget
{
	public string spriteName;
}

public class UISlider : MonoBehaviour
{
	[SerializeField] float m_Value = 1f;

	public float sliderValue { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

/// <summary>Keeps its object at the parent's centre, offset by relativeOffset screen sizes.</summary>
public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;

	void Update()
	{
		Transform t = transform;
		t.localPosition = new Vector3(relativeOffset.x * Screen.width, relativeOffset.y * Screen.height, t.localPosition.z);
	}
}

public class UIDraggablePanel : MonoBehaviour { }

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	/// <summary>Puts the active children in a row, ordered by name, one cell apart.</summary>
	public void Reposition()
	{
		List<Transform> children = new List<Transform>();
		foreach (Transform child in transform) if (child.gameObject.activeSelf) children.Add(child);
		int i = 0;
		foreach (Transform child in children.OrderBy(c => c.name, StringComparer.Ordinal))
			child.localPosition = new Vector3(i++ * cellWidth, 0f, 0f);
	}
}
