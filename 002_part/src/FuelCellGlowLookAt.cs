using System;
using UnityEngine;

[Serializable]
public class FuelCellGlowLookAt : MonoBehaviour {

	public virtual void Update () {
		transform.LookAt(  UnityEngine.Camera.main.transform );
	}

	/// <summary>
	/// Update runs only while a camera, the scene view included, renders this object.
	/// </summary>
	public virtual void OnBecameVisible () {
		// Make our this active
		enabled = true;
	}
	
	public virtual void OnBecameInvisible () {
		// Disable this component because we're no longer visible
		enabled = false;
	}
	
}
