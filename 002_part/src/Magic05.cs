/*
 * Spell component that, once Init is given a target, fires one large particle burst at the target.
 * It then fires a small burst above each active enemy in Globals.enemies, one every interval
 * seconds, and hides itself at the end. Enemies its collider touches get sparks above them and a
 * Hit message carrying magiclHit. Init refuses while the object is already active, so only one
 * cast runs at a time.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class Magic05 : MonoBehaviour {

public float magicStart;
public bool on;
public GameObject target;
public float interval = 0.3f;
public int totalBolts = 30;
public int boltsCount;
public int magiclHit = 50;
public int manaCost = 100;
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
	transform.position = target.transform.position;
	Vector3 position = transform.position;
	position.y = position.y + 0;
	transform.position = position;
	gameObject.particleEmitter.minSize = 2;
	gameObject.particleEmitter.maxSize = 2;
	gameObject.particleEmitter.Emit();
	sparks.audio.PlayOneShot(gameObject.audio.clip);
	// After the opening burst it waits twice the interval before visiting enemies, which is 0.6 s
	// with the default interval.
	yield return new WaitForSeconds(interval*2);

	gameObject.particleEmitter.minSize = 0.2f;
	gameObject.particleEmitter.maxSize = 0.2f;
	for (int i = 0; i < Globals.MAX_ENEMIES_ON_SCREEN; i++){
		if (Globals.enemies[i] != null && Globals.enemies[i].active){
			transform.position = Globals.enemies[i].transform.position;
			Vector3 enemyPosition = transform.position;
			enemyPosition.y = enemyPosition.y + 3;
			transform.position = enemyPosition;
			gameObject.particleEmitter.Emit();
			sparks.audio.PlayOneShot(sparks.audio.clip);
			// Only active enemies cost a wait. With 4 active enemies the sweep takes about 4 × 0.3
			// = 1.2 s after the opening pause.
			yield return new WaitForSeconds(interval);
		}
	}
	gameObject.active = false;
	on = false;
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
