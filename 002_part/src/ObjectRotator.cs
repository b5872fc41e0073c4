using System;
using UnityEngine;

[Serializable]
public class ObjectRotator : MonoBehaviour {

	public virtual void Update () {
		// Turns 45 degrees a second about local Y, one full turn every 8 seconds, only while
		// visible.
		transform.Rotate (new Vector3 (0, 45 * Time.deltaTime, 0));
	}

	public virtual void OnBecameVisible () {
		// Make our this active
		enabled = true;
	}
	
	public virtual void OnBecameInvisible () {
		// Disable this component because we're no longer visible
		enabled = false;
	}
	
}
