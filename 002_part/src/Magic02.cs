/*
 * Circles the target around the vertical axis at one full turn per second. It starts 2 units along
 * world x and 1.5 units above the target.
 */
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
		Vector3 position = transform.position;
		position.x += 2;
		position.y += 1.5f;
		transform.position = position;
	}

	public virtual void Update()
	{
		transform.RotateAround(target.position, Vector3.up, 360 * Time.deltaTime);
	}
}
