/*
 * Destroys its own game object as soon as it wakes.
 */
using UnityEngine;

public class DebugZenneliaManager : MonoBehaviour {

	void Awake() {
		Destroy(this.gameObject);	
	}
	
}
