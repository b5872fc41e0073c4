/*
 * Spell component that, once Init gets a target, emits a particle bolt 2 units above the target at
 * a random offset of up to 2 units on x and z. It repeats every interval seconds until totalBolts
 * bolts are out, then hides itself. Enemies its trigger touches get a spark burst 1.5 units above
 * them and a Hit message carrying magiclHit.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class Magic05_old : MonoBehaviour {

public float magicStart;
public bool on;
public GameObject target;
public float interval = 0.3f;
public int totalBolts = 30;
public int boltsCount;
public int magiclHit = 50;
public GameObject sparks;
public bool Init(GameObject theTarget){
	if (gameObject.active) return false;

	target = theTarget;
	transform.position = target.transform.position;
	gameObject.active = true;
	magicStart = Time.time;
	on = true;
	boltsCount = 0;
	StartCoroutine(Emit());
	return true;
}
public IEnumerator Emit(){
	while (on){
		// The target's position is read again on each pass, so the bolts follow a moving target.
		transform.position = target.transform.position;
		Vector3 position = transform.position;
		position.z = position.z + UnityEngine.Random.Range(-2f, 2f);
		position.x = position.x + UnityEngine.Random.Range(-2f, 2f);
		position.y = position.y + 2;
		transform.position = position;
		gameObject.particleEmitter.Emit();
		boltsCount++;
		// The check follows the increment, so totalBolts 30 emits 30 bolts; the last one skips the
		// wait and the object hides at once.
		if (boltsCount >= totalBolts) on = false;
		else yield return new WaitForSeconds(interval);
	}
	gameObject.active = false;
}
public void OnTriggerEnter (Collider other) {
	if (other.gameObject.tag == "Enemy"){
		sparks.transform.position = other.transform.position;
		Vector3 sparksPosition = sparks.transform.position;
		sparksPosition.y = sparksPosition.y + 1.5f;
		sparks.transform.position = sparksPosition;
		sparks.particleEmitter.Emit();
		other.SendMessage("Hit", magiclHit, SendMessageOptions.DontRequireReceiver);
	}
}
}
