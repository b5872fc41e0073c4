/*
 * Bolt spell that Init starts from the player: it charges mana, anchors to the player and shows
 * itself, and DoMagic then runs Emit. Emit fires a large burst at the player and waits. It then
 * moves to each active enemy in Globals.enemies, bursting 3 units above it and waiting interval
 * seconds each, and hides when the sweep ends. Any enemy the trigger touches gets sparks and a Hit
 * message with GetMagicHit.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;


[Serializable]
public class MagicBolts : Magic {

public bool on;
public GameObject target;
public float interval = 0.3f;
public int totalBolts = 30;
public int boltsCount;
public GameObject sparks;
public void Start(){
	gameObject.active = false;
}

public void OnTriggerEnter (Collider other) {
	if (other.gameObject.tag == "Enemy"){
		sparks.transform.position = other.transform.position;
		Vector3 sparksPosition = sparks.transform.position;
		sparksPosition.y = sparksPosition.y + 1.5f;
		sparks.transform.position = sparksPosition;
		sparks.particleEmitter.Emit();
		other.SendMessage("Hit", GetMagicHit(), SendMessageOptions.DontRequireReceiver);
	}
}

public override bool Init(Vector3 pos, Quaternion rot, PlayerController thePlayer, StatController playerSats){
	// The cast is refused while the object is active, so a second cast cannot start until Emit
	// finishes and hides it. Mana is spent only when the cast succeeds.
	if (gameObject.active || thePlayer.mana.CurrentValue < GetManaCost()) return false;

	playerController = thePlayer;
	magicAnimation = Globals.ANIM_MAGIC;
	thePlayer.SubtractMana( (int) GetManaCost());
	target = thePlayer.gameObject;
	transform.position = thePlayer.transform.position;
	gameObject.active = true;
	magicStart = Time.time;
	on = true;
	boltsCount = 0;

	return true;
}
public override float GetPreDoWaitTime() {
	float waitTime = 0;
	if (playerController.specialAnimDelayDivisor > 1){
		waitTime = playerController.myAnimation[Globals.ANIM_MAGIC].length/playerController.specialAnimDelayDivisor;
	}
	return waitTime;
}
public override float GetPostDoWaitTime() {
	// Unlike the pre-wait, this ignores the divisor: a 1.5 s animation gives about 0.99 s.
	return playerController.myAnimation[magicAnimation].length*(0.66f);
}
public override void DoMagic(){
	StartCoroutine(Emit());
}
public IEnumerator Emit(){
	transform.position = target.transform.position;
	Vector3 position = transform.position;
	position.y = position.y + 0;
	transform.position = position;
	// The opening burst uses size 2 and the per-enemy bursts use 0.2. Each phase sets its sizes
	// before emitting, because the emitter keeps the last values assigned.
	gameObject.particleEmitter.minSize = 2;
	gameObject.particleEmitter.maxSize = 2;
	gameObject.particleEmitter.Emit();
	sparks.audio.PlayOneShot(gameObject.audio.clip);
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
			yield return new WaitForSeconds(interval);
		}
	}
	gameObject.active = false;
	on = false;
}
}
