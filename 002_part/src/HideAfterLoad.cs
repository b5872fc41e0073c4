/*
 * Start runs as a coroutine: after waitTime seconds, 1 by default, it drops the object 1000 units
 * down and deactivates it with all children.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class HideAfterLoad : MonoBehaviour {

	public float waitTime ;
	
	public HideAfterLoad () {
		waitTime = 1;
	}

	public virtual IEnumerator Start () {
		yield return new WaitForSeconds(waitTime);

		transform.position = new Vector3(transform.position.x, gameObject.transform.position.y-1000, transform.position.z);
		gameObject.SetActiveRecursively(false);
	}
}
