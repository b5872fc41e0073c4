// Stand-in for the engine's standard asset SmoothFollow: a camera that trails its target from
// behind and above, easing its yaw and height.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
	public Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float heightDamping = 2f;
	public float rotationDamping = 3f;

	void LateUpdate()
	{
		if (target == null) return;
		float yaw = LerpAngle(transform.eulerAngles.y, target.eulerAngles.y, rotationDamping * Time.deltaTime);
		float y = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);
		Vector3 pos = target.position - Quaternion.Euler(0f, yaw, 0f) * Vector3.forward * distance;
		pos.y = y;
		transform.position = pos;
		transform.LookAt(target);
	}

	/// <summary>Lerp along the shorter way round the circle.</summary>
	static float LerpAngle(float from, float to, float t)
	{
		float delta = ((to - from) % 360f + 540f) % 360f - 180f;
		return from + delta * Mathf.Clamp01(t);
	}
}
