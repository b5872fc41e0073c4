// Stand-in for the NGUI UI kit's buttons, the spring that scrolls panels, and NGUITools.
using UnityEngine;

/// <summary>Keeps the button's state and colours; no input is simulated.</summary>
public class UIButton : MonoBehaviour
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
	public Color pressed = new Color(0.72f, 0.72f, 0.72f, 1f);
	public Color disabledColor = Color.grey;
	public float duration = 0.2f;
	public bool isEnabled = true;
}

public class UIButtonScale : MonoBehaviour { }

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick() { Send(); }

	/// <summary>Sends functionName to target (or this object) with this button's object as the value.</summary>
	public void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}

/// <summary>A click switches target on or off (with its children).</summary>
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick() { if (target != null) NGUITools.SetActive(target, state); }
}

/// <summary>Eases its object's localPosition to a target on unscaled time, then switches itself off.</summary>
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform t = transform;
		t.localPosition = Vector3.Lerp(t.localPosition, target, strength * Time.unscaledDeltaTime);
		if ((t.localPosition - target).magnitude < 0.01f)
		{
			t.localPosition = target;
			enabled = false;
		}
	}
}

public static class NGUITools
{
	/// <summary>Activates or deactivates the object and every child under it.</summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) go.SetActiveRecursively(state);
	}

	/// <summary>Clones the prefab under parent with an identity local transform and the parent's layer.</summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		if (parent != null)
		{
			Transform t = go.transform;
			t.parent = parent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}
}
