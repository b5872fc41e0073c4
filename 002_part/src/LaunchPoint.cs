/*
 * Plain serializable position and rotation pair, not a component, so it can sit as a field value.
 */
using System;
using UnityEngine;

[Serializable]
public class LaunchPoint {
	public Vector3 pos ;
	public Quaternion rot ;
}
