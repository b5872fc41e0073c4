using System;
using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Magic02 : MonoBehaviour
{
	public Transform target;

	public virtual void Start()
	{
		transform.position = target.position;
		float num;
		Vector3 vector;
		float num2;
		Vector3 vector2;
		num = transform.position.x + 2;
		vector = transform.position;
		vector.x = num;
		transform.position = vector;
		num2 = transform.position.y + 1.5f;
		vector2 = transform.position;
		vector2.y = num2;
		transform.position = vector2;
	}

	public virtual void Update()
	{
		// Orbits the target at 360 degrees per second, one turn each second. It starts 2 units
		// along x and 1.5 units above the target.
		transform.RotateAround(target.position, Vector3.up, 360 * Time.deltaTime);
	}
}
