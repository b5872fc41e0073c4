/*
 * Collected spawns collectedParticle at this position and destroys the object; OnTriggerEnter does
 * nothing, and emitter and index are not read here.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticlePickup : MonoBehaviour {

	public ParticleEmitter emitter ;
	public int index ;
	public GameObject collectedParticle;

	public virtual void OnTriggerEnter (Collider other) {
	}

	public virtual void Collected () {
		Instantiate(collectedParticle,transform.position,Quaternion.identity);
		UnityEngine.Object.Destroy(gameObject);
		
	}	
}
